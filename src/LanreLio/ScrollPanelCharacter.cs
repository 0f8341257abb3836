/*
 * Runs a horizontal carousel of unlocked characters that snaps one character to a set position and
 * enlarges it. Awake builds the unlocked list from the save list, moves those prefab instances
 * into the scroll content, sizes the content and fills pageArray with one normalized scroll
 * position per character. Dragging scales the current character down and its neighbour in the drag
 * direction up. On release, the carousel either moves to that neighbour or snaps back. Arrow
 * buttons and clicks on a character set the same nowMoveIndex/afterMoveIndex pair, and then
 * PlayAnimation tweens the scroll position and both scales.
 */
namespace LanreLio
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using UnityEngine.Events;
    using EnhancedUI.EnhancedScroller;
    using UnityEngine.EventSystems;


    public class ScrollPanelCharacter : MonoBehaviour, IEndDragHandler, IBeginDragHandler, IDragHandler
    {
        /// <summary>
        /// Each entry, cast to int, indexes characterAsset.Prefabs, so the order of this array is
        /// the order of characters in the carousel.
        /// </summary>
        private StageLibrary.Characters[] saveDataCharacters;
        public Transform tTempParent;
        public Transform tContentParent;
        public CharacterAsset characterAsset;
        public RectTransform rectContent;
        public GridLayoutGroup gridLayoutGroupContent;
        public GridLayoutGroupActive gridLayoutGroupActive;
        public bool debugOpen = false;
        public ScrollRect scrollRect;
        /// <summary>
        /// Threshold on fMoveScale, the fraction of one page dragged, clamped to 0..1; at 0.1 a
        /// release moves to the neighbour only after more than a tenth of a page.
        /// </summary>
        public float moveOffectSet = 0.1f;
        public float scaleMax = 1.2f;
        public float scaleMin = 1.0f;
        public float scaleSpeed = 1.2f;

        GameObject[] allCharacters;      //全部角色
        GameObject[] openCharacters;     //解鎖角色
        RectTransform[] rectTransformCharacters = null;

        /// <summary>
        /// Index of the enlarged character that the scroll snaps to.
        /// </summary>
        int nowMoveIndex = 0;
        /// <summary>
        /// During a drag this is the neighbour being enlarged; after a move it is the character
        /// that PlayAnimation shrinks back to scale 1.
        /// </summary>
        int afterMoveIndex = 0;
        float[] pageArray = null;
        /// <summary>
        /// Normalized distance between adjacent characters, 1/(n-1); with 5 characters it is 0.25.
        /// </summary>
        float intervalPage = 0f;
        float moveToPosition = 0f;

        Tweener[] toScale;        //改變圖片大小的動畫
        float startPos;
        /// <summary>
        /// Last drag progress from OnDrag, read by OnEndDrag to decide whether to move.
        /// </summary>
        float fMoveScale;
        /// <summary>
        /// Set by arrow clicks and cleared when the scroll tween completes, so arrow presses are
        /// ignored while a move is running.
        /// </summary>
        private bool bActive;

        void loadCharacterSaveData()
        {
            saveDataCharacters = new StageLibrary.Characters[2];
            saveDataCharacters[0] = StageLibrary.Characters.character_038;
            saveDataCharacters[1] = StageLibrary.Characters.character_039;
        }
        void initParameter()
        {
            // 生成全部角色
            if (allCharacters == null)
            {
                allCharacters = new GameObject[characterAsset.Prefabs.Length];
                for (int i = 0; i < characterAsset.Prefabs.Length; i++)
                {
                    allCharacters[i] = Instantiate(characterAsset.Prefabs[i]);
                    allCharacters[i].transform.SetParent(tTempParent);
                }
            }

            openCharacters = new GameObject[saveDataCharacters.Length];
            gridLayoutGroupActive.setActiveForAll(true);
            for (int i = 0; i < saveDataCharacters.Length; i++)
            {
                // Unlocked characters are reparented into the content in save-list order, while
                // locked ones stay under tTempParent.
                openCharacters[i] = allCharacters[(int)saveDataCharacters[i]];
                allCharacters[(int)saveDataCharacters[i]].transform.SetParent(tContentParent);
            }
            intervalPage = 1f / (openCharacters.Length - 1);

            rectTransformCharacters = new RectTransform[openCharacters.Length];
            for (int i = 0; i < openCharacters.Length; i++)
            {
                rectTransformCharacters[i] = openCharacters[i].GetComponent<RectTransform>();
            }
            gridLayoutGroupActive.setActiveForAll(false);
        }
        void initActionListener()
        {
            for (int i = 0; i < openCharacters.Length; i++)
            {
                // Copies the loop variable, because the for-loop variable is shared by all
                // iterations and every closure would otherwise see its final value.
                int l_clickIndex = i;
                UnityAction l_click = delegate { OnPointerClick(l_clickIndex); };
                openCharacters[i].AddComponent<Button>().onClick.AddListener(l_click);
            }
        }
        void initPage()
        {
            // 設定起始位置
            nowMoveIndex = Mathf.Abs(openCharacters.Length / 2) - 1;
            if (nowMoveIndex < 0)
                nowMoveIndex = 0;
            // Content width must be set before the normalized position is assigned, since that
            // position is measured against the content size.
            setRectSize();
            addPageArray();
            scrollRect.horizontalNormalizedPosition = pageArray[nowMoveIndex];
        }
        void initTweenerScale()
        {
            toScale = new Tweener[openCharacters.Length];
            for (int i = 0; i < openCharacters.Length; i++)
            {
                // The tween is kept paused and not auto-killed so showScale can replay it;
                // SetUpdate(true) makes it ignore Time.timeScale.
                toScale[i] = rectTransformCharacters[i].DOScale(scaleMax, scaleSpeed).SetUpdate(true).SetAutoKill(false).SetId(StaticFunctionEvbetec.s_strTweenIdAutoKillOnChangeScene).SetEase(Ease.OutBack).Pause();
            }
        }
        void setRectSize()
        {
            float l_fHeight = openCharacters[0].GetComponent<RectTransform>().rect.height;
            float l_fWidth = 0f;
            Vector2 l_v2Size = gridLayoutGroupContent.cellSize;
            // For example, cell width 200, spacing 20 and 3 characters give a content width of
            // 660.
            l_fWidth = (l_v2Size.x + gridLayoutGroupContent.spacing.x) * openCharacters.Length;
            rectContent.sizeDelta = new Vector2(l_fWidth, l_fHeight);
        }
        /// <summary>
        /// 設置滾動軸狀態(因為是0~1最後一個只能用0.xx99.. 所以運算時較不直覺需要特別處理)
        /// </summary>
        void addPageArray()
        {
            // The end entries are inset by a tenth of the interval, while middle entries are
            // i*intervalPage; 3 characters give 0.05, 0.5, 0.95.
            float l_fEdge = intervalPage / 10;
            float l_FlastEdge = 1 - l_fEdge;

            float oldValue = 0;
            pageArray = new float[openCharacters.Length];

            pageArray[0] = l_fEdge;
            pageArray[openCharacters.Length - 1] = l_FlastEdge;

            for (int i = 1; i < openCharacters.Length - 1; i++)
            {
                oldValue += intervalPage;
                pageArray[i] = oldValue;
            }
        }

        /// <summary>
        /// 取得最接近的已解鎖角色
        /// </summary>
        /// <returns></returns>
        int getSimilarIndexAtEndDrag()
        {
            int l_iSimilarIndex = 0;
            float currHoriNormPos = scrollRect.horizontalNormalizedPosition;
            // Linear nearest-position search. The strict < keeps the lower index on a tie.
            float smallestDiff = Mathf.Abs(pageArray[l_iSimilarIndex] - currHoriNormPos);
            for (int i = 0; i < pageArray.Length; i++)
            {
                float tmpDiff = Mathf.Abs(pageArray[i] - currHoriNormPos);
                if (tmpDiff < smallestDiff)
                {
                    l_iSimilarIndex = i;
                    smallestDiff = tmpDiff;
                }
            }
            return l_iSimilarIndex;
        }
        void PlayAnimation()
        {
            // Takes the RectTransforms now so the running tweens keep their targets when the index
            // fields change before the tweens finish.
            RectTransform l_rectNow = rectTransformCharacters[nowMoveIndex], l_rectAfter = rectTransformCharacters[afterMoveIndex];
            // scaleSpeed serves as the duration in seconds for the scroll tween and both scale
            // tweens.
            DOTween.To(() => scrollRect.horizontalNormalizedPosition, tween => scrollRect.horizontalNormalizedPosition = tween, moveToPosition, scaleSpeed)
                .SetEase(Ease.InSine)
                .OnComplete(() => bActive = false);
            DOTween.To(() => l_rectNow.localScale, tween => l_rectNow.localScale = tween, new Vector3(scaleMax, scaleMax, scaleMax), scaleSpeed);
            // Both indices are equal when a neighbour index was clamped at an edge; then only the
            // current character is scaled.
            if (nowMoveIndex != afterMoveIndex)
            {
                DOTween.To(() => l_rectAfter.localScale, tween => l_rectAfter.localScale = tween, Vector3.one, scaleSpeed);
            }

        }
        void showScale(int i_Index)
        {
            // Replays the paused scale-up tween from its start.
            toScale[i_Index].Restart(true, -1);
        }
        void hideScale(int i_Index)
        {
            toScale[i_Index].Goto(9999, false);
            toScale[i_Index].PlayBackwards();
        }
        #region FUNCTION
        /// <summary>
        /// Order matters: save data feeds initParameter, openCharacters is needed by the listeners
        /// and the page setup, and initPage sets the nowMoveIndex that showScale enlarges.
        /// </summary>
        public void Awake()
        {
            loadCharacterSaveData();
            initParameter();
            initActionListener();
            initPage();
            initTweenerScale();
            showScale(nowMoveIndex);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startPos = scrollRect.horizontalNormalizedPosition;
            // The drag is measured from the start position, and nowMoveIndex is the page nearest
            // to that position.
            nowMoveIndex = getSimilarIndexAtEndDrag();
        }

        public void OnDrag(PointerEventData eventData)
        {
            float SIndexPos = startPos + intervalPage;
            float moveDistance = SIndexPos - startPos;
            float temp_moveValue = scrollRect.horizontalNormalizedPosition - startPos;
            // moveDistance equals intervalPage, so moveScale is the signed drag in pages. For
            // example, with interval 0.5, start 0.5 and current 0.6, moveScale is 0.2 and a
            // positive value picks the right neighbour.
            float moveScale = temp_moveValue / moveDistance;
            fMoveScale = ((Mathf.Abs(moveScale) > 1) ? 1 : Mathf.Abs(moveScale));

            // With scaleMin 1, scaleMax 1.2 and progress 0.2, the neighbour becomes 1.04 and the
            // current character 1.16.
            float waitKeepScale = scaleMin + (scaleMax - scaleMin) * fMoveScale;
            float nowChangeScale = scaleMax + (scaleMin - scaleMax) * fMoveScale;

            if (moveScale > 0)
            {
                afterMoveIndex = nowMoveIndex + 1;
                // At the last index the neighbour equals nowMoveIndex, so the check below scales
                // only the current character.
                afterMoveIndex = ((afterMoveIndex <= rectTransformCharacters.Length - 1) ? afterMoveIndex : (rectTransformCharacters.Length - 1));
            }
            else
            {
                afterMoveIndex = nowMoveIndex - 1;
                afterMoveIndex = ((afterMoveIndex >= 0) ? afterMoveIndex : 0);
            }

            rectTransformCharacters[nowMoveIndex].localScale = new Vector3(nowChangeScale, nowChangeScale, nowChangeScale);
            if (afterMoveIndex != nowMoveIndex)
            {
                rectTransformCharacters[afterMoveIndex].localScale = new Vector3(waitKeepScale, waitKeepScale, waitKeepScale);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (debugOpen)
            {
            }
            // Past the threshold the two indices swap, so the neighbour becomes current and the
            // old one is shrunk. Otherwise the dragged neighbour is shrunk and the scroll snaps
            // back to the current page.
            if (fMoveScale > moveOffectSet)
            {
                int temp_Index = nowMoveIndex;
                nowMoveIndex = afterMoveIndex;
                afterMoveIndex = temp_Index;
            }
            moveToPosition = pageArray[nowMoveIndex];


            PlayAnimation();
        }
        public void onClickChangeIndex(bool bIsRight)
        {
            if (bActive)
                return;
            bActive = true;
            if (bIsRight)
            {
                afterMoveIndex = nowMoveIndex + 1;
                afterMoveIndex = ((afterMoveIndex <= rectTransformCharacters.Length - 1) ? afterMoveIndex : (rectTransformCharacters.Length - 1));
            }
            else
            {
                afterMoveIndex = nowMoveIndex - 1;
                afterMoveIndex = ((afterMoveIndex >= 0) ? afterMoveIndex : 0);
            }
            // At an edge both indices match, so PlayAnimation only re-snaps and re-enlarges the
            // current character.
            if (nowMoveIndex != afterMoveIndex)
            {
                int temp_Index = nowMoveIndex;
                nowMoveIndex = afterMoveIndex;
                afterMoveIndex = temp_Index;
            }

            moveToPosition = pageArray[nowMoveIndex];
            PlayAnimation();
        }
        public void OnPointerClick(int i_Index)
        {
            // A click on the character that is already current does nothing.
            if (i_Index == nowMoveIndex)
                return;
            int tempnowMoveIndex = nowMoveIndex;
            nowMoveIndex = i_Index;
            afterMoveIndex = tempnowMoveIndex;
            moveToPosition = pageArray[i_Index];
            PlayAnimation();
        }
        #endregion

    }
}
