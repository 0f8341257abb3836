/*
 * Tints this object's material with colorBox once, at Awake.
 */
using UnityEngine;

public class BoxColor : MonoBehaviour {
	public Color colorBox = Color.red;
	
	// Use this for initialization
	void Awake () {
		GetComponent<Renderer>().material.color = colorBox;
	}	
}
