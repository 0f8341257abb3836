/*
 * Draws an immediate-mode multi-line text area each OnGUI, in the editor too. The transform serves
 * as a screen rect: x and negated z give the position, and local x and z scale give the size. With
 * bWrite true, edits are stored in strInput; otherwise the returned text is dropped, so the shown
 * text cannot change. iCountMax caps the length, and bSystemStyle chooses the skin's style over
 * guiStyle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextArea : MonoBehaviour
{
    public GUISkin guiSkin;
    public GUIStyle guiStyle;

    public string strInput = string.Empty;
    public int iCountMax = 100;
    public bool bSystemStyle = true;
    public bool bWrite = true;

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
        if (guiSkin != null)
            GUI.skin = guiSkin;

        Rect rectLook = new Rect(transform.position.x, -transform.position.z, transform.localScale.x, transform.localScale.z);
        if (bWrite == false)
        {
            if (bSystemStyle == true)
            {
                GUI.TextArea(rectLook, strInput, iCountMax);
            }
            else
            {
                GUI.TextArea(rectLook, strInput, iCountMax, guiStyle);
            }
        }
        else
        {
            if (bSystemStyle == true)
            {
                strInput = GUI.TextArea(rectLook, strInput, iCountMax);
            }
            else
            {
                strInput = GUI.TextArea(rectLook, strInput, iCountMax, guiStyle);
            }
        }
    }

    public void setText(string i_str)
    {
        strInput = i_str;
    }

    public string getText()
    {
        return strInput;
    }

    public void addText(string i_str)
    {
        strInput += i_str;
    }

    public void addTextLine(string i_str)
    {
        strInput += (i_str + "\n");
    }

    public void Claer()
    {
        strInput = string.Empty;
    }
}
