/*
 * Deletes saved data under Application.persistentDataPath: one named file inside the fixed
 * Savedata folder, or a whole folder, Savedata by default. Both methods return without doing
 * anything when the target does not exist.
 */
using System.IO;
using UnityEngine;

public class SavedataManager : MonoBehaviour
{
    public void deleteSavedata(string i_strFileNameFull)
    {
        string l_strPath = Path.Combine(Application.persistentDataPath, "Savedata");
        l_strPath = Path.Combine(l_strPath, i_strFileNameFull);

        if (!File.Exists(l_strPath))
        {
            return;
        }

        File.Delete(l_strPath);
    }

    public void deleteSavedataDirectory(string i_strDirectory = "Savedata")
    {
        string l_strPath = Path.Combine(Application.persistentDataPath, i_strDirectory);
        DirectoryInfo l_directoryInfoMaster = new DirectoryInfo(l_strPath);

        if (!l_directoryInfoMaster.Exists)
        {
            return;
        }

        // Passing true deletes recursively, removing all files and subfolders.
        l_directoryInfoMaster.Delete(true);
    }
}
