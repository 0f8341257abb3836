/*
 * Builds a resizable nine-slice panel from nine textured planes laid out row by row: corners at 0,
 * 2, 6 and 8, edges at 1, 3, 5 and 7, and the centre at 4. Awake creates the planes, forwards
 * their button releases through evtBtnUp, sizes the layout to objLook's collider and hides the
 * panel. setSize picks between a corners-only layout and a full layout that stretches the edges
 * and centre between fixed-size corners.
 */
using UnityEngine;

public class PanelFreeSize : MonoBehaviour
{
    public GameObject objLook;
    public Texture2D[] picAr = new Texture2D[9];

    public EventSender evtBtnUp = new EventSender();

    /// <summary>
    /// picAr needs exactly nine textures: a longer array runs past these nine slots, and setSize
    /// reads all nine.
    /// </summary>
    GameObject[] objAr = new GameObject[9];

    void Awake()
    {
        for (uint inx = 0; inx < picAr.Length; inx++)
        {
            objAr[inx] = GameObject.CreatePrimitive(PrimitiveType.Plane);
            objAr[inx].transform.parent = gameObject.transform;
            objAr[inx].layer = gameObject.layer;
            objAr[inx].transform.localPosition = Vector3.zero;
            objAr[inx].name = "Panel_" + inx;
            // Raw quaternion components, not Euler angles.
            objAr[inx].transform.localRotation = new Quaternion(0, 180, 0, 0);
            // A Unity plane is 10 units across, so pixels / 10 gives one unit per pixel. The
            // division is integer, so a 105-pixel texture gets scale 10, and the y scale of 0
            // flattens the plane.
            objAr[inx].transform.localScale = new Vector3(picAr[inx].width / 10, 0, picAr[inx].height / 10);
            objAr[inx].GetComponent<Renderer>().material.mainTexture = picAr[inx];
            objAr[inx].GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Transparent");
            objAr[inx].AddComponent<ButtonEvent>().evtBtnUp.Register(onBtnUp);
        }

        // objLook's collider size is read before it is scaled to 200, so the panel takes objLook's
        // original footprint; objLook then stays enlarged but invisible.
        setSize(objLook.GetComponent<Collider>().bounds.size.x, objLook.GetComponent<Collider>().bounds.size.z);        
        objLook.transform.localScale = new Vector3(200, 1, 200);
        objLook.GetComponent<Renderer>().enabled = false;
        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    /// <summary>
    /// Corners-only layout: each corner is offset by half its own size so the four meet at the
    /// local origin, and the edges and centre are hidden.
    /// </summary>
    void setSizeMin(float i_fW, float i_fH)
    {
        objAr[0].transform.localPosition = new Vector3(-objAr[0].GetComponent<Collider>().bounds.size.x / 2, 0, objAr[0].GetComponent<Collider>().bounds.size.z / 2);
        objAr[2].transform.localPosition = new Vector3(objAr[2].GetComponent<Collider>().bounds.size.x / 2, 0, objAr[2].GetComponent<Collider>().bounds.size.z / 2);
        objAr[6].transform.localPosition = new Vector3(-objAr[6].GetComponent<Collider>().bounds.size.x / 2, 0, -objAr[6].GetComponent<Collider>().bounds.size.z / 2);
        objAr[8].transform.localPosition = new Vector3(objAr[8].GetComponent<Collider>().bounds.size.x / 2, 0, -objAr[8].GetComponent<Collider>().bounds.size.z / 2);

        objAr[1].SetActive(false);
        objAr[3].SetActive(false);
        objAr[4].SetActive(false);
        objAr[5].SetActive(false);
        objAr[7].SetActive(false);
    }

    /// <summary>
    /// Reactivates all nine parts, then sizes the middle row and column to the space the corners
    /// leave. For example, width 300 with 50-wide corners gives (300 - 50 - 50) / 10 = scale 20, a
    /// 200-wide centre. Edges copy a corner's scale on their thin axis and sit half the centre plus
    /// half their own size from the origin. Corners are placed last, where edge rows and columns
    /// cross, so the edges must be positioned first.
    /// </summary>
    void setSizeFull(float i_fW, float i_fH)
    {
        for (uint inx = 0; inx < objAr.Length; inx++)
        {
            objAr[inx].SetActive(true);
        }

        float fScaleX = (i_fW - objAr[0].GetComponent<Collider>().bounds.size.x - objAr[2].GetComponent<Collider>().bounds.size.x) / 10;
        float fScaleZ = (i_fH - objAr[0].GetComponent<Collider>().bounds.size.z - objAr[6].GetComponent<Collider>().bounds.size.z) / 10;

        objAr[4].transform.localPosition = Vector3.zero;
        objAr[4].transform.localScale = new Vector3(fScaleX, 1, fScaleZ);

        objAr[1].transform.localScale = new Vector3(fScaleX, 1, objAr[0].transform.localScale.z);
        objAr[1].transform.localPosition = Vector3.forward * (objAr[4].GetComponent<Collider>().bounds.size.z + objAr[1].GetComponent<Collider>().bounds.size.z) / 2;

        objAr[7].transform.localScale = new Vector3(fScaleX, 1, objAr[0].transform.localScale.z);
        objAr[7].transform.localPosition = Vector3.back * (objAr[4].GetComponent<Collider>().bounds.size.z + objAr[7].GetComponent<Collider>().bounds.size.z) / 2;

        objAr[3].transform.localScale = new Vector3(objAr[0].transform.localScale.x, 1, fScaleZ);
        objAr[3].transform.localPosition = Vector3.left * (objAr[4].GetComponent<Collider>().bounds.size.x + objAr[3].GetComponent<Collider>().bounds.size.x) / 2;

        objAr[5].transform.localScale = new Vector3(objAr[0].transform.localScale.x, 1, fScaleZ);
        objAr[5].transform.localPosition = Vector3.right * (objAr[4].GetComponent<Collider>().bounds.size.x + objAr[3].GetComponent<Collider>().bounds.size.x) / 2;

        objAr[0].transform.localPosition = new Vector3(objAr[3].transform.localPosition.x, 0, objAr[1].transform.localPosition.z);
        objAr[2].transform.localPosition = new Vector3(objAr[5].transform.localPosition.x, 0, objAr[1].transform.localPosition.z);
        objAr[6].transform.localPosition = new Vector3(objAr[3].transform.localPosition.x, 0, objAr[7].transform.localPosition.z);
        objAr[8].transform.localPosition = new Vector3(objAr[5].transform.localPosition.x, 0, objAr[7].transform.localPosition.z);
    }

    /// <summary>
    /// The corner sums are thresholds: with 50-wide corners, any width of 100 or less, or a height
    /// at or below its own sum, falls back to the corners-only layout.
    /// </summary>
    public void setSize(float i_fW, float i_fH)
    {
        float fSizeMinW = objAr[0].GetComponent<Collider>().bounds.size.x + objAr[2].GetComponent<Collider>().bounds.size.x;
        float fSizeMinH = objAr[0].GetComponent<Collider>().bounds.size.z + objAr[6].GetComponent<Collider>().bounds.size.z;

        if (i_fW <= fSizeMinW || i_fH <= fSizeMinH)
        {
            setSizeMin(i_fW, i_fH);
        }
        else
        {
            setSizeFull(i_fW, i_fH);
        }
    }
    /// <summary>
    /// Shared handler for all nine planes, so a release on any part raises evtBtnUp.
    /// </summary>
    public void onBtnUp()
    {
        evtBtnUp.DoSomething();
    }

    public void setActive(bool i_bActive)
    {
        gameObject.SetActive(i_bActive);
    }
}
