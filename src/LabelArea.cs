/*
 * Draws a scrollable IMGUI log of strText, also in the editor, placed and sized from the
 * transform.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class LabelArea : MonoBehaviour {

	public GUIStyle guiStyle;
	public bool bSystemStyle = true;
	public string strText = "";
	public Vector2 posScroll;
	// Use this for initialization
	void Start () {
		onClear();
	}
	
	// GUI display
	void OnGUI() {
        // Screen position comes from world x and negated z, and size from local scale x and z;
        // e.g. position (10, 0, -20) and scale (300, 1, 200) give a 300 by 200 box at (10, 20).
        Vector2 vecPos = new Vector2(gameObject.transform.position.x, -gameObject.transform.position.z);
        float fWidth = gameObject.transform.localScale.x;
        float fHeight = gameObject.transform.localScale.z;
		// With bSystemStyle the default box and label are drawn; otherwise guiStyle styles both
		// the area and the label.
		if (bSystemStyle){
			GUI.Box(new Rect(vecPos.x, vecPos.y, fWidth, fHeight), "");
			GUILayout.BeginArea(new Rect(vecPos.x, vecPos.y, fWidth, fHeight));
			posScroll = GUILayout.BeginScrollView(posScroll, GUILayout.Width(fWidth), GUILayout.Height(fHeight));
			GUILayout.Label(strText);
		}
		else{
			GUILayout.BeginArea(new Rect(vecPos.x, vecPos.y, fWidth, fHeight), guiStyle);
			posScroll = GUILayout.BeginScrollView(posScroll, GUILayout.Width(fWidth), GUILayout.Height(fHeight));
			GUILayout.Label(strText, guiStyle);
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	
	public void onAddText(string i_str){
		strText += i_str+"\n";
		// Each added line moves the scroll position down 256 pixels, pulling the view toward the
		// end of the text.
		posScroll.y += 256;
	}
	
	public void onClear(){
		strText = "";
	}
	
}
