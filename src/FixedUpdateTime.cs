/*
 * Sets the global physics step to fBlockTime seconds at Awake.
 */
using UnityEngine;

public class FixedUpdateTime : MonoBehaviour {
	public float fBlockTime = 0.1f;

	private void Awake(){
		Time.fixedDeltaTime = fBlockTime;
	}
}
