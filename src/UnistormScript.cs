/*
 * Applies a weather number to the weather component on the same object at start-up and maps the
 * stored number to a label. Outside the Online level, and for the owner of Netx's PhotonView
 * inside it, the number comes from PlayerPrefs; other copies read it from Netx's NetWearkManegar.
 */
using UnityEngine;

public class UnistormScript : MonoBehaviour {
    

    public UniStormMobileWeatherSystem_C CloudSeysem;
    public GameObject Netx;

    void Awake ()
    {
         // SetCloud writes through this reference, so it must be set before any SetCloud call.
         CloudSeysem = gameObject.GetComponent<UniStormMobileWeatherSystem_C>();
        if (Application.loadedLevelName != "Online")
        {
            SetCloud( PlayerPrefs.GetInt("weather"));
        }
        else
        {
            if (Netx.GetComponent<PhotonView>().isMine)
            {
                SetCloud(PlayerPrefs.GetInt("weather"));
            }
            else
            {
                int weatherNumber = Netx.GetComponent<NetWearkManegar>().WeatherNumber;
                SetCloud(weatherNumber);
            }
        }
    }
    public string GetWeather()
    {
        // A missing key reads as 0, which, like any value outside 1 to 3, gets the last label.
        int wh = PlayerPrefs.GetInt("weather");
        if (wh == 1)
            return "ليل ماطر";
        else if (wh == 2)
            return "ليل";
        else if (wh == 3)
            return "نهار ماطر";
       
        else
            return "نهار";

        
    }
    public void SetCloud(int cloude)
    {
        // Values 1 and 2 differ only in the forecaster; 4 leaves atmosphereThickness as it was;
        // any other value changes nothing.
        if (cloude == 1)
        {
            CloudSeysem.startTimeHour = 23.0f; // [0.0 ... 24.0]
            CloudSeysem.atmosphereThickness = 0.3f;
            CloudSeysem.weatherForecaster = 3;
        }
        else if(cloude == 2)
        {
            CloudSeysem.startTimeHour = 23; // [0.0 ... 24.0]
            CloudSeysem.atmosphereThickness = 0.3f;
            CloudSeysem.weatherForecaster = 6;
        }
        else if(cloude == 3)
        {
            CloudSeysem.startTimeHour = 10.0f; // [0.0 ... 24.0]
            CloudSeysem.atmosphereThickness = 1.2f;
            CloudSeysem.weatherForecaster = 3;
        }
        else if(cloude == 4)
        {
            CloudSeysem.startTimeHour = 16;
            CloudSeysem.weatherForecaster = 8;
        }
    }
    
}
