/*
 * Scrolls a label leftward through a clipping box as a ticker, cycling through a list of texts.
 * Start claims one of three shared clip slots and parks the label. Each FixedUpdate moves the
 * label by fMoveSpeed. Once it has fully left the box's left edge, it restarts from the right with
 * the next text and raises evtTextMoveEnd.
 */
using UnityEngine;
using System.Collections.Generic;//List 사용

public class ScrollingText : MonoBehaviour
{
    public Label labText;
    public GameObject objBox;

    /// <summary>
    /// Slot usage shared by every instance. Shader globals apply across all materials, so each
    /// ticker needs its own numbered shader and uniforms to clip independently, allowing three at
    /// once.
    /// </summary>
    private static bool[] s_bInxAr = new bool[3];

    public int iInx;
    public float fMoveSpeed = 10;

    public EventSender evtTextMoveEnd = new EventSender();
    List<string> listText = new List<string>();

    void setShader()
    {
        labText.gameObject.GetComponent<Renderer>().material.shader = Shader.Find("ModifiedTextShader");
        Shader.SetGlobalMatrix("_ClipMatrix", gameObject.transform.worldToLocalMatrix);//Clip point
        Shader.SetGlobalFloat("_ClipWidth", objBox.GetComponent<Collider>().bounds.size.x);//Clip point
        Shader.SetGlobalFloat("_ClipHeight", objBox.GetComponent<Collider>().bounds.size.z);//Clip point
    }

    void setShaderAr()
    {
        int inx = 0;
        for (; inx < s_bInxAr.Length; inx++)
        {
            if (s_bInxAr[inx] == false)
            {
                break;
            }
        }

        if (inx < s_bInxAr.Length)
        {
            // Takes the lowest free slot; OnDestroy frees it again.
            s_bInxAr[inx] = true;
            iInx = inx;
        }
        else
        {
            iInx = -1;//no free slot: keeps its own shader
            return;
        }

        // The clip transform and box size are captured once here, so later moves of this object or
        // the box do not update the clip.
        labText.gameObject.GetComponent<Renderer>().material.shader = Shader.Find("ModifiedTextShader" + iInx);
        Shader.SetGlobalMatrix("_ClipMatrix" + iInx, gameObject.transform.worldToLocalMatrix);//Clip point
        Shader.SetGlobalFloat("_ClipWidth" + iInx, objBox.GetComponent<Collider>().bounds.size.x);//Clip point
        Shader.SetGlobalFloat("_ClipHeight" + iInx, objBox.GetComponent<Collider>().bounds.size.z);//Clip point
    }
    void Start()
    {
        setShaderAr();

        Bounds bounds = labText.gameObject.GetComponent<MeshRenderer>().bounds;
        float fWidth = Mathf.Abs(bounds.max.x - bounds.min.x);
        labText.transform.localPosition = Vector3.left * fWidth;
        listText.Add(labText.getText());
    }

	void FixedUpdate()
    {
        Bounds objBound = objBox.GetComponent<Collider>().bounds;
        labText.gameObject.transform.localPosition += (Vector3.left * fMoveSpeed);

        if (labText.gameObject.GetComponent<MeshRenderer>().bounds.max.x < objBound.min.x)
        {
            labText.gameObject.transform.localPosition = Vector3.right * (objBound.size.x / 2);
            // The last entry is never removed, so it repeats once the list is down to one.
            labText.setText(listText[0]);

            if (listText.Count > 1)
            {
                listText.RemoveAt(0);
            } 
            evtTextMoveEnd.DoSomething();
        }
	}

	void Update()
    {
	}

    public void onAddText(string i_str)
    {
        // Three copies at the front make the new text run for the next three passes in a row
        // before older entries resume.
        listText.Insert(0, i_str);
        listText.Insert(0, i_str);
        listText.Insert(0, i_str);
    }

    void OnDestroy()
    {
        if (iInx >= 0)
        {
            s_bInxAr[iInx] = false;
        }
    }
}
