using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace DecalSaveLoad
{
    /// <summary>
    /// Saves a car's decals, its wheels and the handling tunings to PlayerPrefs as JSON. A loader's
    /// IsData flag says the string is the saved JSON itself (a remote player's copy) rather than a
    /// PlayerPrefs key; a loader gives null where nothing is stored.
    /// </summary>
    public class DecalSaveData
    {
        /// <summary>All tunings, one JSON object of name to serialised CarTuning.</summary>
        const string TuningsKey = "CarTunings";

        public void serializeDecalS(string Key, List<Decalsserialization> Decals)
        {
            PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(Decals));
        }

        public List<Decalsserialization> DeSerializeDecals(string KeyOrData, bool IsData)
        {
            return Load<List<Decalsserialization>>(KeyOrData, IsData);
        }

        public void serializeWheels(string Key, Wheelserialization Wheels)
        {
            PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(Wheels));
        }

        public Wheelserialization DeserializeWheels(string KeyOrData, bool IsData)
        {
            return Load<Wheelserialization>(KeyOrData, IsData);
        }

        /// <summary>Adds the tuning, or replaces the one saved under the same name.</summary>
        public void CarTuningsSerialization(string TuningName, CarTuning Tuning)
        {
            Dictionary<string, string> tunings = LoadCarHandling() ?? new Dictionary<string, string>();
            tunings[TuningName] = JsonConvert.SerializeObject(Tuning);
            PlayerPrefs.SetString(TuningsKey, JsonConvert.SerializeObject(tunings));
        }

        public Dictionary<string, string> LoadCarHandling()
        {
            return Load<Dictionary<string, string>>(TuningsKey, false);
        }

        public CarTuning LoadSpasificTune(string Data)
        {
            return Load<CarTuning>(Data, true);
        }

        public void CarTuningDeleteKey(string TuningName)
        {
            Dictionary<string, string> tunings = LoadCarHandling();
            if (tunings != null && tunings.Remove(TuningName))
            {
                PlayerPrefs.SetString(TuningsKey, JsonConvert.SerializeObject(tunings));
            }
        }

        static T Load<T>(string KeyOrData, bool IsData) where T : class
        {
            string data = IsData ? KeyOrData : PlayerPrefs.GetString(KeyOrData);
            return string.IsNullOrEmpty(data) ? null : JsonConvert.DeserializeObject<T>(data);
        }
    }

    /// <summary>One decal projector: local position, rotation and scale, colour "#RRGGBB", atlas index (13 = removed).</summary>
    public class Decalsserialization
    {
        public SaveVector3 DecalPos;
        public SaveQuaternion DecalRot;
        public SaveVector3 DecalScale;
        public string DecalColor;
        public int DecalImage;

        public Decalsserialization() { }
        public Decalsserialization(Vector3 Pos, Quaternion Rot, Vector3 Scale, string ColorHex, int Image)
        {
            DecalPos = Pos;
            DecalRot = Rot;
            DecalScale = Scale;
            DecalColor = ColorHex;
            DecalImage = Image;
        }
    }

    /// <summary>The handling sliders of CarHandling.</summary>
    public class CarTuning
    {
        public float FwExtremumSlip, FwExtremumValue, FStiffness;
        public float RwExtremumSlip, RwExtremumValue, RStiffness;
        public float DriftPwoer, motorTorque;
        public float SuspensionSpring, SuspensionDamper, Antiroll;
    }

    /// <summary>A car's wheels; each pair is (front, rear), RimNunAndCamber the front and rear rim numbers.</summary>
    public class Wheelserialization
    {
        public SaveVector2 SwapWheelsFrontRear;
        public SaveVector2 FrontRearWheelWidth;
        public SaveVector2 FrontRearrimsize;
        public SaveVector2 FrontRearprofile;
        public SaveVector2 FrontRearWheelCollider;
        public SaveVector2 RimNunAndCamber;
        public SaveVector2 WheelAndDiskTixture;
        public string RimColor;
        public string GlassColor;
        public int WheelsType;
        public int WheelsSmokeColor;
        public float WheelCamber;
        public int CarInteriorNumber;
    }

    // Plain numbers for JSON: Json.NET cannot write Unity's vectors (their normalized property loops).
    public struct SaveVector2
    {
        public float x, y;
        public static implicit operator SaveVector2(Vector2 v) { return new SaveVector2 { x = v.x, y = v.y }; }
        public static implicit operator Vector2(SaveVector2 v) { return new Vector2(v.x, v.y); }
    }

    public struct SaveVector3
    {
        public float x, y, z;
        public static implicit operator SaveVector3(Vector3 v) { return new SaveVector3 { x = v.x, y = v.y, z = v.z }; }
        public static implicit operator Vector3(SaveVector3 v) { return new Vector3(v.x, v.y, v.z); }
    }

    public struct SaveQuaternion
    {
        public float x, y, z, w;
        public static implicit operator SaveQuaternion(Quaternion q) { return new SaveQuaternion { x = q.x, y = q.y, z = q.z, w = q.w }; }
        public static implicit operator Quaternion(SaveQuaternion q) { return new Quaternion(q.x, q.y, q.z, q.w); }
    }
}
