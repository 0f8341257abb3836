/*
 * Keeps one AudioListener enabled across instances: the first one to run FixedUpdate claims the
 * static flag and enables its listener, and every instance forces its listener back to its own
 * stored state.
 */
using UnityEngine;

public class AudioListen : MonoBehaviour {
	static private  bool			s_bListener			= false;
	private AudioListener			audioListener;
	private bool					bOnListener;

	private void Awake(){
		audioListener = gameObject.GetComponent<AudioListener>();
		bOnListener = audioListener.enabled;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		if (!s_bListener){
			bOnListener = s_bListener = true;
			audioListener.enabled = true;
		}

		if (audioListener.enabled != bOnListener){
			audioListener.enabled = bOnListener;
		}
	}
	
	/// <summary>
	/// Clearing the flag when an enabled listener is destroyed lets another instance claim it on
	/// its next FixedUpdate.
	/// </summary>
	void OnDestroy(){
		if (audioListener.enabled){
			s_bListener = false;
		}
	}
}
