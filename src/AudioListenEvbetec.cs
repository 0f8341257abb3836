/*
 * Lets one instance at a time claim a shared static flag and enable its AudioListener. Every
 * physics step, each instance then forces its own listener back to the state it remembers.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioListenEvbetec : MonoBehaviour
{
    static private bool	s_bListener = false;
    private AudioListener audioListener;
    private bool		bOnListener;
    
    // Use this for initialization
    private void Awake()
	{
        audioListener = GetComponent<AudioListener>();
        bOnListener = audioListener.enabled;
	}

	private void FixedUpdate()
	{
        if (!s_bListener)
        {
            bOnListener = s_bListener = true;
            audioListener.enabled = bOnListener;
        }

        if (audioListener.enabled != bOnListener)
        {
            audioListener.enabled = bOnListener;
        }
	}

    private void OnDestroy()
    {
        if (audioListener.enabled)
        {
            // Only an enabled listener releases the claim, which lets another instance take it on
            // its next FixedUpdate.
            s_bListener = false;
        }
    }
}
