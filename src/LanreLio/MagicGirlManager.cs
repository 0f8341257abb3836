/*
 * Drives an on-screen character that reacts to play with a speech bubble, a facial sprite and
 * squash, hop and flip tweens. Game code reports each pairing through linesMessage, which tracks a
 * success streak and a random countdown before linesControl picks a line. Time-up, next-level and
 * game-over calls pick their lines directly. Every line plays through tweeningSpeak, which pauses
 * the idle loop, swaps the face mid-flip and then shows the dialog. Clicks cycle short reactions,
 * and after enough clicks a scripted sequence shows gift data received through onGift and
 * onGiftSNandItem.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DoozyUI;

namespace LanreLio
{
    public class MagicGirlManager : MonoBehaviour
    {
        public RectTransform rectTransformMagicGirl;
        public Image imageMagicGirl;
        public UIElement uIElementContent;
        public RectTransform rectTransformTempAudio;
        public Text girlContent;
        [Header("表情包")]
        public Sprite[] Q_spritesFacial;

        /// <summary>
        /// Set through onGift. While false, the scripted click sequence restarts after its sixth
        /// line instead of going on to the gift lines.
        /// </summary>
        private bool bGift = false;
        /// <summary>
        /// Element 0 is shown as the serial and element 1 as the gift. It is filled by
        /// onGiftSNandItem and read only at scripted clicks 28 and 32.
        /// </summary>
        private string[] strGiftSNandItemAr;
        private string message;
        /// <summary>
        /// Consecutive successful pairings. Any miss resets it to 0, and reaching 5 also resets it
        /// after the second combo line.
        /// </summary>
        private int goodCombo;
        /// <summary>
        /// Reports left until the next ordinary comment. Integer Random.Range excludes its upper
        /// bound, so each draw is 3, 4 or 5.
        /// </summary>
        private int speakRange;
        private FacialsName tempFacialsName;
        private int tempRange;
        private float fPositionX;
        private float fPositionY;
        private Vector2 vector2Scale;
        private Vector3 vector3Loop;
        /// <summary>
        /// When set, the first click jumps the counter from 0 to 19 and shows the last short
        /// reaction, so the second click already reaches the scripted sequence at 20.
        /// </summary>
        public bool bDebugEasterEgg;
        /// <summary>
        /// Raised when the scripted sequence begins at counter 20. LanreLio hooks it to the network
        /// component's getTimeAndSN.
        /// </summary>
        public EventSender eventGetTimeAndSN = new EventSender();

        private string[] lines_Combo = new string[] { "怎麼可能！？\n運氣好也有個限度吧！", "！！！！！\n（驚訝到說不出話來）" };
        private string[] lines_Good = new string[] { "嘿，直覺挺準嘛！", "不錯，我就喜歡\n聰明的人～", "啪嗒啪嗒啪嗒...", "哼，哼！\n不過是運氣好一點，\n別得意太早！", "猴子總有一天能摸到大象的，聽說泰國有這麼一句諺語（並沒有）", "難道你偷用秘技？" };
        private string[] lines_Bad = new string[] { "噗呵呵...\n沒事沒事，別在意。", "對嘛，\n這才是你的實力！", "偷偷告訴你，\n是這張跟那張...\n才怪♡", "看來還是蝙蝠\n和你最登對吧？", "需要幫你\n治治腦袋瓜嗎？" };
        private string[] lines_TimeUp = new string[] { "拖拖拉拉的孩子，\n可沒有獎勵分數的喔～" };
        private string[] lines_NextLevel = new string[] { "真看不出你能過關呢！", "你的小腦袋瓜還行嗎？\n要接著來囉～", "想不想給我可愛的寵物\n咬上一口呀～", "我有個朋友叫基德，\n他可是這遊戲的高手。", "哼，看來還可以\n更刺激一點！", "...你剛剛是不是\n有偷看牌？" };
        private string[] lines_GameOver = new string[] { "哎呀，原來我可愛的\n寵物藏在這呢！\n找到你啦♠" };
        [Header("戳魔女")]
        private string[] lines_Click = new string[] { "討厭，好癢噢！", "你在摸哪裡啦！", "人家快不行啦...", "你可要\n好好負起責任喔..." };
        /// <summary>
        /// Gate for onClickMagicGirl. Every speaking path clears it, and tweeningSpeak sets it
        /// again 0.5 s after the dialog appears, so clicks during an animation are ignored.
        /// </summary>
        private bool isClickMagicGirl = true;
        /// <summary>
        /// Click counter. It starts at -1 so the first click makes it 0, and every path that ends a
        /// sequence puts it back to -1.
        /// </summary>
        private int girlContentCount = -1;

        /// <summary>
        /// Records the resting local position that tweeningSpeak hops from and lands back on. It
        /// also places the dialog's in and out animations 200 units to the right and one rect
        /// height up; a rest of (0, -300) with height 400 gives (200, 100).
        /// </summary>
        public void doAwake()
        {
            vector3Loop = new Vector3(1.04f, 0.9f, 1f);
            vector2Scale = new Vector2(1.2f, 0.8f);
            fPositionY = rectTransformMagicGirl.localPosition.y;
            fPositionX = rectTransformMagicGirl.localPosition.x;
            Vector2 contentPosition = new Vector2(rectTransformMagicGirl.localPosition.x + 200f, rectTransformMagicGirl.localPosition.y + rectTransformMagicGirl.rect.height);
            uIElementContent.inAnimations.move.customPosition = contentPosition;
            uIElementContent.outAnimations.move.customPosition = contentPosition;
        }
        /// <summary>
        /// Runs on every game reset: clears the streak, draws a fresh countdown, stops the idle
        /// loop and hides the dialog.
        /// </summary>
        public void init()
        {
            goodCombo = 0;
            speakRange = Random.Range(3, 6);
            tweeningLoopMagicGirl(false);
            UIManager.HideUiElement("girlContent", "dialog");
            uIElementContent.autoHide = true;
        }
        /// <summary>
        /// Precedence is a streak of 3, then a streak of 5, then a countdown line chosen by the
        /// result. speakRange is redrawn after any line, so a combo line also restarts the
        /// countdown.
        /// </summary>
        private void linesControl(bool isPaired)
        {
            isClickMagicGirl = false;
            // Hides any bubble still showing before the new line is prepared.
            UIManager.HideUiElement("girlContent", "dialog", true);
            uIElementContent.autoHide = true;
            if (goodCombo == 3)
            {
                message = lines_Combo[0];
                tempFacialsName = FacialsName.Surprise;
            }
            else if (goodCombo == 5)
            {
                message = lines_Combo[1];
                goodCombo = 0;
                tempFacialsName = FacialsName.Surprise;
            }
            else if (speakRange <= 0 && isPaired)
            {
                // The index picks both the line and the face by position in lines_Good, so
                // reordering or adding lines means updating this switch to match.
                tempRange = Random.Range(0, lines_Good.Length);
                switch (tempRange)
                {
                    case 0:
                    case 1:
                        tempFacialsName = FacialsName.Smile;
                        break;
                    case 2:
                        tempFacialsName = FacialsName.Taunt;
                        break;
                    case 3:
                    case 4:
                        tempFacialsName = FacialsName.Angry;
                        break;
                    case 5:
                        tempFacialsName = FacialsName.Suspicion;
                        break;
                }
                message = lines_Good[tempRange];
            }
            else if (speakRange <= 0 && !isPaired)
            {
                // Same pairing of index and face for lines_Bad, whose five entries are all covered
                // by cases 0 to 4.
                tempRange = Random.Range(0, lines_Bad.Length);
                switch (tempRange)
                {
                    case 0:
                    case 1:
                        tempFacialsName = FacialsName.Laughing;
                        break;
                    case 2:
                        tempFacialsName = FacialsName.Smile;
                        break;
                    case 3:
                    case 4:
                        tempFacialsName = FacialsName.Taunt;
                        break;
                }
                message = lines_Bad[tempRange];
            }
            speakRange = Random.Range(3, 6);
            girlContent.text = message;
            tweeningSpeak(tempFacialsName);
        }
        /// <summary>
        /// Called once per pairing result. Example: with speakRange 3 and three hits in a row,
        /// speakRange goes 2, 1, 0 and goodCombo goes 1, 2, 3. The third report speaks the first
        /// combo line, since the streak check comes first.
        /// </summary>
        public void linesMessage(bool isPaired)
        {
            speakRange--;
            if (isPaired)
            {
                goodCombo++;
            }
            else
            {
                goodCombo = 0;
            }
            if (speakRange == 0 || goodCombo == 3 || goodCombo == 5)
            {
                linesControl(isPaired);
            }
        }
        /// <summary>
        /// The idle loop uses a Z-scale tween on the 2D transform as a 2.5 s repeating timer. Each
        /// completed step fires a 0.5 s squash toward vector3Loop. Stopping kills the id-tagged
        /// timer and puts the scale back to one.
        /// </summary>
        public void tweeningLoopMagicGirl(bool isStart)
        {
            if (isStart)
            {
                rectTransformMagicGirl.localScale = Vector2.one;
                rectTransformMagicGirl.DOScaleZ(0f, 2.5f).SetLoops(-1).SetId("loopGirl").OnStepComplete(() =>
                {
                    // Two yoyo loops scale out and back, so each pulse ends where it started.
                    rectTransformMagicGirl.DOScale(vector3Loop, 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InExpo);
                });
            }
            else
            {
                DOTween.Kill("loopGirl");
                rectTransformMagicGirl.localScale = Vector2.one;
            }
        }
        public void timeUpLines()
        {
            isClickMagicGirl = false;
            UIManager.HideUiElement("girlContent", "dialog", true);
            uIElementContent.autoHide = true;
            message = lines_TimeUp[0];
            girlContent.text = message;
            tweeningSpeak(FacialsName.Taunt);
        }
        public void nextLevelLines()
        {
            isClickMagicGirl = false;
            // As in linesControl, the random index selects both the line and the matching face
            // below.
            tempRange = Random.Range(0, lines_NextLevel.Length);
            UIManager.HideUiElement("girlContent", "dialog", true);
            uIElementContent.autoHide = true;
            message = lines_NextLevel[tempRange];
            girlContent.text = message;
            switch (tempRange)
            {
                case 0:
                    tempFacialsName = FacialsName.Surprise;
                    break;
                case 1:
                    tempFacialsName = FacialsName.Smile;
                    break;
                case 2:
                case 3:
                    tempFacialsName = FacialsName.Taunt;
                    break;
                case 4:
                    tempFacialsName = FacialsName.Angry;
                    break;
                case 5:
                    tempFacialsName = FacialsName.Suspicion;
                    break;
            }
            tweeningSpeak(tempFacialsName);
        }
        public void gameOverLines()
        {
            isClickMagicGirl = false;
            UIManager.HideUiElement("girlContent", "dialog", true);
            uIElementContent.autoHide = true;
            message = lines_GameOver[0];
            girlContent.text = message;
            tweeningSpeak(FacialsName.Taunt);
        }
        /// <summary>
        /// Squashes to vector2Scale for 0.2 s, then restores the scale while hopping 150 units
        /// above rest. It turns 90° on Y so the sprite is edge-on, swaps the face while hidden,
        /// then turns back and drops to rest. On landing it restarts the idle loop, plays the voice
        /// sound and shows the dialog. A zero-length rotation delayed 0.5 s then serves as the
        /// timer that reopens clicks.
        /// </summary>
        private void tweeningSpeak(FacialsName i_facialsName)
        {
            tweeningLoopMagicGirl(false);
            // Starts from scale one so a squash left over from the idle loop does not offset the
            // speak animation.
            rectTransformMagicGirl.localScale = Vector3.one;
            rectTransformMagicGirl.DOScale(vector2Scale, 0.2f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                rectTransformMagicGirl.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutBack);
                rectTransformMagicGirl.DOLocalMove(new Vector2(fPositionX, fPositionY + 150f), 0.2f).SetEase(Ease.InSine);
                rectTransformMagicGirl.DORotate(new Vector3(0f, 90f, 0f), 0.3f).OnComplete(() =>
                {
                    changeMagicGirlFacials(i_facialsName);
                    rectTransformMagicGirl.DORotate(Vector2.zero, 0.5f);
                    rectTransformMagicGirl.DOLocalMoveY(fPositionY, 0.3f).SetEase(Ease.InSine).OnComplete(() =>
                    {
                        tweeningLoopMagicGirl(true);
                        MagicGirlSpeakAudio();
                        UIManager.ShowUiElement("girlContent", "dialog");
                        rectTransformMagicGirl.DORotate(Vector2.zero, 0f).SetDelay(0.5f).OnComplete(() =>
                        {
                            if (!isClickMagicGirl)
                            {
                                isClickMagicGirl = true;
                            }
                        });
                    });
                });
            });
        }
        /// <summary>
        /// Maps each face to a fixed sprite index, so Q_spritesFacial needs at least eight entries
        /// for Shy at index 7.
        /// </summary>
        private void changeMagicGirlFacials(FacialsName i_facialsName)
        {
            switch (i_facialsName)
            {
                case FacialsName.Standby:
                    imageMagicGirl.sprite = Q_spritesFacial[0];
                    break;
                case FacialsName.Taunt:
                    imageMagicGirl.sprite = Q_spritesFacial[1];
                    break;
                case FacialsName.Surprise:
                    imageMagicGirl.sprite = Q_spritesFacial[2];
                    break;
                case FacialsName.Smile:
                    imageMagicGirl.sprite = Q_spritesFacial[3];
                    break;
                case FacialsName.Angry:
                    imageMagicGirl.sprite = Q_spritesFacial[4];
                    break;
                case FacialsName.Suspicion:
                    imageMagicGirl.sprite = Q_spritesFacial[5];
                    break;
                case FacialsName.Laughing:
                    imageMagicGirl.sprite = Q_spritesFacial[6];
                    break;
                case FacialsName.Shy:
                    imageMagicGirl.sprite = Q_spritesFacial[7];
                    break;
            }
        }
        /// <summary>
        /// Counter values 0 to 19 cycle lines_Click with Laughing or Shy faces. From 20 the bubble
        /// stays open and each click advances a scripted sequence. Without a gift it restarts after
        /// 25; with one it runs to 33, showing the serial at 28 and 32, then resets.
        /// </summary>
        public void onClickMagicGirl()
        {
            if (!isClickMagicGirl)
            {
                return;
            }
            AudioManager.playSE(7);
            isClickMagicGirl = false;
            UIManager.HideUiElement("girlContent", "dialog", true);
            girlContentCount++;
            if (girlContentCount < 19 && bDebugEasterEgg)
            {
                girlContentCount = 19;
            }
            if (girlContentCount < 20)
            {
                uIElementContent.autoHide = true;
                // The counter is 0 to 19 here, so the remainder always matches a case; for example
                // 19 % 4 = 3 picks the fourth line.
                int clickIndex = girlContentCount % 4;
                switch (clickIndex)
                {
                    case 0:
                    case 1:
                        tweeningSpeak(FacialsName.Laughing);
                        break;
                    case 2:
                    case 3:
                        tweeningSpeak(FacialsName.Shy);
                        break;
                    default:
                        girlContentCount = -1;
                        return;
                }
                // The text is set after tweeningSpeak starts, but the dialog only shows at the end
                // of that animation, so the new text is in place by then.
                message = lines_Click[clickIndex];
                girlContent.text = message;
            }
            else
            {
                uIElementContent.autoHide = false;
                switch (girlContentCount)
                {
                    case 20:
                        tweeningSpeak(FacialsName.Surprise);
                        message = "居然真的被你\n找到這個彩蛋了！";
                        // Raises the request that LanreLio routes to the network component,
                        // several clicks before clicks 28 and 32 read the gift array.
                        eventGetTimeAndSN.DoSomething();
                        break;
                    case 21:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "嗯～那麼，\n就告訴你一個秘密吧。";
                        break;
                    case 22:
                        tweeningSpeak(FacialsName.Angry);
                        message = "才不是關於\n我的年齡啦！";
                        break;
                    case 23:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "而是在範例工作室\n全力開發的戀愛遊戲中⋯⋯";
                        break;
                    case 24:
                        tweeningSpeak(FacialsName.Shy);
                        message = "也能找到我\n魔女的店喔！";
                        break;
                    case 25:
                        tweeningSpeak(FacialsName.Smile);
                        message = "哎呀...\n不小心講出去了，\n請當作沒聽到吧♡";
                        // Continues only if onGift reported true. Otherwise the next click brings
                        // the counter back to 0 and the short reactions start over.
                        if (!bGift)
                        {
                            girlContentCount = -1;
                        }
                        break;
                    case 26:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "作為封口費，\n給你一組限時限量的\n禮物序號吧。";
                        break;
                    case 27:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "可以準備螢幕截圖囉：";
                        break;
                    case 28:
                        tweeningSpeak(FacialsName.Taunt);
                        message = string.Format("序號：<color=green>{0}</color>\n禮物：\n{1}", strGiftSNandItemAr[0], strGiftSNandItemAr[1]);
                        break;
                    case 29:
                        tweeningSpeak(FacialsName.Shy);
                        message = "到<color=green>範例工作室</color>\n的FB粉絲頁置頂文回覆\n序號，就可以領取囉！";
                        break;
                    case 30:
                        tweeningSpeak(FacialsName.Smile);
                        message = "留下文字或拍照\n上傳序號都可以唷♥";
                        break;
                    case 31:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "想再聽一次序號嗎？\n好吧，準備好囉：";
                        break;
                    case 32:
                        tweeningSpeak(FacialsName.Taunt);
                        message = string.Format("序號：<color=green>{0}</color>\n禮物：\n{1}", strGiftSNandItemAr[0], strGiftSNandItemAr[1]);
                        break;
                    case 33:
                        tweeningSpeak(FacialsName.Taunt);
                        message = "名額有限、先搶先贏，\n每人限領一次喔！";
                        girlContentCount = -1;
                        break;
                    default:
                        girlContentCount = -1;
                        return;
                }
                girlContent.text = message;
            }
        }
        /// <summary>
        /// Stores the flag that decides whether the scripted sequence goes past click 25.
        /// </summary>
        public void onGift(bool i_bGift)
        {
            bGift = i_bGift;
        }
        /// <summary>
        /// Stores the serial and gift text for clicks 28 and 32; at least two elements are
        /// expected.
        /// </summary>
        public void onGiftSNandItem(string[] i_strGiftSNandItemAr)
        {
            strGiftSNandItemAr = i_strGiftSNandItemAr;
        }
        /// <summary>
        /// Test hook. Values 0 to 3 preset the counters so a single linesMessage call reaches a
        /// chosen branch: good line, bad line, first combo, second combo. Values 4 to 6 call the
        /// other line methods directly.
        /// </summary>
        public void debugFacials(int num)
        {
            switch (num)
            {
                case 0:
                    speakRange = 1;
                    linesMessage(true);
                    break;
                case 1:
                    speakRange = 1;
                    linesMessage(false);
                    break;
                case 2:
                    goodCombo = 2;
                    linesMessage(true);
                    break;
                case 3:
                    goodCombo = 4;
                    linesMessage(true);
                    break;
                case 4:
                    timeUpLines();
                    break;
                case 5:
                    nextLevelLines();
                    break;
                case 6:
                    gameOverLines();
                    break;
            }
        }
        /// <summary>
        /// A scale tween to 1 serves as a timer: three 0.1 s steps, each playing sound 12, so the
        /// voice effect is heard three times.
        /// </summary>
        public void MagicGirlSpeakAudio()
        {
            rectTransformTempAudio.DOScale(1f, 0.1f).SetLoops(3).OnStepComplete(() =>
            {
                AudioManager.playSE(12);
            });
        }
    }

}
