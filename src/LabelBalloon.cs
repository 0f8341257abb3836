/*
 * Builds a speech balloon from three textured planes (left cap, stretchable middle, right cap)
 * under this object. Start creates them hidden, then calls onShowText, which needs those planes
 * and so must run after Start. onShowText also resizes the balloon to the label's text.
 */
using UnityEngine;

public class LabelBalloon : MonoBehaviour
{
    public Label labText;
    public Texture2D[] picAr = new Texture2D[3];
    GameObject[] objAr = new GameObject[3];

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < picAr.Length; i++)
        {
            objAr[i] = GameObject.CreatePrimitive(PrimitiveType.Plane);
            objAr[i].transform.parent = gameObject.transform;
            objAr[i].layer = gameObject.layer;
            objAr[i].transform.localPosition = Vector3.zero;
            objAr[i].name = "Panel_" + i;
            objAr[i].transform.localRotation = new Quaternion(0, 180, 0, 0);
            // Unity's plane mesh is 10 units across, so dividing by 10 makes each plane as many
            // units wide as its texture has pixels.
            objAr[i].transform.localScale = new Vector3(picAr[i].width / 10.0f, 0, picAr[i].height / 10.0f);
            objAr[i].GetComponent<Renderer>().material.mainTexture = picAr[i];
            objAr[i].GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Transparent");
            objAr[i].SetActive(false);
        }
        onShowText(labText.getText());
	}

    public void onShowText(string i_strText)
    {
        gameObject.SetActive(true);
        labText.gameObject.SetActive(true);
        labText.setText(i_strText);
        objAr[0].SetActive(true);
        objAr[1].SetActive(true);
        objAr[2].SetActive(true);
        objAr[1].transform.localPosition = Vector3.zero;
        // The middle piece stretches to the label's rendered width but keeps its texture's height.
        objAr[1].transform.localScale = new Vector3(labText.gameObject.GetComponent<Renderer>().bounds.size.x / 10.0f, 1, picAr[1].height / 10.0f);
        // Each cap is offset by half of its own width plus the middle's width, so its inner edge
        // meets the middle: with a middle of 40 and a cap of 6, x = -23.
        objAr[0].transform.localPosition = Vector3.left * (objAr[1].GetComponent<Renderer>().bounds.size.x + objAr[0].GetComponent<Renderer>().bounds.size.x) / 2.0f;
        objAr[2].transform.localPosition = Vector3.right * (objAr[1].GetComponent<Renderer>().bounds.size.x + objAr[2].GetComponent<Renderer>().bounds.size.x) / 2.0f;
        objAr[2].transform.localPosition -= Vector3.right;  //左右微調
    }

    public void onShowClose()
    {
        gameObject.SetActive(false);
    }
}
