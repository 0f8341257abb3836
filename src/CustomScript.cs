/*
 * Holds a string and a delay; MyCoroutine only waits timeToWait seconds, then ends.
 */
using UnityEngine;
using System.Collections;

public class CustomScript : MonoBehaviour {
	public string myString = "";
	public float timeToWait = 5.0f;
	
	public void MyFunction(){
	}
	
	public IEnumerator MyCoroutine() {
		yield return new WaitForSeconds(timeToWait);
	}
}
