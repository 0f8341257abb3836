/*
 * Persists player data in PlayerPrefs: money, a comma-separated list of unlocked album images, and
 * best times keyed by level and image. DataInit loads Money and Album into memory; the setters
 * write back and return this so calls can be chained.
 */
using UnityEngine;

public class GameManger
{
    public int Money = 0;
    public string[] Album;

    public void DataInit()
    {
        // GetInt returns 0 for a missing key, so this marks the first run.
        if (PlayerPrefs.GetInt("firstGame") == 0)
        {
            PlayerPrefs.SetInt("firstGame", 1);
        }
        Money = PlayerPrefs.GetInt("money");
        // An empty or missing string gives an empty array, because empty entries are dropped.
        Album = PlayerPrefs.GetString("album").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    public string GetRangeAlbum()
    {
        // Expects a non-empty Album; the int upper bound is exclusive, so any index from 0 to
        // Length-1 can be picked.
        int index = Random.Range(0, Album.Length);
        return Album[index];
    }
    public GameManger SetMoney()
    {
        PlayerPrefs.SetInt("money", Money);
        return this;
    }

    public GameManger SetAlbun(string name_CG)
    {
        string albumValue = string.Empty;
        for (int i = 0; i < Album.Length; i++)
        {
            // Rebuilds the list and appends the new name, e.g. ["a","b"] + "c" gives "a,b,c";
            // duplicates are not checked.
            albumValue += Album[i] + ",";
        }
        albumValue += name_CG;

        Album = albumValue.Split(',');

        PlayerPrefs.SetString("album", albumValue);

        return this;
    }

    public float GetLevelTime(string keyName)
    {
        // Returns 0 when no time has been saved, which LevelTimeManger treats as "no record".
        return PlayerPrefs.GetFloat(keyName);
    }

    public void SetLevelTime(string keyName, float time)
    {
        PlayerPrefs.SetFloat(keyName, time);
    }


    public void ResetGameMangerData()
    {
        // Deletes every PlayerPrefs key; the in-memory Money and Album are left unchanged.
        PlayerPrefs.DeleteAll();
    }
}
