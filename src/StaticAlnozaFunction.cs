/*
 * Extension helpers: an MD5 hex digest of a string, two fixed colours for UI images, and
 * per-component flooring of vectors, where flooring rounds toward negative infinity, so -1.5
 * becomes -2.
 */
using Gpm.Ui;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public static class StaticAlnozaFunction
{
    /// <summary> 字串以UTF8取MD5並轉成十六進位 </summary>
    public static string ToUTF8_MD5(this string i_str)
    {
        // Hashes the string's UTF-8 bytes and returns 32 lowercase hex characters, with the dashes
        // from BitConverter removed.
        using (MD5 md5 = MD5.Create())
        {
            byte[] data = Encoding.UTF8.GetBytes(i_str);

            //开始加密
            byte[] hashData = md5.ComputeHash(data);

            //把加密后的字符串从byte[]转为string
            return BitConverter.ToString(hashData).Replace("-", string.Empty).ToLower();
        }
    }

    /// <summary>
    /// Both colours are white and differ only in alpha, so hiding or showing an image also clears
    /// any tint on it.
    /// </summary>
    static Color colorHide = new Color(1f, 1f, 1f, 0f);
    static Color colorShow = new Color(1f, 1f, 1f, 1f);

    public static void ToHideColor(this Image image)
    {
        image.color = colorHide;
    }
    public static void ToShowColor(this Image image)
    {
        image.color = colorShow;
    }

    /// <summary> 數字無條件捨去 </summary>
    public static Vector3 ToMathfFloor(this Vector3 i_vector)
    {
        //返回小于或等于x并且是它的最接近整数的数字。
        return new Vector3(Mathf.Floor(i_vector.x), Mathf.Floor(i_vector.y), Mathf.Floor(i_vector.z));
    }

    /// <summary> 數字無條件捨去 </summary>
    public static Vector2 ToMathfFloor(this Vector2 i_vector)
    {
        //返回小于或等于x并且是它的最接近整数的数字。
        return new Vector2(Mathf.Floor(i_vector.x), Mathf.Floor(i_vector.y));
    }
}
