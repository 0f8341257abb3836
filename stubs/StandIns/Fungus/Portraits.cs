// Stand-in for Fungus's portrait system: PortraitController (the virtual members the game's PortraitControllerOverride
// overrides or calls; the base shows/hides/dims a character's portrait Image with LeanTween fades and moves it between
// the stage's position RectTransforms), Stage (settings, named positions, characters on stage; its PortraitController is
// the one on it or below it), Character (portraits by sprite name, facing, State), PortraitOptions, PortraitState,
// PortraitUtil (options from a MoonSharp Lua table), DisplayType, PositionOffset, FacingDirection.
using System;
using System.Collections;
using System.Collections.Generic;
using MoonSharp.Interpreter;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    public enum DisplayType { None, Show, Hide, Replace, MoveToFront }
    public enum PositionOffset { None, OffsetLeft, OffsetRight }
    public enum FacingDirection { None, Left, Right }

    public class PortraitState
    {
        public bool onScreen, dimmed;
        public DisplayType display;
        public Sprite portrait;
        public Image portraitImage;
        public RectTransform position;
        public FacingDirection facing;
    }

    public class PortraitOptions
    {
        public Character character, replacedCharacter;
        public Sprite portrait;
        public DisplayType display;
        public PositionOffset offset;
        public RectTransform fromPosition, toPosition;
        public FacingDirection facing;
        public bool useDefaultSettings, move, shiftIntoPlace, waitUntilFinished;
        public float fadeDuration = 0.5f, moveDuration = 1f;
        public Vector2 shiftOffset;
        public Action onComplete;

        public PortraitOptions(bool useDefaultSettings = true) { this.useDefaultSettings = useDefaultSettings; }
    }

    public class Character : MonoBehaviour
    {
        public Sprite profileSprite;
        public List<Sprite> portraits = new List<Sprite>();
        public FacingDirection portraitsFace;
        PortraitState state;

        public virtual Sprite ProfileSprite { get { return profileSprite; } }
        public virtual FacingDirection PortraitsFace { get { return portraitsFace; } }
        public virtual PortraitState State { get { return state ?? (state = new PortraitState()); } }

        public virtual Sprite GetPortrait(string portraitString)
        {
            if (string.IsNullOrEmpty(portraitString)) return null;
            foreach (Sprite s in portraits) if (s != null && string.Equals(s.name, portraitString, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
    }

    /// <summary>
    /// In Fungus, Stage itself derives from PortraitController, but in this stub it is a separate
    /// MonoBehaviour, so a scene needs a PortraitController component on the stage object or a
    /// child for the PortraitController property to return one.
    /// </summary>
    public class Stage : MonoBehaviour
    {
        public bool dimPortraits;
        public Color dimColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public float fadeDuration = 0.5f, moveDuration = 1f;
        public LeanTweenType fadeEaseType = LeanTweenType.easeOutQuad, moveEaseType = LeanTweenType.easeOutQuad;
        public Vector2 shiftOffset = new Vector2(100f, 0f);
        public RectTransform defaultPosition;
        public List<RectTransform> positions = new List<RectTransform>();
        readonly List<Character> charactersOnStage = new List<Character>();

        public virtual bool DimPortraits { get { return dimPortraits; } }
        public virtual Color DimColor { get { return dimColor; } }
        public virtual float FadeDuration { get { return fadeDuration; } }
        public virtual float MoveDuration { get { return moveDuration; } }
        public virtual LeanTweenType FadeEaseType { get { return fadeEaseType; } }
        public virtual LeanTweenType MoveEaseType { get { return moveEaseType; } }
        public virtual Vector2 ShiftOffset { get { return shiftOffset; } }
        public virtual RectTransform DefaultPosition { get { return defaultPosition != null || positions.Count == 0 ? defaultPosition : positions[0]; } }
        public virtual List<Character> CharactersOnStage { get { return charactersOnStage; } }
        public virtual PortraitController PortraitController { get { return GetComponentInChildren<PortraitController>(); } }

        public virtual RectTransform GetPosition(string positionString)
        {
            if (string.IsNullOrEmpty(positionString)) return null;
            foreach (RectTransform p in positions) if (p != null && string.Equals(p.name, positionString, StringComparison.OrdinalIgnoreCase)) return p;
            return null;
        }
    }

    public class PortraitController : MonoBehaviour
    {
        protected Stage stage;

        protected virtual void Awake() { stage = GetComponentInParent<Stage>(); }

        static float dur(float d) { return d <= 0f ? float.Epsilon : d; }

        public static void SetRectTransform(RectTransform target, RectTransform from)
        {
            target.anchorMin = from.anchorMin;
            target.anchorMax = from.anchorMax;
            target.pivot = from.pivot;
            target.sizeDelta = from.sizeDelta;
            target.position = from.position;
            target.rotation = from.rotation;
            target.localScale = from.localScale;
        }

        protected virtual void CreatePortraitObject(Character character, float fadeDuration)
        {
            GameObject go = new GameObject(character.name, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
            go.transform.SetParent(stage.transform, false);
            Image image = go.GetComponent<Image>();
            image.sprite = character.ProfileSprite;
            image.preserveAspect = true;
            image.color = new Color(1f, 1f, 1f, 0f);
            character.State.portraitImage = image;
        }

        // fills what the options leave open from the stage's defaults and the character's state; makes the portrait object
        // (and places a character seen the first time)
        protected virtual PortraitOptions CleanPortraitOptions(PortraitOptions options)
        {
            PortraitState st = options.character.State;
            if (options.useDefaultSettings)
            {
                options.fadeDuration = stage.FadeDuration;
                options.moveDuration = stage.MoveDuration;
                options.shiftOffset = stage.ShiftOffset;
            }
            if (options.portrait == null) options.portrait = st.portrait != null ? st.portrait : options.character.ProfileSprite;
            if (options.toPosition == null) options.toPosition = st.position != null ? st.position : stage.DefaultPosition;
            if (options.fromPosition == null) options.fromPosition = options.move && st.position != null ? st.position : options.toPosition;
            if (options.facing == FacingDirection.None) options.facing = st.facing != FacingDirection.None ? st.facing : options.character.PortraitsFace;
            if (st.position == null) st.position = options.fromPosition;   // a character not yet placed starts where it comes from
            if (st.portraitImage == null) CreatePortraitObject(options.character, options.fadeDuration);
            return options;
        }

        protected virtual void SetupPortrait(PortraitOptions options)
        {
            RectTransform rt = options.character.State.portraitImage.rectTransform;
            if (options.fromPosition != null) SetRectTransform(rt, options.fromPosition);
            rt.localScale = new Vector3(options.facing != options.character.PortraitsFace ? -1f : 1f, 1f, 1f);
        }

        protected virtual void FinishCommand(PortraitOptions options)
        {
            if (options.onComplete == null) return;
            if (!options.waitUntilFinished) options.onComplete();
            else StartCoroutine(WaitUntilFinished(Math.Max(options.fadeDuration, options.moveDuration), options.onComplete));
        }

        protected virtual IEnumerator WaitUntilFinished(float duration, Action onComplete = null)
        {
            yield return new WaitForSeconds(duration);
            onComplete?.Invoke();
        }

        protected virtual void DoMoveTween(Character character, RectTransform fromPosition, RectTransform toPosition, float moveDuration, bool waitUntilFinished)
        {
            if (toPosition == null) return;
            RectTransform rt = character.State.portraitImage.rectTransform;
            Vector3 to = toPosition.position;
            LeanTween.add(rt, dur(moveDuration), () =>
            {
                Vector3 from = rt.position;
                return t => rt.position = Vector3.Lerp(from, to, t);
            }).setEase(stage.MoveEaseType);
        }

        protected virtual void DoMoveTween(PortraitOptions options)
        {
            DoMoveTween(options.character, options.fromPosition, options.toPosition, options.moveDuration, options.waitUntilFinished);
        }

        public virtual void RunPortraitCommand(PortraitOptions options, Action onComplete)
        {
            options.onComplete = onComplete;
            switch (options.display)
            {
                case DisplayType.Hide: Hide(options); break;
                case DisplayType.MoveToFront: MoveToFront(options); break;
                case DisplayType.Replace:
                    if (options.replacedCharacter != null) Hide(new PortraitOptions(true) { character = options.replacedCharacter, toPosition = options.toPosition });
                    Show(options);
                    break;
                default: Show(options); break;
            }
        }

        public virtual void MoveToFront(Character character) { character.State.portraitImage.transform.SetAsLastSibling(); }

        public virtual void MoveToFront(PortraitOptions options)
        {
            MoveToFront(options.character);
            FinishCommand(options);
        }

        public virtual void Show(Character character, string position)
        {
            RectTransform p = stage.GetPosition(position);
            Show(new PortraitOptions(true) { character = character, fromPosition = p, toPosition = p });
        }

        public virtual void Show(Character character, string portrait, string fromPosition, string toPosition)
        {
            Show(new PortraitOptions(true) { character = character, portrait = character.GetPortrait(portrait), fromPosition = stage.GetPosition(fromPosition), toPosition = stage.GetPosition(toPosition), move = true });
        }

        public virtual void Show(Table optionsTable) { Show(PortraitUtil.ConvertTableToPortraitOptions(optionsTable, stage)); }

        public virtual void Show(PortraitOptions options)
        {
            options = CleanPortraitOptions(options);
            if (options.shiftIntoPlace)
            {
                options.fromPosition = Instantiate(options.toPosition);
                float dx = options.offset == PositionOffset.OffsetLeft ? -options.shiftOffset.x : options.offset == PositionOffset.OffsetRight ? options.shiftOffset.x : 0f;
                options.fromPosition.anchoredPosition = options.toPosition.anchoredPosition + new Vector2(dx, 0f);
            }
            SetupPortrait(options);
            PortraitState st = options.character.State;
            st.portraitImage.sprite = options.portrait;
            LeanTween.alpha(st.portraitImage.rectTransform, 1f, dur(options.fadeDuration)).setEase(stage.FadeEaseType);
            DoMoveTween(options);
            if (!stage.CharactersOnStage.Contains(options.character)) stage.CharactersOnStage.Add(options.character);
            st.onScreen = true;
            st.display = DisplayType.Show;
            st.portrait = options.portrait;
            st.facing = options.facing;
            st.position = options.toPosition;
            FinishCommand(options);
        }

        public virtual void ShowPortrait(Character character, string portrait)
        {
            RectTransform p = character.State.position != null ? character.State.position : stage.DefaultPosition;
            Show(new PortraitOptions(true) { character = character, portrait = character.GetPortrait(portrait), fromPosition = p, toPosition = p });
        }

        public virtual void Hide(Character character) { Hide(new PortraitOptions(true) { character = character }); }

        public virtual void Hide(Character character, string toPosition)
        {
            Hide(new PortraitOptions(true) { character = character, toPosition = stage.GetPosition(toPosition), move = true });
        }

        public virtual void Hide(Table optionsTable) { Hide(PortraitUtil.ConvertTableToPortraitOptions(optionsTable, stage)); }

        public virtual void Hide(PortraitOptions options)
        {
            CleanPortraitOptions(options);
            PortraitState st = options.character.State;
            if (st.display == DisplayType.Hide) return;
            SetupPortrait(options);
            LeanTween.alpha(st.portraitImage.rectTransform, 0f, dur(options.fadeDuration)).setEase(stage.FadeEaseType);
            DoMoveTween(options);
            stage.CharactersOnStage.Remove(options.character);
            st.onScreen = false;
            st.display = DisplayType.Hide;
            st.portrait = options.portrait;
            st.facing = options.facing;
            st.position = options.toPosition;
            FinishCommand(options);
        }

        public virtual void SetDimmed(Character character, bool dimmedState)
        {
            if (character.State.dimmed == dimmedState) return;
            character.State.dimmed = dimmedState;
            Color c = dimmedState ? stage.DimColor : Color.white;
            LeanTween.color(character.State.portraitImage.rectTransform, c, dur(stage.FadeDuration)).setEase(stage.FadeEaseType);
        }
    }

    public static class PortraitUtil
    {
        // keys: character, replacedCharacter (Character userdata), portrait, fromPosition, toPosition (names), display,
        // offset, facing (enum names or numbers), fadeDuration, moveDuration, move, shiftIntoPlace, waitUntilFinished,
        // useDefaultSettings (default: true unless a duration is given)
        public static PortraitOptions ConvertTableToPortraitOptions(Table table, Stage stage)
        {
            PortraitOptions o = new PortraitOptions(true);
            DynValue v;
            o.character = obj<Character>(table.Get("character"));
            o.replacedCharacter = obj<Character>(table.Get("replacedCharacter"));
            if (!(v = table.Get("portrait")).IsNil() && o.character != null) o.portrait = o.character.GetPortrait(v.CastToString());
            if (!(v = table.Get("fromPosition")).IsNil()) o.fromPosition = stage.GetPosition(v.CastToString());
            if (!(v = table.Get("toPosition")).IsNil()) o.toPosition = stage.GetPosition(v.CastToString());
            o.display = enm(table.Get("display"), o.display);
            o.offset = enm(table.Get("offset"), o.offset);
            o.facing = enm(table.Get("facing"), o.facing);
            bool durations = false;
            if (!(v = table.Get("fadeDuration")).IsNil()) { o.fadeDuration = (float)v.Number; durations = true; }
            if (!(v = table.Get("moveDuration")).IsNil()) { o.moveDuration = (float)v.Number; durations = true; }
            o.useDefaultSettings = (v = table.Get("useDefaultSettings")).IsNil() ? !durations : v.CastToBool();
            o.move = table.Get("move").CastToBool();
            o.shiftIntoPlace = table.Get("shiftIntoPlace").CastToBool();
            o.waitUntilFinished = table.Get("waitUntilFinished").CastToBool();
            return o;
        }

        static T obj<T>(DynValue v) where T : class { return v.Type == DataType.UserData ? v.UserData.Object as T : null; }

        static T enm<T>(DynValue v, T def) where T : struct
        {
            if (v.Type == DataType.Number) return (T)Enum.ToObject(typeof(T), (int)v.Number);
            return v.Type == DataType.String && Enum.TryParse(v.String, true, out T r) ? r : def;
        }
    }
}
