/*
 * Replaces Fungus portrait behaviour so that all portraits sit under one shared parent and change
 * through LeanTween fades. CreatePortraitObject builds or reuses the portrait image. The Show,
 * ShowPortrait and Hide overloads fill in PortraitOptions and pass them to Show(PortraitOptions)
 * or Hide(PortraitOptions), which call SetupPortrait, fade the child images, start DoMoveTween and
 * FinishCommand, and record the result in character.State. SetDimmed tints every child image
 * toward the stage dim colour, except that characters listed as values in SayDialogFadingMask stay
 * lit while a key character speaks. Awake must run first, because every other method reads stage
 * and sayDialog.
 */
using Fungus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MoonSharp.Interpreter;

// 角色立繪顯示模式

public class PortraitControllerOverride : PortraitController
{
    /// <summary>
    /// Parent that every portrait object is moved under when it is created, so all portraits share
    /// one branch of the canvas.
    /// </summary>
    public Transform transformChartactersPrent;
    public SayDialog sayDialog;
    /// <summary>
    /// Every character passed to CreatePortraitObject is appended here, once per call, with no
    /// duplicate check.
    /// </summary>
    List<Character> charactersHideAr = new List<Character>();
    /// <summary> Key說話角色像亮著個說Value角色過淡 </summary>
    Dictionary<string, string> SayDialogFadingMask = new Dictionary<string, string>
    {
        { "陌生男子","西城日正" },
        { "櫃姐","森岡青渚"},
    };
    /// <summary>
    /// Replaces the base Awake entirely: stage comes from a parent Stage and sayDialog from
    /// SayDialog.GetSayDialog, and both must be set before any Show, Hide or SetDimmed call.
    /// </summary>
    protected override void Awake()
    {

        stage = GetComponentInParent<Stage>();
        sayDialog = SayDialog.GetSayDialog();
    }
    /// <summary>
    /// Reuses the character's first child as the portrait if it has one, otherwise builds a new UI
    /// object; either way it is reparented under transformChartactersPrent and faded in from alpha
    /// 0 to 1.
    /// </summary>
    protected override void CreatePortraitObject(Character character, float fadeDuration)
    {
        GameObject portraitObject;
        // 第一次开启时自动复制一个 
        if (character.transform.childCount == 0)
        {
            portraitObject = new GameObject(
                character.name,
                typeof(RectTransform),
                typeof(CanvasRenderer),
                typeof(Image),
                typeof(Animator)
            );
           
        }
        else
        {

            portraitObject = character.transform.GetChild(0).gameObject;
           
        }
        charactersHideAr.Add(character);
        // 让对象成为 ImageStand 的子物件
        portraitObject.transform.SetParent(transformChartactersPrent, true);

        var image = portraitObject.GetComponent<Image>();
        image.preserveAspect = true;
        // childCount is read again after the reparent above, so a reused child that was the
        // character's only child no longer counts and the profile sprite is still assigned.
        if (character.transform.childCount == 0)
        {
            image.sprite = character.ProfileSprite;
        }
        // Starts as fully transparent white; the tween below raises alpha to 1 over the fade
        // duration.
        image.color = new Color(1f, 1f, 1f, 0f);
        // A zero or negative duration becomes float.Epsilon, so the tween still runs and ends at
        // once; Show, Hide and SetDimmed use the same guard.
        float fixDuration = fadeDuration <= 0f ? float.Epsilon : fadeDuration;
        LeanTween.alpha(image.transform as RectTransform, 1f, fixDuration).setEase(stage.FadeEaseType);

        // From here on, State.portraitImage is the object that Show, Hide and SetDimmed work on.
        character.State.portraitImage = image;
    }
    protected override void FinishCommand(PortraitOptions options)
    {
        base.FinishCommand(options);
    }
    protected override PortraitOptions CleanPortraitOptions(PortraitOptions options)
    {
        return base.CleanPortraitOptions(options);
    }
    protected override IEnumerator WaitUntilFinished(float duration, Action onComplete = null)
    {
        return base.WaitUntilFinished(duration, onComplete);
    }
    /// <summary>
    /// Copies the portrait's current sizeDelta into fromPosition before applying fromPosition to
    /// the image, so the image keeps its own size; this writes into the fromPosition transform
    /// itself.
    /// </summary>
    protected override void SetupPortrait(PortraitOptions options)
    {
        // 设定大小
        options.fromPosition.sizeDelta = options.character.State.portraitImage.rectTransform.sizeDelta;
        SetRectTransform(options.character.State.portraitImage.rectTransform, options.fromPosition);

        // Flipping is done with an x scale of -1; the later check on options.facing overwrites
        // whatever this first check set, so options.facing alone decides the final scale.
        if (options.character.State.facing != options.character.PortraitsFace)
        {
            options.character.State.portraitImage.rectTransform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            options.character.State.portraitImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (options.facing != options.character.PortraitsFace)
        {
            options.character.State.portraitImage.rectTransform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            options.character.State.portraitImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    protected override void DoMoveTween(Character character, RectTransform fromPosition, RectTransform toPosition, float moveDuration, bool waitUntilFinished)
    {
        base.DoMoveTween(character, fromPosition, toPosition, moveDuration, waitUntilFinished);
    }
    protected override void DoMoveTween(PortraitOptions options)
    {
        base.DoMoveTween(options);
    }
    public override void RunPortraitCommand(PortraitOptions options, Action onComplete)
    {
        base.RunPortraitCommand(options, onComplete);
    }
    public override void MoveToFront(Character character)
    {
        base.MoveToFront(character);
    }
    public override void MoveToFront(PortraitOptions options)
    {
        base.MoveToFront(options);
    }

    /// <summary>
    ///  顯示角色立繪
    /// </summary>
    /// <param name="character">角色名稱</param>
    /// <param name="position">顯示位置名稱</param>
    public override void Show(Character character, string position)
    {
        // From and to are the same stage position, so the portrait appears where it stands without
        // sliding.
        var options = new PortraitOptions(true);

        options.character = character;
        options.fromPosition = options.toPosition = stage.GetPosition(position);

        Show(options);
    }
    public override void Show(Character character, string portrait, string fromPosition, string toPosition)
    {
        var options = new PortraitOptions(true);

        options.character = character;
        options.portrait = character.GetPortrait(portrait);
        options.fromPosition = stage.GetPosition(fromPosition);
        options.toPosition = stage.GetPosition(toPosition);
        options.move = true;

        Show(options);
    }
    public override void Show(Table optionsTable)
    {
        base.Show(optionsTable);
    }
    /// <summary>
    /// Every Show and ShowPortrait overload ends here.
    /// </summary>
    public override void Show(PortraitOptions options)
    {
        options = CleanPortraitOptions(options);

        // Builds a start point by cloning toPosition and shifting it by shiftOffset; absolute
        // values are used, so the sign of shiftOffset is ignored. Example: toPosition at (100, 0)
        // with shiftOffset (-50, 20) and OffsetLeft gives a start of (50, -20).
        if (options.shiftIntoPlace)
        {
            options.fromPosition = Instantiate(options.toPosition);

            // 用来产生位移
            if (options.offset == PositionOffset.OffsetLeft)
            {
                options.fromPosition.anchoredPosition = new Vector2(options.fromPosition.anchoredPosition.x - Mathf.Abs(options.shiftOffset.x), options.fromPosition.anchoredPosition.y - Mathf.Abs(options.shiftOffset.y));
            }
            else if (options.offset == PositionOffset.OffsetRight)
            {
                options.fromPosition.anchoredPosition = new Vector2(options.fromPosition.anchoredPosition.x + Mathf.Abs(options.shiftOffset.x), options.fromPosition.anchoredPosition.y + Mathf.Abs(options.shiftOffset.y));
            }
            else
            {
                options.fromPosition.anchoredPosition = new Vector2(options.fromPosition.anchoredPosition.x, options.fromPosition.anchoredPosition.y);
            }
        }
        // SetupPortrait runs before any fade, while State still holds the facing from the previous
        // command.
        SetupPortrait(options);
        if (options.shiftIntoPlace)
        {
            Destroy(options.fromPosition.gameObject);
        }
        float fixDuration = options.fadeDuration <= 0f ? float.Epsilon : options.fadeDuration;
        Image image;
        if (options.character.State.portraitImage != null)
        {
            // A copy of the current portrait is parented under the portrait at its centre, faded
            // to alpha 0, and destroyed when that tween completes.
            GameObject tempGO = Instantiate(options.character.State.portraitImage.gameObject);
            tempGO.transform.SetParent(options.character.State.portraitImage.transform, false);
            tempGO.transform.localPosition = Vector3.zero;
            // The scale comes from the previously recorded State.position, which is only updated
            // at the end of this method.
            tempGO.transform.localScale = options.character.State.position.localScale;
            image = tempGO.GetComponent<Image>();
            image.sprite = options.character.State.portraitImage.sprite;
            image.preserveAspect = true;
            image.color = options.character.State.portraitImage.color;

            

            LeanTween.alpha(image.rectTransform, 0f, fixDuration).setEase(stage.FadeEaseType).setOnComplete(() =>
            {
                Destroy(tempGO);
            });
        }

        // Collects the portrait image and every child image, but not the fading copies made above.
        var images = getPortraitImages(options.character.State.portraitImage);
        // 如果立繪不一樣
        if (options.character.State.portraitImage.sprite != options.portrait || options.character.State.portraitImage.color.a < 1)
        {
            

            // Runs only when the sprite differs or the portrait is not fully opaque: the sprite is
            // swapped, every image becomes hit-testable again, is reset to transparent white and
            // fades to alpha 1; otherwise the images keep their current colour.
            options.character.State.portraitImage.sprite = options.portrait;
            options.character.State.dimmed = false;
            for (int i = 0; i < images.Length; i++)
            {
                images[i].raycastTarget = true;
                // ToHideColor also resets RGB to white, so any dim tint on the image is cleared
                // here.
                images[i].ToHideColor();
                LeanTween.alpha(images[i].rectTransform, 1f, fixDuration).setEase(stage.FadeEaseType);
            }
        }
        // 設定後片圖片原始點
        var imagePortrait = options.character.State.portraitImage.GetComponent<Image>();
        // Resizes the portrait to its sprite's pixel size after any sprite swap.
        imagePortrait.SetNativeSize();

        DoMoveTween(options);
        FinishCommand(options);


        // A character is added to CharactersOnStage only once, however many times it is shown.
        if (!stage.CharactersOnStage.Contains(options.character))
        {
            stage.CharactersOnStage.Add(options.character);
        }
        // Records the shown state; Hide checks display, and ShowPortrait and the copy step above
        // read position.
        options.character.State.onScreen = true;
        options.character.State.display = DisplayType.Show;
        options.character.State.portrait = options.portrait;
        options.character.State.facing = options.facing;
        options.character.State.position = options.toPosition;
    }

    /// <summary>
    ///  顯示角色立繪
    /// </summary>
    /// <param name="character"></param>
    /// <param name="portrait"></param>
    public override void ShowPortrait(Character character, string portrait)
    {
        var options = new PortraitOptions(true);

        options.character = character;
        options.portrait = character.GetPortrait(portrait);

        // A character that has never been placed falls back to the stage position named "middle".
        if (character.State.position == null)
        {
            options.toPosition = options.fromPosition = stage.GetPosition("middle");
        }
        else
        {
            options.fromPosition = options.toPosition = character.State.position;
        }

        Show(options);
    }
    /// <summary>
    /// // 隱藏角色
    /// </summary>
    /// <param name="character"></param>
    public override void Hide(Character character)
    {
        var options = new PortraitOptions(true);
        options.character = character;

        Hide(options);
    }
    /// <summary>
    /// // 隱藏角色
    /// </summary>
    /// <param name="character"></param>
    /// <param name="toPosition"></param>
    public override void Hide(Character character, string toPosition)
    {
        var options = new PortraitOptions(true);

        options.character = character;
        options.toPosition = stage.GetPosition(toPosition);
        options.move = true;

        Hide(options);
    }

    /// <summary>
    /// // 隱藏處在同一個位置
    /// </summary>
    /// <param name="optionsTable"></param>
    public override void Hide(Table optionsTable)
    {
        // Option tables from Lua are converted against this stage's positions and then take the
        // same path as the other overloads.
        Hide(PortraitUtil.ConvertTableToPortraitOptions(optionsTable, stage));
    }

    /// <summary>
    /// // 隱藏處在同一個位置
    /// </summary>
    /// <param name="options"></param>
    public override void Hide(PortraitOptions options)
    {
        CleanPortraitOptions(options);

        // Hiding a character that is already hidden returns at once.
        if (options.character.State.display == DisplayType.Hide)
        {
            return;
        }
        SetupPortrait(options);
        var images = options.character.State.portraitImage.GetComponentsInChildren<Image>();
        float fixDuration = options.fadeDuration <= 0f ? float.Epsilon : options.fadeDuration;
        // Every child image fades to alpha 0 and stops receiving raycasts; the objects stay
        // active.
        for (int i = 0; i < images.Length; i++)
        {
            images[i].raycastTarget = false;

            LeanTween.alpha(images[i].rectTransform, 0f, fixDuration).setEase(stage.FadeEaseType);
        }


       

        DoMoveTween(options);

        // Unlike Show, the state here is recorded before FinishCommand.
        stage.CharactersOnStage.Remove(options.character);
        options.character.State.onScreen = false;
        options.character.State.portrait = options.portrait;
        options.character.State.facing = options.facing;
        options.character.State.position = options.toPosition;
        options.character.State.display = DisplayType.Hide;
        FinishCommand(options);
    }
    /// <summary>立繪與其子圖片，不含淡出中的複製立繪（Instantiate 的複製名為 原名(Clone)）</summary>
    static Image[] getPortraitImages(Image i_portraitImage)
    {
        return i_portraitImage.GetComponentsInChildren<Image>().Where(x => x.name != i_portraitImage.name + "(Clone)").ToArray();
    }
    /// <summary>
    /// // 所有立绘都呈现变暗状态
    /// </summary>
    /// <param name="character"></param>
    /// <param name="dimmedState"></param>
    public override void SetDimmed(Character character, bool dimmedState)
    {
        // 如果沒有指定的立繪讓他比較淡有淡化
        if (SayDialogFadingMask.ContainsKey(sayDialog.SpeakingCharacter.name) && SayDialogFadingMask.ContainsValue(character.name))
        {
            // Forces an undimmed result when the speaker's name is any key in SayDialogFadingMask
            // and this character's name is any value; keys and values are not matched as pairs, so
            // a value character stays lit under every key speaker.
            dimmedState = false;
        }
        // 如果值是一样的就可以跳了
        if (character.State.dimmed == dimmedState)
        {
            // Nothing changes if the stored dimmed flag already matches the request.
            return;
        }
        character.State.dimmed = dimmedState;
        
        // The target colour is white when lighting a character and stage.DimColor when dimming
        // one.
        Color targetColor = (dimmedState == false) ? Color.white : stage.DimColor;

        // 取得全部的子圖片，不含淡出中的複製立繪
        Image[] images = getPortraitImages(character.State.portraitImage);
        // Only images whose colour exactly equals the starting colour are tweened. Example: a
        // hidden image at (1,1,1,0) is not Color.white, so dimming leaves it untouched, and an
        // image still partway through a tween is skipped as well.
        if(dimmedState)
            images = images.Where(x => x.color == Color.white).ToArray();
        else
            images = images.Where(x => x.color == stage.DimColor).ToArray();
        float fixDuration = stage.FadeDuration <= 0f ? float.Epsilon : stage.FadeDuration;
        for (int i = 0; i < images.Length; i++)
        {
            LeanTween.color(images[i].rectTransform, targetColor, fixDuration).setEase(stage.FadeEaseType);
        }
    }

}
