/*
 * Runs one memory-match round. init shuffles the cards, gives out pair IDs and bomb IDs, and
 * assigns sprites. gameStart then gathers the bombs, and on higher levels swaps one bomb into
 * another card's spot. Clicks are counted in clickCount, and pairs are judged in cardPaired only
 * after both flip animations report done. A bomb click ends the game. Clearing every pair starts
 * the level-up chain that doAwake wires through timer and grid callbacks, which ends in init for
 * the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DoozyUI;

namespace LanreLio
{
    public class CardManager : MonoBehaviour
    {
        //翻牌池
        public Sprite[] spritesColor;
        public Sprite spritesBomb;
        public Card[] cardControls;
        public CanvasGroup[] SelectCardEffects;
        public ParticleSystem[] particleSystemsSelectCard;
        public GridGroupCardBtn gridGroupCardBtn;
        public GameObject cardMask;
        public UIElement uIElementTeacheDialog;

        public TimeManager timeManager;
        public ScoreManager scoreManager;
        public MagicGirlManager magicGirlManager;
        public ReadyGoControl readyGoControl;
        public StartControl startControl;
        public LevelControl levelControl;
        public GamebackgroundAnimation gamebackgroundAnimation;

        public Text textLevel;
        //一個難度所需要的牌數
        [Header("難度 炸斷數量與方塊寬高")]
        public Vector2Int[] vector2Level;
        public int[] bombLevel; 

        public int p_actualLevel;//實際的關卡


        //存在遊戲期間的翻牌池
        private Card[] cardControls_Range;
        private Card firstCardControl;
        private Card secondCardControl;
        private int thisLevel;
        /// <summary>
        /// Counts how many cards are open this turn: 1 after the first pick, 2 after the second.
        /// Later clicks are ignored until it is reset to 0.
        /// </summary>
        private int clickCount;
        /// <summary>
        /// Counts finished flip animations reported by the two open cards. The pair is judged when
        /// it reaches 2.
        /// </summary>
        private int pairedCount;
        private bool gameOver_flag;
        private int thisBombCount;
        private int thisCardCount;
        /// <summary>
        /// Pairs still left to clear. It reaches 0 when the level is won.
        /// </summary>
        private int thisNextLevelCount;

        public void doAwake()
        {
            gridGroupCardBtn.doAwake();
            for (int i = 0; i < cardControls.Length; i++)
            {
                // Every card in the pool reports to the same handlers, so these handlers tell
                // cards apart by thisCardIndex or by the stored first and second cards.
                cardControls[i].eventSenderClick.Register(onCardClick);
                cardControls[i].eventSenderCardPaired.Register(cardPaired);
                cardControls[i].eventSenderResetCardClick.Register(onResetCardClick);
                cardControls[i].eventSenderCloseBombEnd.Register(onbombCloseEnd);
            }

            // Level-up chain: when the timer's zero-end callback fires, the grid is hidden. When
            // the grid's hide-end callback fires, the next level is built.
            timeManager.tweenCallbackTimeZeroEnd = nextLevelActionBegin;
            gridGroupCardBtn.tweenCallbackLevelHideEnd = nextLevelActionAfter;

            readyGoControl.unityActionBatFinish = closeBomb;
        }
        public void doStart()
        {
            
        }
        /// <summary>
        /// 初始化各項設置
        /// </summary>
        public void init(int level)
        {
            cardMask.SetActive(true);
            // The real level is kept up to 9999 for display and scoring, while the table lookup
            // uses at most 7.
            level = level < 9999 ? level : 9999;
            p_actualLevel = level;
            if (level > 7)
            {
                level = 7;
            }
            for (int i = 0; i < SelectCardEffects.Length; i++)
            {
                SelectCardEffects[i].alpha = 0;
            }
            thisLevel = level;
            thisBombCount = bombLevel[thisLevel];
            // For example, if vector2Level[level] is (4,4) and bombLevel is 2, then there are 16
            // cards, 14 non-bomb cards and 7 pairs to clear.
            thisCardCount = vector2Level[level].x * vector2Level[level].y;
            thisNextLevelCount = (thisCardCount - thisBombCount) / 2;
            firstCardControl = null;
            secondCardControl = null;
            //遊戲結束為Flase
            gameOver_flag = false;
            clickCount = 0;
            pairedCount = 0;
            //關閉遊戲中的牌的顯示
            Allclose();
            //牌池大小配置
            cardControls_Range = new Card[thisCardCount];
            gridGroupCardBtn.init_GridGroupCardBtn(vector2Level[level]);
            //打亂牌
            rangeCarControls();
            //牌去得到ID
            cardID_To_CarControl();
            //ID翻成牌的圖片
            spritesColor_To_CarControl();
            //在LESS的位置顯示幻象數量
            levelControl.showSmallBats(thisBombCount);
            //初始化光圈特效
            particleSystemsSelectCard[0].Stop();
            particleSystemsSelectCard[1].Stop();
            //咒語初始化
            magicGirlManager.init();
        }
        /// <summary>
        /// 打亂選牌順序
        /// </summary>
        private void rangeCarControls()
        {
            int r_Temp;//暫存隨機的索引
            Card cardTemp;
            for (int i = 0; i < thisCardCount; i++)
            {
                cardControls_Range[i] = cardControls[i];
            }
                
            for (int i = 0; i < thisCardCount; i++)
            {
                // Fisher–Yates shuffle. Random.Range with ints excludes the maximum, so r_Temp is
                // in [i, thisCardCount-1] and each ordering can occur.
                r_Temp = Random.Range(i, thisCardCount);

                if (i == r_Temp)
                    continue;

                cardTemp = cardControls_Range[i];
                cardControls_Range[i] = cardControls_Range[r_Temp];
                cardControls_Range[r_Temp] = cardTemp;
            }
        }
        /// <summary>
        /// 把每個牌與ID結合
        /// </summary>
        private void cardID_To_CarControl()
        {
            int r_NextLevelCount = (thisCardCount - thisBombCount) / 2;//要顯示幾對牌
            //牌的上限(排除炸彈)
            int r_NextIndex;
            //把後方牌給炸彈ID 
            for (r_NextIndex = thisCardCount - thisBombCount; r_NextIndex < thisCardCount; r_NextIndex++)
            {
                // ID 99 marks a bomb everywhere in this class and in sprite assignment.
                cardControls_Range[r_NextIndex].thisCardID = 99;
                cardControls_Range[r_NextIndex].thisCardIndex = r_NextIndex;
            }
            //對牌
            
            int r_Index =0;
            // The for loop deals IDs 0 to pairs-1 and the while loop starts it again, so each ID
            // goes to two slots. With 14 non-bomb cards, slots 0–6 get IDs 0–6, slots 7–13 get
            // them again, and slot 14 triggers the return.
            while (true)
            {
                for (int i = 0; i < r_NextLevelCount; i++)
                {
                    
                    if (r_Index > thisCardCount - thisBombCount -1)
                        return;
                    cardControls_Range[r_Index].thisCardID = i;
                    cardControls_Range[r_Index].thisCardIndex = r_Index;
                    r_Index++;
                }
            }
            
        }
        /// <summary>
        /// 炸彈的牌打開
        /// </summary>
        public void openBomb()
        {
            cardMask.SetActive(true);
            // Shows bombs face up at once with no pair event, using the tail slots where
            // cardID_To_CarControl put them.
            for (int i = thisCardCount - thisBombCount; i < thisCardCount; i++)
            {
                cardControls_Range[i].openCardPaired(false, false);
            }
        }
        private void OutBomb()
        {
            for (int i = 0; i < cardControls_Range.Length; i++)
            {
                // Looks for ID 99 instead of using the tail range, because changeCardControl may
                // have moved a bomb ID to slot 0.
                if (cardControls_Range[i].thisCardID == 99)
                {
                    cardControls_Range[i].doTweenBatOut();
                }
            }
        }
        /// <summary>
        /// 炸彈合併
        /// </summary>
        private void closeBomb()
        {
            for (int i = thisCardCount - thisBombCount; i < thisCardCount; i++)
            {
                // Only the last bomb passes true, so only one card plays the sound and raises
                // eventSenderCloseBombEnd.
                if (i == thisCardCount - 1)
                {
                    cardControls_Range[i].bombCloseCard(true);
                }
                else
                {
                    cardControls_Range[i].bombCloseCard(false);
                }
            }
        }
        /// <summary>
        /// 炸彈合併後的動作
        /// </summary>
        public void onbombCloseEnd()
        {
            // On levels above 4, one bomb trades places with another card before play. On lower
            // levels play goes straight to the ready prompt.
            if (thisLevel > 4)
            {
                changeCardControl();
            }
            else
            {
                readyGoControl.ShowReady();
            }
            
        }
        /// <summary>
        /// 炸彈插入牌的位置
        /// </summary>
        private void changeCardControl()
        {
            // Swaps the first bomb slot with slot 0, a random card after the shuffle. IDs are
            // swapped right away, while thisCardIndex stays with each object, so slot 0 becomes
            // the bomb.
            Card changeBomb = cardControls_Range[thisCardCount - thisBombCount];
            Card useCard = cardControls_Range[0];

            int tempID = changeBomb.thisCardID;
            int tempID2 = useCard.thisCardID;
            changeBomb.thisCardID = tempID2;
            useCard.thisCardID = tempID;

            Sprite tempSprite = changeBomb.thisImage.sprite;
            Sprite tempSprite2 = useCard.thisImage.sprite;
            Vector2 vector2_0 = changeBomb.transform.localPosition;
            Vector2 vector2_1 = useCard.transform.localPosition;
            changeBomb.changeCard(vector2_1, tempSprite2, false);
            // Only useCard passes true, so the swap sound and the ready dialog happen once.
            useCard.changeCard(vector2_0, tempSprite,true);
        }
        /// <summary>
        /// 把每個牌翻成圖片
        /// </summary>
        private void spritesColor_To_CarControl()
        {
            int r_ColorID;
            for (int i = 0; i < thisCardCount; i++)
            {
                r_ColorID = cardControls_Range[i].thisCardID;
                // Bombs get the bomb sprite. Every other ID indexes spritesColor, so spritesColor
                // needs at least as many sprites as there are pairs.
                if (r_ColorID == 99)
                {
                    cardControls_Range[i].thisImage.sprite = spritesBomb;
                    continue;
                }
                else
                {
                    cardControls_Range[i].thisImage.sprite = spritesColor[r_ColorID];
                }
            }
        }
        /// <summary>
        /// 點擊牌時觸發的事件
        /// </summary>
        private void onCardClick(int now_CardIndex)
        {
            
            // The selection glow and particles for pick one and pick two are moved onto the chosen
            // card each time.
            clickCount++;
            if (clickCount == 1)
            {
                AudioManager.playSE(3);
                firstCardControl = cardControls_Range[now_CardIndex];
                firstCardControl.openCardPaired(true, true);
                SelectCardEffects[0].transform.SetParent(firstCardControl.transform, false);
                SelectCardEffects[0].alpha = 1;
                particleSystemsSelectCard[0].Play();
                //如果第一次點到炸彈
                if (firstCardControl.thisCardID == 99)
                {
                    AudioManager.stopBGMAll();
                    UIManager.ShowUiElement("globalMask", "dialog");
                    AudioManager.playSE(24);
                    // A bomb ends the round at once. The bat animation gets the card's
                    // CanvasGroup, and BatFly's batShow sets its alpha back to 1 at the end.
                    gridGroupCardBtn.doTweenBat(firstCardControl.transform.localPosition, firstCardControl.GetComponent<CanvasGroup>());
                    gameOver();
                }
            }
            else if(clickCount == 2)
            {
                // Clicking the already-open card again is undone by setting the count back to 1,
                // so it does not count as a second pick.
                if(now_CardIndex == firstCardControl.thisCardIndex)
                {
                    clickCount = 1;
                    return;
                }
                AudioManager.playSE(3);
                secondCardControl = cardControls_Range[now_CardIndex];
                secondCardControl.openCardPaired(true, true);
                SelectCardEffects[1].transform.SetParent(secondCardControl.transform, false);
                SelectCardEffects[1].alpha = 1;
                particleSystemsSelectCard[1].Play();
                //如果翻到炸彈
                if (secondCardControl.thisCardID == 99)
                {
                    AudioManager.stopBGMAll();
                    UIManager.ShowUiElement("globalMask", "dialog");
                    AudioManager.playSE(24);
                    gridGroupCardBtn.doTweenBat(secondCardControl.transform.localPosition, secondCardControl.GetComponent<CanvasGroup>());
                    gameOver();
                }
            }
        }
        /// <summary>
        /// 兩張牌成功檢查
        /// </summary>
        private void cardPaired()
        {
            // After a bomb, the flip-finished events still arrive, and this check drops them.
            if (gameOver_flag)
                return;

            pairedCount++;
            if (pairedCount == 2)
            {
                SelectCardEffects[0].alpha = 0;
                SelectCardEffects[1].alpha = 0;
                particleSystemsSelectCard[0].Stop();
                particleSystemsSelectCard[1].Stop();
                //配對成功
                if (firstCardControl.thisCardID == secondCardControl.thisCardID)
                {
                    // On a match the mask is cleared and clickCount is reset at once. On a
                    // mismatch clickCount stays at 2, which blocks clicks until the second card's
                    // close animation raises the reset event.
                    onResetCardClick();
                    pairedCount = 0;
                    clickCount = 0;
                    thisNextLevelCount -=1;
                    AudioManager.playSE(4,0.6f);
                    if (thisNextLevelCount == 0)
                    {
                        UIManager.ShowUiElement("globalMask", "dialog");
                        // Only the first card gets true, so the spin sounds play once.
                        firstCardControl.doTweenRotateCard(true);
                        secondCardControl.doTweenRotateCard(false);
                        nextLevelEffect();
                    }
                    else
                    {
                        firstCardControl.GoodMatch();
                        secondCardControl.GoodMatch();
                        magicGirlManager.linesMessage(true);
                    } 
                }
                //配對失敗
                else
                {
                    gamebackgroundAnimation.ShowCandleEyes();
                    AudioManager.playSE(5,0.6f);
                    // Only the second card passes onlyOne = 1, so one reset event unlocks input
                    // after the pair has turned back.
                    firstCardControl.closeCard(true, 0);
                    secondCardControl.closeCard(true,1);
                    //咒語台詞
                    magicGirlManager.linesMessage(false);
                    pairedCount = 0;
                }
            }
        }
        /// <summary>
        /// 遊戲結束要做的事
        /// </summary>
        private void gameOver()
        {
            // Sets the stored level back to 0, so the next run starts from the first level.
            GameManager.Level = 0;
            SelectCardEffects[0].alpha = 0;
            SelectCardEffects[1].alpha = 0;
            scoreManager.setGameOverScroe();
            cardMask.SetActive(true);
            timeManager.timeSwitch(false);
            //咒語台詞
            magicGirlManager.gameOverLines();
            //遊戲結束為True
            gameOver_flag = true;
        }
        /// <summary>
        /// 在牌圈洗牌
        /// </summary>
        public void gameStart()
        {
            if (thisBombCount > 0)
            {
                // With bombs, ready is shown later from onbombCloseEnd after the gathering ends.
                closeBomb();
            }
            else
            {
                readyGoControl.ShowReady();
            }
            
        }
        /// <summary>
        /// 查牌時點到空白處的事件
        /// </summary>
        public void onResetCardClick()
        {
            // Called by a match, by the close of a failed pair, or by a click on empty space. It
            // opens the board for the next pick.
            cardMask.SetActive(false);
            clickCount = 0;
        }
        /// <summary>
        /// 關閉遊戲中的牌的顯示
        /// </summary>
        public void Allclose()
        {
            for (int i = 0; i < thisCardCount; i++)
            {
                cardControls[i].closeCard();
            }
        }
        /// <summary>
        /// 過關的特效設置與事件
        /// </summary>
        private void nextLevelEffect()
        {
            timeManager.timeSwitch(false);
            // Raised before the timer tween, so nextLevelActionAfter builds the next level from
            // the new value.
            GameManager.Level++;
            //紀錄分數
            scoreManager.setNextLevelScore();
            if (thisBombCount > 0)
            {
                OutBomb(); 
            }
            magicGirlManager.nextLevelLines();
            timeManager.tweenTimeToZero();
        }
        /// <summary>
        /// 下一關準備動作
        /// </summary>
        public void nextLevelActionBegin()
        {
            gridGroupCardBtn.doTweenNextLevelHide();
        }
        /// <summary>
        /// 下一關顯示動作
        /// </summary>
        private void nextLevelActionAfter()
        {
            // init caps the level for the tables and keeps the real value in p_actualLevel.
            init(GameManager.Level);
            gridGroupCardBtn.doTweenNextLevelShow();
            timeManager.init();
        }
    }
}
