/*
 * Input checks for TextFieldEvbetec. validateString's mode is a set of flags: 1 digits, 4 English
 * letters, 16 Chinese characters; the string is valid when every character is in one of them.
 */
using System.Text.RegularExpressions;

public class RegexUtilitiesEvbetec
{
    public bool validateString(string i_str, int i_iMode)
    {
        string l_strClass = string.Empty;
        if ((i_iMode & 1) != 0) { l_strClass += "0-9"; }        // 數字
        if ((i_iMode & 4) != 0) { l_strClass += "A-Za-z"; }     // 英文
        if ((i_iMode & 16) != 0) { l_strClass += "\u4e00-\u9fff"; }  // 中文
        if (string.IsNullOrEmpty(i_str) || l_strClass == string.Empty)
        {
            return false;
        }
        return Regex.IsMatch(i_str, "^[" + l_strClass + "]+$");
    }

    public string StringToLower(string i_str)
    {
        return i_str.ToLower();
    }
}
