/*
 * Wraps an AudioSource that Start adds to the object, set up as non-spatial with the inspector
 * clip and volume, and looping with immediate playback in music mode. The other methods pass
 * straight to that source, so they need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioPlay : MonoBehaviour
{
	#region serializable variable

	public bool				bMusic = false;
	public AudioClip		audioClip;

	#endregion

	#region variable
	private AudioSource		audioSource;
	private bool			bPlayOnStart = false;
	private bool			bLoop = false;
	public float			fVolume = 0.5f;
	#endregion

	#region function
	// Use this for initialization
	void Start()
	{
		if (bMusic)
		{
			bPlayOnStart	= bLoop = true;
		}

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = audioClip;
		audioSource.spatialBlend = 0f;
		audioSource.playOnAwake = bPlayOnStart;
		audioSource.loop = bLoop;
		audioSource.volume = fVolume;

		if (bPlayOnStart)
		{
			play();
        }
	}

	public void setClip(AudioClip i_audioClip)
	{
		audioSource.clip = i_audioClip;
	}

	public void play()
	{
		audioSource.Play();
	}

	public void playOneShot()
	{
		if (bMusic)
		{
			// Music restarts the clip with Play, while sound effects use PlayOneShot so that
			// repeated calls overlap instead of cutting each other off.
			audioSource.Play();
		}
		else
		{
			audioSource.PlayOneShot(audioSource.clip);
		}
	}

	public void play(AudioClip i_audioClip)
	{
        audioSource.clip = i_audioClip;
		play();
	}

	public void stop()
	{
		audioSource.Stop();
	}

	public void pause()
	{
		audioSource.Pause();
	}

	public void setMute(bool i_bMute)
	{
		audioSource.mute = i_bMute;
	}

	public void setVolume(float i_fVolume)
	{
		audioSource.volume = Mathf.Clamp(i_fVolume, 0f, 1f);
	}

	public void setSpeed(float i_fSpeed)
	{
		// Pitch is held between 0 and 3, so an input of 5 becomes 3.
		audioSource.pitch = Mathf.Clamp(i_fSpeed, 0f, 3f);
	}
	#endregion
}
