/*
 * Saves an object as a JSON file under Application.persistentDataPath/<directory>/<file> (the
 * folder SavedataManager deletes) and loads it back; a missing file loads as null.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class FileSaveLoadJson
{
    public static void Save<T>(T i_data, string i_strDirectory, string i_strFileName)
    {
        string l_strPath = Path.Combine(Application.persistentDataPath, i_strDirectory);
        Directory.CreateDirectory(l_strPath);
        File.WriteAllText(Path.Combine(l_strPath, i_strFileName), JsonConvert.SerializeObject(i_data));
    }

    public static T Load<T>(string i_strDirectory, string i_strFileName) where T : class
    {
        string l_strPath = Path.Combine(Path.Combine(Application.persistentDataPath, i_strDirectory), i_strFileName);
        if (!File.Exists(l_strPath))
        {
            return null;
        }
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(l_strPath));
    }
}
