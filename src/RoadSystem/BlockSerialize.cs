/*
 * Converts road maps, which are lists of SerializeMap pieces, to and from JSON with
 * Newtonsoft.Json, either as a string for the network or into PlayerPrefs. Every local save shares
 * one dictionary stored under "Testmapx", keyed by map name plus a running counter kept in
 * "D_Key". SaveMap reads, extends and rewrites that whole dictionary, while LoadMap and
 * LoadMapForSend read it back and return one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RoadSystem
{
    public class BlockSerialize : MonoBehaviour
    {
        public void SaveMap(string mName, List<SerializeMap> map)
        {
            // A counter of zero means nothing has been saved yet, so the stored dictionary is read
            // only when the counter is nonzero.
            int key = PlayerPrefs.GetInt("D_Key", 0);

            Dictionary<string, List<SerializeMap>> savedMaps = new Dictionary<string, List<SerializeMap>>();
            if (key != 0)
            {
                savedMaps.Clear();
                savedMaps = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<SerializeMap>>>(PlayerPrefs.GetString("Testmapx"));
            }
            // The key joins name and counter: saving "Loop" with a counter of 3 stores it as
            // "Loop3" and leaves the counter at 4. Dictionary.Add throws if that key already
            // exists.
            savedMaps.Add(mName + key.ToString(), map);
            key++;
            string savedJson = Newtonsoft.Json.JsonConvert.SerializeObject(savedMaps);
            PlayerPrefs.SetString("Testmapx", savedJson);
            PlayerPrefs.SetInt("D_Key", key);
            foreach (KeyValuePair<string, List<SerializeMap>> entry in savedMaps)
            {
                Debug.Log(entry.Key + "    " + entry.Value);
            }
        }

        public string SerializeMapOnline(List<SerializeMap> map)
        {
            string sendMap = Newtonsoft.Json.JsonConvert.SerializeObject(map);
            return sendMap;
        }


        public List<SerializeMap> LoadMapOnline(string mapJson)
        {
           
            List<SerializeMap> receivedMap = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SerializeMap>>(mapJson);
            return receivedMap;
        }

        public List<SerializeMap> LoadMap(string MapNum)
        {
            Dictionary<string, List<SerializeMap>> savedMaps = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<SerializeMap>>>(PlayerPrefs.GetString("Testmapx"));

            // Throws KeyNotFoundException when MapNum is not one of the saved keys.
            return savedMaps[MapNum];

        }
        public List<SerializeMap> LoadMapForSend(string MapNum)
        {
            Dictionary<string, List<SerializeMap>> savedMaps = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<SerializeMap>>>(PlayerPrefs.GetString("Testmapx"));

            return savedMaps[MapNum];

        }

    }

    /// <summary>
    /// One saved road piece: the prefab name under Resources/Road, its rotation angle, and its flip
    /// state.
    /// </summary>
    public class SerializeMap
    {
        public SerializeMap(string BlockNamex, float Anglex, bool flippedx)
        {
            BlockName = BlockNamex;
            Angle = Anglex;
            flipped = flippedx;
        }
        public string BlockName { get; set; }
        public float Angle { get; set; }
        public bool flipped { get; set; }
    }
}
