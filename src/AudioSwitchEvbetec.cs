/*
 * Holds static on/off switches for music and sound, plus a static slot for an AudioPlay; the
 * methods only toggle or set the two switches.
 */
using UnityEngine;

public class AudioSwitchEvbetec : MonoBehaviour
{
	static public AudioPlay		musicPlaying = null;

	static public bool			bMusic = true;
	static public bool			bSound = true;
	#region function
	static public void switchMusic()
	{
		bMusic = !bMusic;
	}

	static public void onMusic(bool i_bSw)
	{
		bMusic = i_bSw;
	}

	static public void switchSound()
	{
		bSound = !bSound;
	}

	static public void onSound(bool i_bSw)
	{
		bSound = i_bSw;
	}
	#endregion
}
