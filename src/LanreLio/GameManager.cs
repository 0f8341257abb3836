/*
 * Keeps the level, score, best score and the "first" flag in PlayerPrefs, so they last between
 * sessions. Setters cap the value before saving, and a key never saved reads back as 0.
 */
using UnityEngine;

namespace LanreLio
{
	//static類別
	public static class GameManager
	{
		public static int First {
			set {
				PlayerPrefs.SetInt ("first", value);
			}
			get {
				return PlayerPrefs.GetInt ("first");
			}
		}

		public static int Level {
			get {
				return PlayerPrefs.GetInt ("level");
			}
			set {
				int l_temp = value;
				// Only an upper cap is applied. For example, setting 12000 stores 9998, while
				// negative values are saved unchanged.
				l_temp = (l_temp < 9998) ? l_temp : 9998;
				PlayerPrefs.SetInt ("level", l_temp);
			}
		}

		public static int Score {
			set {
				int l_temp = value;
				l_temp = (l_temp < 9999999) ? l_temp : 9999999;
				PlayerPrefs.SetInt ("score", l_temp);
			}
			get {
				return PlayerPrefs.GetInt ("score");
			}
		}

		public static int Best {
			set {
				int l_temp = value;
				l_temp = (l_temp < 9999999) ? l_temp : 9999999;
				PlayerPrefs.SetInt ("Best", l_temp);
			}
			get {
				return PlayerPrefs.GetInt ("Best");
			}
		}
	}
}
