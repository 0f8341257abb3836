using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;

public class RegexUtilities
{
    public bool IsValidEmail(string strIn)
    {
        if (string.IsNullOrEmpty(strIn))
        {
            return false;
        }
        // Use IdnMapping class to convert Unicode domain names.
        try
        {
            strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);
        }
        catch (System.ArgumentException)
        {
            return false;
        }
        // Return true if strIn is in valid e-mail format.
        return Regex.IsMatch(strIn, 
               @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
               @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
            RegexOptions.IgnoreCase);
    }

    private string DomainMapper(Match match)
    {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();
        string domainName = match.Groups[2].Value;
        domainName = idn.GetAscii(domainName);
        return match.Groups[1].Value + domainName;
    }
}
