// Stand-in for UniStorm's mobile weather system component: it holds the settings the scripts set; no sky, no weather.
using UnityEngine;

public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
    public float startTimeHour;
    public float atmosphereThickness;
    public int weatherForecaster;
    public bool shadowsDuringDay;
}
