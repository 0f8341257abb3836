/*
 * Runs the mini-game's start panel. doAwake records where the start group and the Q girl image
 * rest in the layout, and parks the Q image above the canvas. tweeningShowStartMeau resets the
 * scene, picks the start or next artwork, fades the background in, drops the start group into
 * place and then makes it bob. tweeningHideStartMeau squashes the group and flies it back up,
 * stops the girl animations, fades the background out, drops the Q image in and finally calls
 * cardManager.gameStart. doAwake must run first, because both sequences read the positions and the
 * sprite state it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LanreLio
{
    public class StartControl : MonoBehaviour
    {
        public MagicGirlManager magicGirlManager;
        public CardManager cardManager;
        public GamebackgroundAnimation gamebackgroundAnimation;
        public RectTransform rectTransformCanvas;
        public RectTransform rectTransformStartGroup;
        public RectTransform rectTransformImageGirl_Q;
        public ParticleSystem particleSystemGirl_Q;
        public ParticleSystem particleSystemStart;
        public Animator animatorGirl;
        public Animator[] animatorSmallBats;
        public Image imageStartBall;
        public Image imageGirl_Q;
        public Button buttonStart;
        public Sprite spriteStandby;
        public Sprite[] spriteStartOrNext;
        public Sprite[] spriteStartOrNext_SpriteState;
        public Image imageGirl;
        public CanvasGroup canvasGroupBg;

        private Vector2 vector2LocalGirl;
        private Vector2 vector2LocalGirl_Q;
        private float fTopPositionY;
        private float fTopPositionY_Q;
        private Tween tweenStartGirlLoop;

        /// <summary>
        /// Working copy of the button's SpriteState. SpriteState is a struct, so editing this copy
        /// changes nothing on the button until it is assigned back to buttonStart.spriteState.
        /// </summary>
        private SpriteState spriteState = new SpriteState();
        /// <summary>
        /// 初始化
        /// </summary>
        public void doAwake()
        {
            // The girl and the background stay invisible until showRest and the show fade reveal
            // them.
            imageGirl.color = Color.clear;
            canvasGroupBg.alpha = 0;
            // Copies the button's current sprite state so that the show sequence replaces only
            // pressedSprite and keeps the other sprites.
            spriteState = buttonStart.spriteState;

            // These resting positions come from the scene layout. Both sequences tween back to
            // them, so they must be captured before anything moves the rects.
            vector2LocalGirl = this.rectTransformStartGroup.localPosition;
            vector2LocalGirl_Q = this.rectTransformImageGirl_Q.localPosition;

            // Off-screen parking heights. showRest puts the start group here before it drops in,
            // and the hide sequence flies the group back up to it.
            fTopPositionY = getTopPosition_Y(rectTransformStartGroup.rect.height);
            fTopPositionY_Q = getTopPosition_Y(rectTransformImageGirl_Q.rect.height);
            rectTransformImageGirl_Q.localPosition = new Vector2(vector2LocalGirl_Q.x, fTopPositionY_Q);
        }
        /// <summary>
        /// 取得上面 Position y
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        private float getTopPosition_Y(float height)
        {
            // Gives a y that is the canvas height plus the element's own height. For example, a
            // canvas 1920 high and an element 400 high give 2320.
            return rectTransformCanvas.rect.height + height;
        }
        /// <summary>
        /// 小遊戲介面完全出來時需顯示內容
        /// </summary>
        private void showRest()
        {
            // Resets every piece to its pre-show state so the show tweens always start from the
            // same place, whatever the hide sequence left behind.
            gamebackgroundAnimation.StopFires();
            animatorGirl.enabled = true;
            animatorSmallBats[0].enabled = true;
            animatorSmallBats[1].enabled = true;
            // Undoes the 3000 x offset that the hide sequence applies when its background fade
            // completes.
            transform.localPosition = Vector2.zero;
            rectTransformImageGirl_Q.localPosition = new Vector2(vector2LocalGirl_Q.x, fTopPositionY_Q);
            imageGirl_Q.sprite = spriteStandby;
            // Puts the start group at its top height so the show tween can drop it down to
            // vector2LocalGirl.
            rectTransformStartGroup.localPosition = new Vector2(vector2LocalGirl.x, fTopPositionY);
            // Turns off the magic-girl loop that the hide sequence turns on after the Q image
            // bounce.
            magicGirlManager.tweeningLoopMagicGirl(false);
            imageGirl.color = Color.white;
        }
        /// <summary>
        /// 女孩循環事件
        /// </summary>
        /// <param name="isStart"></param>
        private void Showloop(bool isStart)
        {
            if (isStart)
            {
                // Moves the group's y to 20 units below rest over 1 second, yoyoing forever, so it
                // bobs between rest and rest minus 20. The LanreLio scene id means DOTween.Kill
                // with that id also ends this loop.
                tweenStartGirlLoop = rectTransformStartGroup.DOLocalMoveY(vector2LocalGirl.y - 20, 1, false)
                                                .SetEase(Ease.InSine)
                                                .SetLoops(-1, LoopType.Yoyo)
                                                .SetId(SceneManagerAVG.SceneName.LanreLio.ToString());
            }
            else
            {
                // The null check makes repeated stop calls harmless, and clearing the field lets a
                // later start store a fresh tween.
                if (tweenStartGirlLoop != null)
                {
                    tweenStartGirlLoop.Kill();
                    tweenStartGirlLoop = null;
                }
            }
        }
        /// <summary>
        /// 開始介面收合
        /// </summary>
        public void tweeningHideStartMeau()
        {
            // Shows the global mask while the hide sequence runs. The show sequence hides it again
            // when its drop-in completes.
            DoozyUI.UIManager.ShowUiElement("globalMask", "dialog");
            // First step: squash the group to 1.1 by 0.8 in 0.2 seconds. On completion, the scale
            // returns to 1 in parallel with the 0.3 second rise to fTopPositionY.
            rectTransformStartGroup.DOScale(new Vector2(1.1f, 0.8f), 0.2f)
                                            .SetEase(Ease.InSine)
                                            .OnComplete(() =>
                                            {
                                                rectTransformStartGroup.DOScale(Vector2.one, 0.2f)
                                                                                .SetEase(Ease.InSine);
                                                // openBomb is called as the group starts rising, not
                                                // after it has left the screen.
                                                cardManager.openBomb();
                                                rectTransformStartGroup.DOLocalMoveY(fTopPositionY, 0.3f, false)
                                                                                .SetEase(Ease.InOutBack)
                                                                                .OnComplete(() =>
                                                                                {
                                                                                    // The teardown runs only after the group is fully
                                                                                    // off-screen, so the girl and bats stop animating
                                                                                    // out of view.
                                                                                    particleSystemStart.Stop();
                                                                                    imageGirl.color = Color.clear;
                                                                                    animatorGirl.enabled = false;
                                                                                    animatorSmallBats[0].enabled = false;
                                                                                    animatorSmallBats[1].enabled = false;
                                                                                    // Kills the bobbing loop started by the show
                                                                                    // sequence.
                                                                                    Showloop(false);

                                                                                    canvasGroupBg.DOFade(0, 0.2f)
                                                                                                    .SetEase(Ease.InQuad)
                                                                                                    .OnStart(() =>
                                                                                                    {
                                                                                                        // After a 0.5 second delay, the Q image squashes its
                                                                                                        // y scale to 0.76 and back once (2 yoyo loops, 0.4
                                                                                                        // seconds in all). Only then is the magic-girl loop
                                                                                                        // switched on.
                                                                                                        rectTransformImageGirl_Q.DOScaleY(0.76f, 0.2f)
                                                                                                                                                            .SetLoops(2, LoopType.Yoyo)
                                                                                                                                                            .SetDelay(0.5f)
                                                                                                                                                            .OnComplete(() =>
                                                                                                                                                            {
                                                                                                                                                                magicGirlManager.tweeningLoopMagicGirl(true);
                                                                                                                                                            });

                                                                                                        // Runs alongside the squash: the Q image drops from
                                                                                                        // its parked height to its resting position in 0.3
                                                                                                        // seconds after the same 0.5 second delay. Gameplay
                                                                                                        // starts only when it lands.
                                                                                                        rectTransformImageGirl_Q.DOLocalMove(vector2LocalGirl_Q, 0.3f, false)
                                                                                                                                                            .SetDelay(0.5f)
                                                                                                                                                            .SetEase(Ease.InOutBack)
                                                                                                                                                            .OnComplete(() =>
                                                                                                                                                            {
                                                                                                                                                                particleSystemGirl_Q.Play();
                                                                                                                                                                gamebackgroundAnimation.playFires();

                                                                                                                                                                AudioManager.playSE(7);
                                                                                                                                                                cardManager.gameStart();
                                                                                                                                                            });
                                                                                                    })
                                                                                                        .OnComplete(() =>
                                                                                                        {
                                                                                                            // Once the 0.2 second background fade ends, the
                                                                                                            // whole panel is shifted 3000 units to the right.
                                                                                                            // showRest moves it back to zero.
                                                                                                            transform.localPosition = new Vector2(3000, 0);
                                                                                                        });
                                                                                });
                                            });
        }
        
        /// <summary>
        /// 開始介面展開
        /// </summary>
        public void tweeningShowStartMeau(bool isNext)
        {
            // Runs first so the start group and the Q image are back at their parking heights
            // before any tween reads them.
            showRest();
            // isNext picks index 1 of both sprite arrays and false picks index 0, so each array
            // needs at least two entries.
            if (isNext)
            {
                imageStartBall.sprite = spriteStartOrNext[1];
                spriteState.pressedSprite = spriteStartOrNext_SpriteState[1];
            }
            else
            {
                imageStartBall.sprite = spriteStartOrNext[0];
                spriteState.pressedSprite = spriteStartOrNext_SpriteState[0];
            }
            // Assigning the struct back is what applies the new pressed sprite to the button.
            buttonStart.spriteState = spriteState;
            particleSystemStart.Play();
            canvasGroupBg.DOFade(1, 0.3f)
                            .SetEase(Ease.InQuad)
                            .OnComplete(() =>
                            {
                                canvasGroupBg.DOFade(1, 0.3f);
                                // After the background has finished fading in, the group waits 0.2
                                // seconds and then drops from the top to rest in 0.3 seconds.
                                // InOutBack makes it overshoot slightly before settling.
                                rectTransformStartGroup.DOLocalMove(vector2LocalGirl, 0.3f, false)
                                                                .SetDelay(0.2f)
                                                                .SetEase(Ease.InOutBack)
                                                                .OnComplete(() =>
                                                                {
                                                                    AudioManager.playSE(7);
                                                                    DoozyUI.UIManager.HideUiElement("globalMask", "dialog");
                                                                    // Bobbing starts only after landing, so the yoyo
                                                                    // runs from the resting y.
                                                                    Showloop(true);
                                                                });
                            });
        }
    }
}
