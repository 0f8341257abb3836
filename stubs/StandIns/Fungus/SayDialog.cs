// Stand-in for Fungus's SayDialog and DialogInput. Say writes the text into StoryText (a UI Text), and calls back at once,
// or, when it waits for input, on the next line input: a click / Return / Space seen by DialogInput, SetNextLineFlag,
// or DialogInput.instance.onInputCancel(key) (the game's held hot key: fast forward). FadeWhenDone hides the dialog's
// CanvasGroup when the line is done. SetCharacter records the speaker and dims the others on the stages that dim portraits.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    public class SayDialog : MonoBehaviour
    {
        public static SayDialog ActiveSayDialog;
        public Text storyText;
        Action pending;
        bool waiting;
        int sayFrame = -1;

        public static SayDialog GetSayDialog()
        {
            if (ActiveSayDialog == null) ActiveSayDialog = FindObjectOfType<SayDialog>();
            if (ActiveSayDialog == null)
            {
                GameObject go = new GameObject("SayDialog");
                ActiveSayDialog = go.AddComponent<SayDialog>();
                go.AddComponent<DialogInput>();
            }
            return ActiveSayDialog;
        }

        public virtual Text StoryText
        {
            get
            {
                if (storyText == null)
                {
                    GameObject go = new GameObject("StoryText", typeof(RectTransform), typeof(Text));
                    go.transform.SetParent(transform, false);
                    storyText = go.GetComponent<Text>();
                    storyText.text = "";
                }
                return storyText;
            }
        }

        public virtual bool FadeWhenDone { get; set; }
        public virtual Character SpeakingCharacter { get; protected set; }

        public virtual void SetCharacter(Character character)
        {
            SpeakingCharacter = character;
            if (character == null) return;
            foreach (Stage stage in FindObjectsOfType<Stage>())
            {
                PortraitController pc = stage.PortraitController;
                if (!stage.DimPortraits || pc == null) continue;
                foreach (Character c in stage.CharactersOnStage.ToArray()) pc.SetDimmed(c, c != character);
            }
        }

        public virtual void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, bool stopVoiceover, bool waitForVO, AudioClip voiceOverClip, Action onComplete)
        {
            ActiveSayDialog = this;
            CanvasGroup cg = GetComponent<CanvasGroup>();
            if (cg != null) cg.alpha = 1f;
            FadeWhenDone = fadeWhenDone;
            StoryText.text = clearPrevious ? text : StoryText.text + text;
            pending = onComplete;
            sayFrame = Time.frameCount;
            waiting = waitForInput;
            if (!waitForInput) done();
        }

        // the next-line input: ignored in the frame the line started (that click started it)
        internal void NextLine()
        {
            if (!waiting || Time.frameCount == sayFrame) return;
            done();
        }

        void done()
        {
            waiting = false;
            CanvasGroup cg = GetComponent<CanvasGroup>();
            if (FadeWhenDone && cg != null) cg.alpha = 0f;
            Action cb = pending;
            pending = null;
            cb?.Invoke();
        }
    }

    public class DialogInput : MonoBehaviour
    {
        public static DialogInput instance;
        public bool cancelEnabled = true;

        void Awake() { instance = this; }

        void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) SetNextLineFlag();
        }

        public virtual void SetNextLineFlag()
        {
            SayDialog d = GetComponent<SayDialog>();
            if (d == null) d = SayDialog.ActiveSayDialog;
            if (d != null) d.NextLine();
        }

        // the game registers this on InputManager.eventHotKey (a hot key held): fast forward, a line each frame
        public void onInputCancel(int i_iKey)
        {
            if (cancelEnabled) SetNextLineFlag();
        }
    }
}
