// The start (issue 07): Logo waits 2 s and loads Title through LoadScene; the title screen plays its intro, and the
// player's clicks complete the intro, then start a new game (logo click, black fade, loading cover, BigMap asked for).
// The scenes are built as example/ builds them, with only the parts these paths use.
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    SceneTitle title; Button screen; Image logo, fade; Text name; MemberAnimationManager member;

    static GameObject Go(string n, Transform p, params Type[] t)
    {
        var g = new GameObject(n, new[] { typeof(RectTransform) }.Concat(t).ToArray());
        if (p) g.transform.SetParent(p, false);
        return g;
    }
    static T C<T>(string n, Transform p = null) where T : Component => Go(n, p, typeof(T)).GetComponent<T>();
    static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);
    static T Tween<T>(Graphic g, float delay, float duration, bool onAwake) where T : DOTweenBasic
    {
        g.color = Color.clear;
        var t = g.gameObject.AddComponent<T>();
        if (t is DOTweenColor c) c.valueEnd = Color.white;
        t.fDelay = delay; t.fDuration = duration; t.bPlayOnAwake = onAwake;
        return t;
    }

    void Begin()
    {
        Engine.RegisterScene("Logo", 0, () =>
        {
            new GameObject("LoadScene", typeof(LoadScene));
            new GameObject("EventSystem", typeof(EventSystem), typeof(EventSystemSingleton));
            new GameObject("SceneLogo", typeof(SceneLogo));
        });
        Engine.RegisterScene("Title", 1, () =>
        {
            var cv = C<RectTransform>("CanvasTitle"); cv.sizeDelta = new Vector2(1920, 1080);
            var dyn = cv.gameObject.AddComponent<CanvasDynamic>();
            var group = C<RectTransform>("DOTweenStartGroup", cv);
            logo = C<Image>("Logo", group); Tween<DOTweenColor>(logo, 0.5f, 1.5f, true);
            name = C<Text>("GameName", group); Tween<DOTweenColor>(name, 1.5f, 1.5f, true).onComplete.AddListener(dyn.onDOTweenComplete);
            Set(dyn, "gameObjectDOTweenStartGroup", group.gameObject);
            dyn.shiningLineAnimationLogo = C<ShiningLineAnimation>("ShiningLine", logo.transform);
            var glow = C<Image>("LogoGlow", cv);
            dyn.dotweenColorClickLogo = Tween<DOTweenColor>(glow, 0, 0.5f, false); dyn.dotweenScaleClickLogo = Tween<DOTweenScale>(glow, 0, 0.5f, false);
            screen = C<Button>("Screen", cv);
            title = C<SceneTitle>("SceneTitle");
            title.cameraThis = C<Camera>("Main Camera"); title.cameraTitleEffect = C<Camera>("CameraTitleEffect");
            title.canvasGroupAll = cv.gameObject.AddComponent<CanvasGroup>(); title.canvasDynamic = dyn;
            title.canvasTitleEffect = C<CanvasTitleEffect>("CanvasTitleEffect");
            title.canvasTitleEffect.particleLeafFly = C<ParticleSystem>("LeafFly", title.canvasTitleEffect.transform);
            title.dotweenColorBg = Tween<DOTweenColor>(C<Image>("Background", cv), 0, 1.5f, false);
            title.transformNewGame = C<RectTransform>("NewGame", cv);
            screen.onClick.AddListener(title.onClickScreen);
            fade = C<Image>("FadeBlackScreen"); var f = fade.gameObject.AddComponent<FadeBlackScreen>(); Set(f, "imageFadeBlackScreen", fade); f.bTween = true;
            C<SceneManagerAVG>("SceneManagerAVG"); C<SettingsOverScenes>("SettingsOverScenes"); C<InputManager>("InputManager");
            var m = C<MemberSaveDataManager>("MemberSaveDataManager");
            m.memberAnimationManager = member = m.gameObject.AddComponent<MemberAnimationManager>();
            member.LoadingAnimation = Go("Loading", m.transform, typeof(Button), typeof(BackgroundAnimation)).GetComponent<BackgroundAnimation>();
        });
        SceneManager.LoadScene("Logo");
    }
    static bool Shown(Transform t) => t.localPosition == Vector3.zero;

    [Fact]
    public void LogoLoadsTitleAfterTwoSecondsAndTheIntroPlays()
    {
        Begin();
        Engine.Run(1.9f);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.True(LoadScene.instance && EventSystemSingleton.eventSystemInstance);   // kept across the load
        Assert.Equal("DontDestroyOnLoad", LoadScene.instance.gameObject.scene.name);
        Assert.False(UnityEngine.Object.FindObjectOfType<SceneLogo>());
        Assert.True(logo.color.a < 0.01f && !Shown(title.transformNewGame));
        Engine.Run(3.2f);                                              // the intro's tweens run to their end
        Assert.Equal(1f, name.color.a, 3);
        Assert.True(title.canvasTitleEffect.particleLeafFly.isPlaying); // onDOTweenComplete: the leaves fly
        Assert.True(Shown(title.transformNewGame));                     // the background's tween is done
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClicksCompleteTheIntroThenStartANewGame()
    {
        Begin();
        Engine.Run(2.5f);
        UIHost.Click(screen.gameObject);                                // during the intro: completeAll
        Assert.True(logo.color.a > 0.99f && name.color.a > 0.99f && title.canvasTitleEffect.particleLeafFly.isPlaying);
        Engine.Run(0.1f);
        UIHost.Click(screen.gameObject);                                // after it: the logo click, then startNewGame
        Assert.False(title.canvasGroupAll.interactable);
        Engine.Run(0.45f);
        Assert.False(Shown(member.LoadingAnimation.transform));         // waits the logo click's 0.5 s
        Engine.Run(0.1f);
        Assert.True(Shown(member.LoadingAnimation.transform) && InputManager.instance.BanPlayerControl);
        Engine.Run(0.35f);                                              // the black fade (0.3 s) is done
        Assert.Equal(1f, fade.color.a, 3);
        Assert.True(title.canvasGroupAll.alpha == 0 && title.cameraThis.cullingMask == 0);
        Assert.Contains(Logs, l => l.Contains("'BigMap' couldn't be loaded"));   // the big map scene is not registered here
    }
}
