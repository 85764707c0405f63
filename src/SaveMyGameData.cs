using UnityEngine;
using Newtonsoft.Json;

namespace SaveMyGameData
{
    /// <summary>
    /// Saves a car's colours and settings under the key CarName, and its plate texts under the key
    /// given, as JSON in PlayerPrefs. A loader's IsData flag says the string is the saved JSON itself
    /// (a remote player's copy) rather than a key; a loader gives null where nothing is stored.
    /// </summary>
    public class ColorSaveData
    {
        public void saveColore(string CarName, Color CarColor, float CarRim, float Drifting, float Glossiness, Color RimColor, float RimGlossiness, float FontSus, float RearSus, float GearIs, float IsBalon, float frontBump, float rearBump)
        {
            MySaveColor save = new MySaveColor();
            save.CarColor_R = CarColor.r;
            save.CarColor_G = CarColor.g;
            save.CarColor_B = CarColor.b;
            save.CarRimx = CarRim;
            save.Drifting = Drifting;
            save.Glossiness = Glossiness;
            save.RimColor_R = RimColor.r;
            save.RimColor_G = RimColor.g;
            save.RimColor_B = RimColor.b;
            save.RimGlossiness = RimGlossiness;
            save.FontSus = FontSus;
            save.RearSus = RearSus;
            save.GearIs = GearIs;
            save.IsBalon = IsBalon;
            save.frontBump = frontBump;
            save.rearBump = rearBump;
            PlayerPrefs.SetString(CarName, JsonConvert.SerializeObject(save));
        }

        public MySaveColor LoadsavedColore(string CarNameOrData, bool IsData)
        {
            return Load<MySaveColor>(CarNameOrData, IsData);
        }

        public void CarSaveText(string Key, SaveTexting Texts)
        {
            PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(Texts));
        }

        public SaveTexting LoadCarText(string KeyOrData, bool IsData)
        {
            return Load<SaveTexting>(KeyOrData, IsData);
        }

        static T Load<T>(string KeyOrData, bool IsData) where T : class
        {
            string data = IsData ? KeyOrData : PlayerPrefs.GetString(KeyOrData);
            return string.IsNullOrEmpty(data) ? null : JsonConvert.DeserializeObject<T>(data);
        }
    }

    /// <summary>Colour channels 0 to 1; GearIs 1 = manual; bumpers 2 = hidden, 4 = shown.</summary>
    public class MySaveColor
    {
        public float CarColor_R, CarColor_G, CarColor_B;
        public float CarRimx, Drifting, Glossiness;
        public float RimColor_R, RimColor_G, RimColor_B, RimGlossiness;
        public float FontSus, RearSus, GearIs, IsBalon;
        public float frontBump, rearBump;
    }

    /// <summary>Plate texts; the two colours are "#RRGGBB".</summary>
    public class SaveTexting
    {
        public string rearCarCharAR, rearCarCharEN, rearCarNumberAR, rearCarNumberEN;
        public string FrontText, RearText;
        public string STextWindowsColor, LightColor;
    }
}
