/*
 * Drives one memory card: it flips, matches, shakes back closed, gathers bombs, swaps places and
 * flies off, all through chained DOTween tweens. A click only reports thisCardIndex outward, and
 * the owner decides what happens next. The card tells its owner when an animation ends through
 * three senders: flip finished, failed pair closed, and bomb gather finished. Each of those is
 * raised only from a tween's final OnComplete, so the owner's state moves on only after the
 * visuals settle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DoozyUI;

namespace LanreLio
{
    public class Card : MonoBehaviour, IPointerClickHandler
    {
        //牌的圖片
        public Image thisImage;
        /// <summary>
        /// Image whose sprite is switched between spritesCardBg[1] and spritesCardBg[0] while the
        /// card turns.
        /// </summary>
        public Image thisImageBg;
        //牌的ID
        public int thisCardID;
        //牌的位置
        public int thisCardIndex;
        //牌的正背面
        public Sprite[] spritesCardBg;
        //牌的組件
        public CanvasGroup thisCanvasGroup;
        public GameObject gameObjectBackground;
        public GameObject gameObjectFace;
        //成功配對時的特效
        public ParticleSystem particleSystemMerge;
        /// <summary>
        /// Carries thisCardIndex, the card's slot in the owner's shuffled array, so the owner can
        /// find the card again without keeping a reference.
        /// </summary>
        public EventSenderT<int> eventSenderClick = new EventSenderT<int>();
        //成功配對
        public EventSender eventSenderCardPaired = new EventSender();
        //查牌時點擊了觸發
        public EventSender eventSenderResetCardClick = new EventSender();
        //幻象消失時觸發
        public EventSender eventSenderCloseBombEnd = new EventSender();
        public void OnPointerClick(PointerEventData eventData)
        {
            // The card changes nothing itself here. Whether the click counts is up to the
            // listener.
            eventSenderClick.DoSomething(thisCardIndex);
        }
        /// <summary>
        /// 翻牌
        /// </summary>
        /// <param name="isPaired">是否配對成功</param>
        public void openCardPaired(bool isPaired,bool isAnimated)
        {
            // The instant path sets the final face-up state directly and raises no event, so no
            // pairing check follows.
            if (!isAnimated)
            {
                gameObjectBackground.SetActive(false);
                gameObjectFace.SetActive(true);
                transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                thisImageBg.sprite = spritesCardBg[1];
                // First half-turn to 90 degrees, where the card is edge-on, so swapping back and
                // face is not seen. The second half-turn then finishes at 180.
                transform.DORotate(new Vector3(0, 90, 0), 0.15f).OnComplete(delegate {
                    thisImageBg.sprite = spritesCardBg[0];
                    gameObjectBackground.SetActive(false);
                    gameObjectFace.SetActive(true);
                    transform.DORotate(new Vector3(0, 180, 0), 0.15f).OnComplete(() =>
                    {
                        //如果牌一樣則執行
                        if (isPaired)
                        {
                            // Raised only after both half-turns, so a listener counting two of
                            // these knows both cards are fully face up.
                            eventSenderCardPaired.DoSomething();
                        }
                    });
                });
            }
        }
        //檢查後
        public void GoodMatch()
        {
            particleSystemMerge.Play();
            Vector2 vector2Self = transform.localPosition;
            // Jumps back to its own position, so it hops in place while it fades.
            transform.DOLocalJump(vector2Self, 50f, 1, 0.4f).SetDelay(0.2f);
            thisCanvasGroup.DOFade(0, 0.5f).SetDelay(0.2f);
            // Stops raycasts so a matched, faded card can't be clicked again.
            thisCanvasGroup.blocksRaycasts = false;
        }
        //還原沒有成功的牌
        public void closeCard()
        {
            gameObjectBackground.SetActive(true);
            gameObjectFace.SetActive(false);
            // Instant reset with no tween and no event, used when a layout is rebuilt.
            transform.rotation = new Quaternion(0,0,0,0);
            thisCanvasGroup.alpha = 1;
            thisCanvasGroup.blocksRaycasts = true;
        }
        //還原沒有成功的牌
        public void closeCard(bool isPaired, int onlyOne)
        {
            // Shake, then a 90-degree half-turn to swap to the back, then a turn to 0. Only the
            // card called with onlyOne == 1 raises the reset event, so one failed pair sends one
            // event.
            transform.DOShakePosition(0.5f, 20, 10, 0).OnComplete(delegate
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.1f).SetDelay(0.2f).OnComplete(delegate
                {
                    gameObjectBackground.SetActive(true);
                    gameObjectFace.SetActive(false);
                    transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
                    {
                        if (isPaired && onlyOne == 1)
                        {
                            eventSenderResetCardClick.DoSomething();
                        }
                    });
                });
            });
        }
        /// <summary>
        /// 炸彈分開
        /// </summary>
        public void bombCloseCard(bool isOnly)
        {
            int l_BatAudioCount = 0;//鬥音合成一個
            // Four yoyo steps of 0.3 s each make two grow-and-shrink pulses over about 1.2 s. Only
            // the card with isOnly plays sounds, so several bombs give one sound.
            transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack).SetLoops(4, LoopType.Yoyo).OnStart(()=> {
                if (isOnly)
                {
                    AudioManager.playSE(25,0.5f);
                }
            }).OnStepComplete(()=> {
                // The count reaches 2 at the end of the first full pulse, so the second sound
                // lines up with the second pulse.
                l_BatAudioCount++;
                if (l_BatAudioCount == 2)
                {
                    if (isOnly)
                    {
                        AudioManager.playSE(25, 0.5f);
                    }
                }
            }).OnComplete(delegate {
                transform.DORotate(new Vector3(0, 90, 0), 0.1f).SetDelay(0.2f).OnComplete(delegate {
                    gameObjectBackground.SetActive(true);
                    gameObjectFace.SetActive(false);
                    transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() => {
                        if (isOnly)
                        {
                            // Only the isOnly card reports the end, so the listener gets one event
                            // for the whole group of bombs.
                            eventSenderCloseBombEnd.DoSomething();
                        }
                    });
                });
            });
        }
        /// <summary>
        /// 交換
        /// </summary>
        public void changeCard(Vector2 vector2,Sprite sprite,bool isEventSender)
        {
            Vector2 vector2Self = transform.localPosition;
            // The card grows, moves to the other card's spot, shrinks, then snaps back to its own
            // spot and takes the sprite passed in. The objects stay in place while their faces are
            // exchanged.
            transform.DOScale(1.5f, 0.5f).SetDelay(0.2f).SetEase(Ease.InOutBack).OnComplete(delegate {
                if (isEventSender)
                {
                    // A zero-length move with a 0.1 s delay works as a timer for the swap sound.
                    // Only the card with isEventSender plays it and later shows the ready dialog.
                    transform.DOLocalMove(transform.localPosition, 0f).SetDelay(0.1f).OnComplete(() => { AudioManager.playSE(14); });
                }
                transform.DOLocalMove(vector2, 0.7f).SetEase(Ease.InOutElastic).OnComplete(delegate {
                    transform.DOScale(1, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
                    {
                        transform.localPosition = vector2Self;
                        thisImage.sprite = sprite;
                        if (isEventSender)
                        {
                            UIManager.ShowUiElement("ready", "dialog");
                        }
                    });
                });
            });
        }
        /// <summary>
        /// 獨有牌轉動
        /// </summary>
        public void doTweenRotateCard(bool isOnly)
        {
            particleSystemMerge.Play();
            transform.DOLocalMoveY(transform.localPosition.y + 40, 1f).SetEase(Ease.InSine);
            transform.DOScale(2, 1).SetEase(Ease.InSine);
            if (isOnly)
            {
                AudioManager.playSE(13);
            }
            // Two spins relative to the current rotation: a quick 360 degrees, then a slower
            // easing 360 degrees, before it shrinks back and fades.
            transform.DORotate(new Vector3(0, 360, 0), 0.2f).SetRelative(true).OnComplete(delegate
            {
                if (isOnly)
                {
                    AudioManager.playSE(13);
                }
                transform.DORotate(new Vector3(0, 360, 0), 0.8f).SetRelative(true).SetEase(Ease.OutCubic).OnComplete(delegate {
                    // Undoes the 40-unit lift and the scale of 2 applied at the start.
                    transform.DOLocalMoveY(transform.localPosition.y - 40, 0.2f).SetEase(Ease.InOutBack);
                    transform.DOScale(1, 0.3f).SetEase(Ease.InOutBack).OnComplete(delegate
                    {
                        if (isOnly)
                        {
                            AudioManager.playSE(16);
                        }
                        thisCanvasGroup.DOFade(0, 0.2f).OnStart(() =>
                        {
                            if (isOnly)
                            {
                                AudioManager.playSE(11);
                            }
                        });
                        UIManager.ShowUiElement("complete", "dialog");
                    });
                });
            });
        }
        /// <summary>
        /// 炸彈爆炸飛出
        /// </summary>
        public void doTweenBatOut()
        {
            // The target is pushed 50 to 100 units further from the grid centre on each axis,
            // chosen by the sign of the position. For example, (-120, 80) might become (-190,
            // 145), so bombs scatter outward.
            float JumpX = transform.localPosition.x;
            float JumpY = transform.localPosition.y;
            float rotate = Random.Range(30f, 180f);
            if (JumpX < 0)
            {
                JumpX -= Random.Range(50f, 100f);
            }
            else
            {
                JumpX += Random.Range(50f, 100f);
            }
            if (JumpY < 0)
            {
                JumpY -= Random.Range(50f, 100f);
            }
            else
            {
                JumpY += Random.Range(50f, 100f);
            }
            // The 1.2 s delay holds the burst until the scale shake starts. OnStart then flips the
            // card face up with no pair event, tilts it by a random 30 to 180 degrees and jumps it
            // outward.
            transform.DOShakeScale(0.5f, 1, 10, 90, true).SetEase(Ease.InOutBack).SetDelay(1.2f).OnStart(() =>
            {
                openCardPaired(false, true);
                transform.DORotate(new Vector3(0, 0, rotate), 0.4f);
                transform.DOLocalJump(new Vector2(JumpX, JumpY), 10, 1, 0.3f);
            });
        }
    }
}
