/*
 * Supplies empty static logging and drawing methods with the same names as those of
 * UnityEngine.Debug. Within a namespace, its own types are found before types brought in by using
 * directives. So unqualified Debug calls in global-namespace code bind here rather than to
 * UnityEngine.Debug. Every method is Conditional on RELEASE. Without that symbol, the compiler
 * drops each call along with its argument expressions. With the symbol, the call reaches an empty
 * body. Either way nothing is logged or drawn.
 */
using System;
using UnityEngine;
using System.Diagnostics;

public static class Debug
{
    /// <summary>
    /// Calls to this method, like calls to every method below, are compiled only when the RELEASE
    /// symbol is defined.
    /// </summary>
    [Conditional("RELEASE")]
    public static void Break()
    {
    }

    [Conditional("RELEASE")]
    public static void ClearDeveloperConsole()
    {
    }

    [Conditional("RELEASE")]
    public static void DebugBreak()
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
    }

    /// <summary>
    /// When a call is removed, its arguments are never evaluated, so string building inside them
    /// costs nothing.
    /// </summary>
    [Conditional("RELEASE")]
    public static void Log(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void Log(object message, UnityEngine.Object context)
    {
    }

    [Conditional("RELEASE")]
    public static void LogError(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void LogError(object message, UnityEngine.Object context)
    {
    }

    /// <summary>
    /// For the params overloads, no argument array is allocated when the call is removed.
    /// </summary>
    [Conditional("RELEASE")]
    public static void LogErrorFormat(string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void LogException(Exception exception)
    {
    }

    [Conditional("RELEASE")]
    public static void LogException(Exception exception, UnityEngine.Object context)
    {
    }

    [Conditional("RELEASE")]
    public static void LogFormat(string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void LogWarning(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }

    [Conditional("RELEASE")]
    public static void LogWarningFormat(string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    [Conditional("RELEASE")]
    public static void WriteLine(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void Assert(object message)
    {
    }
}
