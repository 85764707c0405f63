using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The saved road maps (BlockSerialize's "Testmapx"), one LevelsButtons each, to play, edit or delete,
/// and the way to a new road. It leaves the keys BuilderUI.Awake reads.
/// </summary>
public class LevelsManG : MonoBehaviour
{
    public LevelsButtons levelButton;
    public Transform levelsList;
    public string builderScene;
    public string playScene;

    void Start()
    {
        foreach (string key in Maps().Keys)
        {
            LevelsButtons lb = Instantiate(levelButton, levelsList);
            // The key is the saved name with the save counter after it.
            lb.RealMapNmae = key;
            lb.MapNmae.text = key;
            lb.levelsManG = this;
        }
    }

    Dictionary<string, List<RoadSystem.SerializeMap>> Maps()
    {
        // Nothing is stored before the first save.
        return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<RoadSystem.SerializeMap>>>(PlayerPrefs.GetString("Testmapx")) ?? new Dictionary<string, List<RoadSystem.SerializeMap>>();
    }

    public void NewMap()
    {
        PlayerPrefs.SetString("MapToEdit", "NULL");
        PlayerPrefs.SetString("MapLoad", "0");
        SceneManager.LoadScene(builderScene);
    }

    public void EditMap(string mapKey)
    {
        PlayerPrefs.SetString("MapToEdit", mapKey);
        PlayerPrefs.SetString("MapLoad", "0");
        SceneManager.LoadScene(builderScene);
    }

    public void LoadMap(string mapKey)
    {
        PlayerPrefs.SetString("MapLoad", mapKey);
        PlayerPrefs.SetInt("TrafficType", 15);
        PlayerPrefs.SetString("MapToEdit", "NULL");
        SceneManager.LoadScene(playScene);
    }

    public void DeleteKey(string mapKey)
    {
        // "D_Key" stays as it is: it keeps later keys unique and tells BlockSerialize that maps are stored.
        Dictionary<string, List<RoadSystem.SerializeMap>> maps = Maps();
        maps.Remove(mapKey);
        PlayerPrefs.SetString("Testmapx", Newtonsoft.Json.JsonConvert.SerializeObject(maps));
        foreach (LevelsButtons lb in levelsList.GetComponentsInChildren<LevelsButtons>())
        {
            if (lb.RealMapNmae == mapKey)
            {
                Destroy(lb.gameObject);
            }
        }
    }
}
