/*
 * Keeps values in PlayerPrefs as JSON strings (Newtonsoft). A key that was never saved reads as
 * the type's default (null for a string).
 */
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsStorage
{
    public static void SaveData<T>(string i_strKey, T i_data)
    {
        PlayerPrefs.SetString(i_strKey, JsonConvert.SerializeObject(i_data));
        PlayerPrefs.Save();
    }

    public static T LoadData<T>(string i_strKey)
    {
        string l_strJson = PlayerPrefs.GetString(i_strKey, string.Empty);
        if (string.IsNullOrEmpty(l_strJson))
        {
            return default(T);
        }
        return JsonConvert.DeserializeObject<T>(l_strJson);
    }
}
