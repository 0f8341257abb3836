/*
 * Shared helpers: the off-screen position that hides UI, the DOTween id that SceneManagerAVG kills
 * on a scene change, and conversions of strings to int, enum and date, and of dates to zh-TW text.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class StaticFunctionEvbetec
{
    /// <summary> 移到畫面外藏起來的位置 </summary>
    public static readonly Vector3 s_positionHide = new Vector3(-9999f, -9999f, 0f);

    /// <summary> 換場景時 SceneManagerAVG 會 Kill 的 TweenID </summary>
    public static readonly string s_strTweenIdAutoKillOnChangeScene = "AutoKillOnChangeScene";

    private static readonly string[] s_strDayOfWeekZhTwAr = { "日", "一", "二", "三", "四", "五", "六" };

    /// <summary> 字串轉數字, 失敗回傳 -1 </summary>
    public static int intTryParse(string i_str)
    {
        int l_iValue;
        return int.TryParse(i_str, out l_iValue) ? l_iValue : -1;
    }

    /// <summary> 字串(列舉名稱)轉列舉, 不是列舉名稱就回傳 i_default </summary>
    public static T convertStringToEnum<T>(T i_default, string i_str) where T : struct, Enum
    {
        T l_value;
        if (!string.IsNullOrEmpty(i_str) && Enum.TryParse(i_str, out l_value) && Enum.IsDefined(typeof(T), l_value))
        {
            return l_value;
        }
        return i_default;
    }

    /// <summary> 伺服器時間字串 (yyyy-MM-dd HH:mm:ss) 轉 DateTime </summary>
    public static DateTime convertStringToDateTime(string i_str)
    {
        return DateTime.Parse(i_str, CultureInfo.InvariantCulture);
    }

    /// <summary> 日期轉中文 (yyyy年M月d日) </summary>
    public static string convertDateToStringZhTw(DateTime i_dateTime)
    {
        return string.Format("{0}年{1}月{2}日", i_dateTime.Year, i_dateTime.Month, i_dateTime.Day);
    }

    /// <summary> 星期轉中文 (接在「星期」後面: 日、一 ... 六) </summary>
    public static string convertDayOfWeekToStringZhTw(DateTime i_dateTime)
    {
        return s_strDayOfWeekZhTwAr[(int)i_dateTime.DayOfWeek];
    }

    public static Vector2 getVectorMultiply(Vector2 i_vector, float i_fMultiply)
    {
        return i_vector * i_fMultiply;
    }

    public static Vector3 getVectorMultiply(Vector3 i_vector, float i_fMultiply)
    {
        return i_vector * i_fMultiply;
    }
}
