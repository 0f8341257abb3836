/*
 * Draws a single-line text or password field each OnGUI, positioned from the transform as in
 * TextArea, and raises evtEnter with the text when Return is pressed. A latch makes Return fire
 * once per typed entry, the field is optionally emptied afterwards, and the numeric getters parse
 * the current text.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextBox : MonoBehaviour
{
    //공용
    public GUIStyle guiStyle;
    public bool bSystemStyle = false;
    public bool bPassword = false;
    /// <summary>
    /// Latch set by any key event other than Return and cleared after Return is handled, so
    /// repeated Return events, such as its key-down and key-up passes, raise evtEnter only once.
    /// </summary>
    private bool bEnter = false;
    public string strInput = string.Empty;
    public int iCountMax = 25;
    public bool bEnterClaer = true;
    public bool bWrite = true;
    public EventSenderT<string> evtEnter = new EventSenderT<string>();

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
        float fX = transform.position.x;
        float fY = -transform.position.z;
        float fWidth = transform.localScale.x;
        float fHight = transform.localScale.z;

        if (bWrite == true)
        {
            if (bPassword == false)
            {
                if (bSystemStyle == true)
                {
                    strInput = GUI.TextField(new Rect(fX, fY, fWidth, fHight), strInput, iCountMax);
                }
                else
                {
                    strInput = GUI.TextField(new Rect(fX, fY, fWidth, fHight), strInput, iCountMax, guiStyle);
                }
            }
            else
            {
                if (bSystemStyle == true)
                {
                    strInput = GUI.PasswordField(new Rect(fX, fY, fWidth, fHight), strInput, "*"[0], iCountMax);
                }
                else
                {
                    strInput = GUI.PasswordField(new Rect(fX, fY, fWidth, fHight), strInput, "*"[0], iCountMax, guiStyle);
                }
            }
        }
        else
        {
            if (bPassword == false)
            {
                if (bSystemStyle == true)
                {
                    GUI.TextField(new Rect(fX, fY, fWidth, fHight), strInput, iCountMax);
                }
                else
                {
                    GUI.TextField(new Rect(fX, fY, fWidth, fHight), strInput, iCountMax, guiStyle);
                }
            }
            else
            {
                if (bSystemStyle == true)
                {
                    GUI.PasswordField(new Rect(fX, fY, fWidth, fHight), strInput, "*"[0], iCountMax);
                }
                else
                {
                    GUI.PasswordField(new Rect(fX, fY, fWidth, fHight), strInput, "*"[0], iCountMax, guiStyle);
                }
            }
        }

        // Events without a key, such as layout and repaint, report None and leave the latch alone.
        string strKeay = Event.current.keyCode.ToString();
        if (strKeay == "Return")
        {
            if (bEnter == true)
            {
                // Empty text is not sent, but the latch is still cleared and the field still
                // emptied.
                if (strInput != string.Empty)
                {
                    evtEnter.DoSomething(strInput);
                }

                bEnter = false;
                if (bEnterClaer == true)
                {
                    strInput = string.Empty;
                }
            }
        }
        else if (strKeay != "None")
        {
            bEnter = true;
        }
    }

    public void setText(string i_strText)
    {
        strInput = i_strText;
    }

    public string getText()
    {
        return strInput;
    }

    /// <summary>
    /// Parse throws a FormatException on empty or non-numeric text and an OverflowException when
    /// the value is out of range; float parsing follows the current culture.
    /// </summary>
    public int getInt()
    {
        return int.Parse(getText());
    }

    public long getLong()
    {
        return long.Parse(getText());
    }

    public float getFloat()
    {
        return float.Parse(getText());
    }

    public void claer()
    {
        strInput = string.Empty;
    }
}
