/*
 * Plays textures on this object's renderer one after another, each shown for its matching entry in
 * fTimeList, and loops back to the first when bLoop is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Anime : MonoBehaviour {

	private int iPngIndex = 0;
	public bool bLoop = false;
	private float fTimeEnd;
	public List<float> fTimeList = new List<float>();
	public List<Texture2D> pngList = new List<Texture2D>();

	public void Awake(){
	}
	
	// Use this for initialization
	void Start () {
		// Start needs at least one entry in both lists, and the first deadline is counted from the
		// current scene time.
		fTimeEnd = Time.time + fTimeList[iPngIndex];
		GetComponent<Renderer>().material.mainTexture = pngList[iPngIndex];
	}
	
	void FixedUpdate () {
		if (Time.time >= fTimeEnd){
			iPngIndex++;
			if (iPngIndex < pngList.Count){
				GetComponent<Renderer>().material.mainTexture = pngList[iPngIndex];
			}
			else if (bLoop){
				iPngIndex = 0;
				GetComponent<Renderer>().material.mainTexture = pngList[iPngIndex];
			}
			// Deadlines add up, so a late step does not push later frames back; e.g. times 0.5 and
			// 0.2 starting at 10 give switches at 10.5 and 10.7.
			if (iPngIndex < fTimeList.Count){
				fTimeEnd += fTimeList[iPngIndex];
			}
		}
	}
	
	void addData(float i_fTime, Texture2D i_png){
		fTimeList.Add(i_fTime);
		pngList.Add(i_png);
	}
	
}
