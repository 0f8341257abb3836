/*
 * Wraps this object's TextMesh to set, append and parse text as numbers, and sets its renderer's
 * material colour. Awake caches the TextMesh, so it must run before any text call.
 */
using UnityEngine;

public class Label : MonoBehaviour {
	private TextMesh textMesh;
	public Color colorText = Color.black;

	private void Awake(){
		textMesh = gameObject.GetComponent<TextMesh>();
		// The colour applied at Awake is the inspector value; setColor later keeps colorText in
		// step with the material.
		GetComponent<Renderer>().material.color = colorText;
	}

	// Use this for initialization
	void Start () {
	}
	
	public void setColor(Color i_color){
		colorText = i_color;
		GetComponent<Renderer>().material.color = i_color;
	}
	
	public void setText(string i_str){
		textMesh.text = i_str;
	}
	
	public void setText(int i_iNum){
		setText(i_iNum.ToString());
	}
	
	public void setText(long i_lNum){
		setText(i_lNum.ToString());
	}
	
	public void setText(float i_fNum){
		// Formats with the current culture, the same culture the parsing getters read with.
		setText(i_fNum.ToString());
	}
	
	public void addText(string i_str){
		textMesh.text += i_str;
	}
	
	public void addText(int i_iNum){
		addText(i_iNum.ToString());
	}
	
	public void addText(long i_lNum){
		addText(i_lNum.ToString());
	}
	
	public void addText(float i_fNum){
		addText(i_fNum.ToString());
	}
	
	public string getText(){
		return textMesh.text;
	}
	
	public int getInt(){
		// Parses the whole text, so any appended text that is not a number makes this throw a
		// FormatException.
		return (int.Parse(getText() ));
	}
	
	public long getLong(){
		return (long.Parse(getText()));
	}
	
	public float getFloat(){
		return (float.Parse(getText()));
	}
	
	public void setSize(int i_iSize){
		textMesh.fontSize = i_iSize;
	}

}
