/*
 * Writes a title and account text into two UI Text fields, replacing what was there.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemberDataDisplay : MonoBehaviour
{
    public Text textTitle;
    public Text textAccountContent;

    public void setDisplay(string i_strTitle, string i_strAccountContent)
    {
        textTitle.text = i_strTitle;
        textAccountContent.text = i_strAccountContent;
    }
}
