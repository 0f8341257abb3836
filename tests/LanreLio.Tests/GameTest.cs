// Base of the tests: every test starts on a fresh engine stand-in, with its own persistent-data folder (PlayerPrefs, saves).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "lanrelio-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> Logs = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("LANRELIO_PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9"); // no server: a stray request stays on this machine
        Engine.Reset();
        Engine.LogSink = (type, message) => Logs.Add(message);
    }

    protected const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    // Builders for the objects a scene would hold: a UI object with components under a parent, and a private field set as the scene sets it.
    protected static GameObject Go(string n, Transform p, params Type[] t)
    {
        var g = new GameObject(n, new[] { typeof(RectTransform) }.Concat(t).ToArray());
        if (p) g.transform.SetParent(p, false);
        return g;
    }
    protected static T C<T>(string n, Transform p = null) where T : Component => Go(n, p, typeof(T)).GetComponent<T>();
    protected static RectTransform R(string n, Transform p = null, float w = 100, float h = 100) { var r = C<RectTransform>(n, p); r.sizeDelta = new Vector2(w, h); return r; }
    protected static void Set(object o, string f, object v) => o.GetType().GetField(f, All).SetValue(o, v);
    // the big map's zoom map (CanvasZoomMap): a 640x384 city map, its two switch buttons and the player's mark
    protected static CanvasZoomMap ZoomMap(Transform ui, Player player)
    {
        var zoom = C<CanvasZoomMap>("CanvasZoomMap", ui); zoom.canvasGroup = zoom.gameObject.AddComponent<CanvasGroup>(); zoom.navigation4TilemapButtonZoomManagerAr = new Navigation4TilemapButtonZoomManager[0];
        Set(zoom, "sprite2DMapAr", new[] { Sprite.Create(new Texture2D(640, 384), new Rect(0, 0, 640, 384), Vector2.zero) });
        Set(zoom, "transformContent", R("Content", zoom.transform)); Set(zoom, "imageMap", C<UnityEngine.UI.Image>("Map", zoom.transform));
        Set(zoom, "canvasScalerMatchMode", Go("Scaler", zoom.transform, typeof(UnityEngine.UI.CanvasScaler), typeof(CanvasScalerMatchMode)).GetComponent<CanvasScalerMatchMode>());
        var sw = R("SwitchButtons", zoom.transform, 200, 80); Set(zoom, "transformSwitchButtonAr", new Transform[] { R("ZoomIn", sw), R("ZoomOut", sw) });
        Set(zoom, "textSwitchButton", C<UnityEngine.UI.Text>("SwitchText", sw)); Set(zoom, "player", player); Set(zoom, "animatorPlayerZoom", C<Animator>("PlayerZoom", R("PlayerMark", zoom.transform)));
        return zoom;
    }

    /// Steps the engine until done() holds, bounded in real time (web replies arrive in the background).
    protected static bool WaitFor(Func<bool> done, double realSeconds = 10)
    {
        var until = DateTime.UtcNow.AddSeconds(realSeconds);
        while (!done())
        {
            if (DateTime.UtcNow > until) return false;
            Engine.Step();
            Thread.Sleep(2);
        }
        return true;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
