/*
 * Holds the clickable hotspots on the stage and drives their layout, images, click actions and
 * tweens. The hotspots are the UI children of three parent transforms: main, common and character.
 * Awake caches each child's RectTransform, Button, Image, CursorManagerSet and
 * CanvasStageTitleShow into parallel arrays, and every other method reaches a hotspot through its
 * group and its index into those arrays. Callers then place hotspots, wire their clicks to Fungus
 * blocks, animate them with DOTween, or send them back to the hide position under their original
 * parent through the reset methods. Most animation methods act only on the main and common groups.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// 舞台點擊遊戲物件管理器
/// 加入新的按鈕，此部分也需要一同做增加、不然編輯器顯示不會被點
/// </summary>
public class StageColliderManager : MonoBehaviour
{
    // 物件主要點擊進來的位置
    public Transform colliderMaster;
    // 物件共用點擊進來的位置
    public Transform colliderCommon;
    // 物件人物點擊進來的位置
    public Transform colliderChartacter;
    // 角色容器 後
    public Transform charactersBehind;
    // 角色容器 前
    public Transform charactersFront;

    // 舞台上canvas整體RectTransform
    public RectTransform stageRectTransform;
    /// <summary>
    /// Each click handler set here first runs a fixed block on this flowchart, then runs the
    /// caller's own block on the caller's flowchart.
    /// </summary>
    public Fungus.Flowchart flowchartCommon;

    // 按鈕點擊"挑選"主要的"點擊區域"
    private RectTransform[] rectMasterCollidersAr;
    // 按鈕點擊"挑選"共有的"點擊區域"
    private RectTransform[] rectCommonCollidersAr;
    // 按鈕點擊"挑選"人物的"點擊區域"
    private RectTransform[] rectCharacterCollidersAr;


    // 按鈕點擊"挑選"主要的"CursorManagerSet"
    private CursorManagerSet[] cursorManagerSetMasterAr;
    // 按鈕點擊"挑選"共有的"CursorManagerSet"
    private CursorManagerSet[] cursorManagerSetCommonAr;
    // 按鈕點擊"挑選"人物的"CursorManagerSet"
    private CursorManagerSet[] cursorManagerSetCharacterAr;

    // 按鈕點擊"挑選"主要的"CanvasSceneTitleShow"
    private CanvasStageTitleShow[] canvasSceneTitleShowMasterAr;
    // 按鈕點擊"挑選"共有的"CanvasSceneTitleShow"
    private CanvasStageTitleShow[] canvasSceneTitleShowCommonAr;
    // 按鈕點擊"挑選"人物的"CanvasSceneTitleShow" 
    private CanvasStageTitleShow[] canvasSceneTitleShowCharacterAr;

  

    // 按鈕點擊"挑選"主要的"Button"
    private Button[] buttonsMasterColliderAr;
    // 按鈕點擊"挑選"共有的"Button"
    private Button[] buttonsCommonColliderAr;
    // 按鈕點擊"挑選"人物的"Button"
    private Button[] buttonsCharacterColliderAr;

    // 按鈕點擊"挑選"主要的"Image"
    private Image[] imageMasterColliderAr;
    // 按鈕點擊"挑選"共有的"Image"
    private Image[] imageCommonoColliderAr;
    // 按鈕點擊"挑選"人物的"Image"
    private Image[] imageCharacterColliderAr;


    /// <summary>
    /// Only the first instance to wake is stored, so in a scene with several managers this points
    /// at the earliest one.
    /// </summary>
    public static StageColliderManager instance;

    /// <summary>
    /// Scratch slots shared by setMasterColliderData, changeCollliderLayer and
    /// EditorDebugColliderPosition; they keep whatever hotspot was last picked between calls.
    /// </summary>
    private RectTransform tempRect;
    private Image tempImage;
    private Button tempButton;

    
    // 是否為Debug模式，查看舞台上挑選物件的顏色
    public bool isDebugAlpha = true;

    /// <summary>
    /// getColliderComponent must run before resetAllColliders, because the reset loops over the
    /// arrays it fills.
    /// </summary>
    void Awake()
    {
        // A later duplicate still caches its own components and resets its own hotspots; it just
        // doesn't replace the static reference.
        if (instance == null)
        {
            instance = this;
        }

        // 取得物件上的Component
        getColliderComponent();
        // 刷新所有物件的位置
        resetAllColliders();

        // 關閉Alpha 
        if (!isDebugAlpha)
        {
            // Debug mode leaves the hotspot images visible for layout work; otherwise every cached
            // image in all three groups is passed through ToHideColor.
            for (int i = 0; i < imageMasterColliderAr.Length; i++)
            {                
                StaticAlnozaFunction.ToHideColor(imageMasterColliderAr[i]);
            }
            for (int i = 0; i < imageCommonoColliderAr.Length; i++)
            {
                StaticAlnozaFunction.ToHideColor(imageCommonoColliderAr[i]);
            }
            for (int i = 0; i < imageCharacterColliderAr.Length; i++)
            {
                StaticAlnozaFunction.ToHideColor(imageCharacterColliderAr[i]);
            }
        }
    }

   
    /// <summary>
    /// 取得物件上的Component
    /// </summary>
    public void getColliderComponent()
    {
        // childCount counts only direct children, and it sizes the component arrays below.
        // GetComponentsInChildren returns the parent's own RectTransform first, so Skip(1) drops
        // it and keeps the rest in hierarchy order. With 3 children, index 0 through 2 of every
        // array refer to the same child.
        int rectMasterLength = colliderMaster.childCount;
        int rectCommonLenth = colliderCommon.childCount;
        int rectCharacterLenth = colliderChartacter.childCount;

        //為了需要把buttonAr 的0給除埃所以先Skip把　但不影響其他按鈕的原始排序
        this.rectMasterCollidersAr = colliderMaster.GetComponentsInChildren<RectTransform>().Skip(1).ToArray();
        this.rectCommonCollidersAr = colliderCommon.GetComponentsInChildren<RectTransform>().Skip(1).ToArray();
        this.rectCharacterCollidersAr = colliderChartacter.GetComponentsInChildren<RectTransform>().Skip(1).ToArray();

        // Button
        buttonsMasterColliderAr = new Button[rectMasterLength];
        buttonsCommonColliderAr = new Button[rectCommonLenth];
        buttonsCharacterColliderAr = new Button[rectCharacterLenth];

        // Image
        imageMasterColliderAr = new Image[rectMasterLength];
        imageCommonoColliderAr = new Image[rectCommonLenth];
        imageCharacterColliderAr = new Image[rectCharacterLenth];

        // CursorManagerSet
        cursorManagerSetMasterAr = new CursorManagerSet[rectMasterLength];
        cursorManagerSetCommonAr = new CursorManagerSet[rectCommonLenth];
        cursorManagerSetCharacterAr = new CursorManagerSet[rectCharacterLenth];

        // CanvasSceneTitleShow
        canvasSceneTitleShowMasterAr = new CanvasStageTitleShow[rectMasterLength];
        canvasSceneTitleShowCommonAr = new CanvasStageTitleShow[rectCommonLenth];
        canvasSceneTitleShowCharacterAr = new CanvasStageTitleShow[rectCharacterLenth];
        
        // The loops read component i from RectTransform i, which keeps all four arrays of a group
        // aligned by index. A child without one of the components leaves null in that slot.
        for (int i = 0, len = rectMasterLength; i < len; i++)
        {
            buttonsMasterColliderAr[i] = this.rectMasterCollidersAr[i].GetComponent<Button>();
            imageMasterColliderAr[i] = this.rectMasterCollidersAr[i].GetComponent<Image>();
            cursorManagerSetMasterAr[i] = this.rectMasterCollidersAr[i].GetComponent<CursorManagerSet>();
            canvasSceneTitleShowMasterAr[i] = this.rectMasterCollidersAr[i].GetComponent<CanvasStageTitleShow>();
            
        }
        for (int i = 0, len = rectCommonLenth; i < len; i++)
        {
            buttonsCommonColliderAr[i] = this.rectCommonCollidersAr[i].GetComponent<Button>();
            imageCommonoColliderAr[i] = this.rectCommonCollidersAr[i].GetComponent<Image>();
            cursorManagerSetCommonAr[i] = this.rectCommonCollidersAr[i].GetComponent<CursorManagerSet>();
            canvasSceneTitleShowCommonAr[i] = this.rectCommonCollidersAr[i].GetComponent<CanvasStageTitleShow>();
         
        }
        for (int i = 0, len = rectCharacterLenth; i < len; i++)
        {
            buttonsCharacterColliderAr[i] = this.rectCharacterCollidersAr[i].GetComponent<Button>();
            imageCharacterColliderAr[i] = this.rectCharacterCollidersAr[i].GetComponent<Image>();
            cursorManagerSetCharacterAr[i] = this.rectCharacterCollidersAr[i].GetComponent<CursorManagerSet>();
            canvasSceneTitleShowCharacterAr[i] = this.rectCharacterCollidersAr[i].GetComponent<CanvasStageTitleShow>();
           
        }
    }

    /// <summary>
    /// 判斷此次流程 index 是否大於陣列長度，並避免錯誤發生
    /// </summary>
    /// <returns></returns>
    private bool checkColliderIndex(StageColliderType i_stageColliderType, int i_Index)
    {
        // Only the upper bound is tested, against the group's RectTransform array. An enum value
        // outside the three groups returns false, so callers return early.
        bool l_IsCheck = false;
        switch (i_stageColliderType)
        {
            case StageColliderType.主要:
                l_IsCheck = (i_Index < rectMasterCollidersAr.Length);
                break;
            case StageColliderType.共用:
                l_IsCheck = (i_Index < rectCommonCollidersAr.Length);
                break;
            case StageColliderType.人物:
                l_IsCheck = (i_Index < rectCharacterCollidersAr.Length);
                break;
            default:
                return false;
        }

        return l_IsCheck;
    }


    /// <summary>
    /// 一般初始化設定
    /// </summary>
    public void setMasterColliderData(Fungus.Flowchart i_flowchart, StageColliderType i_stageColliderType, StageColliderObjectLayer i_colliderObjectLayer, StageLibrary.ResourceSpriteName i_SpriteName, int i_Index, string i_BlockName, Vector2 i_Position, Vector2 i_RectSize)
    {
        // An index past the group's end returns without touching anything.
        if (!this.checkColliderIndex(i_stageColliderType, i_Index))
        {
            return;
        }

        // Anything that isn't main uses the common arrays.
        if (i_stageColliderType == StageColliderType.主要)
        {
            tempRect = rectMasterCollidersAr[i_Index];
            tempImage = imageMasterColliderAr[i_Index];
            tempButton = buttonsMasterColliderAr[i_Index];
        }
        else
        {
            tempRect = rectCommonCollidersAr[i_Index];
            tempImage = imageCommonoColliderAr[i_Index];
            tempButton = buttonsCommonColliderAr[i_Index];
        }

        // 位置設定
        tempRect.localPosition = i_Position;

        // 按鈕尺寸
        tempRect.sizeDelta = i_RectSize;

        // 按鈕圖片顯示
        if (i_SpriteName != StageLibrary.ResourceSpriteName.無)
        {
            // SetNativeSize runs after sizeDelta was set above, so with a sprite the sprite's own
            // pixel size replaces i_RectSize. ToShowColor then makes the image visible.
            tempImage.sprite = AssetBundlesManager.getResourceSprite(i_SpriteName.ToString());
            tempImage.SetNativeSize();
            StaticAlnozaFunction.ToShowColor(tempImage);
        }
        else
        {
            // Without a sprite the image keeps its color and the hotspot keeps the caller's size,
            // so it still works as an invisible or tinted click area.
            tempImage.sprite = null;

            // 那就給一個暫時設定用的
            tempRect.sizeDelta = i_RectSize;
        }


        // 增加按鈕功能
        // 通常由外界呼叫需要
        tempButton.onClick.RemoveAllListeners();

        // Listeners are always cleared first, so an empty block name leaves the button doing
        // nothing when clicked.
        if (!string.IsNullOrEmpty(i_BlockName))
        {
            // 增加按鈕功能
            tempButton.onClick.AddListener(delegate ()
            {
                // The lambda captures i_flowchart and i_BlockName, so each click runs the names
                // given in the latest call.
                flowchartCommon.ExecuteBlock("對話遮罩開啟");
                // 開始flowchart流程
                i_flowchart.ExecuteBlock(i_BlockName);
            });
        }

        // 設定物件於前或於後
        switch (i_colliderObjectLayer)
        {
            case StageColliderObjectLayer.前面:
                // SetParent keeps the world position by default, so the localPosition set above is
                // recomputed against the new container. A layer value other than front or behind
                // leaves the current parent.
                this.tempRect.SetParent(charactersFront);
                break;
            case StageColliderObjectLayer.後面:
                this.tempRect.SetParent(charactersBehind);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 設定鼠標光標狀態
    /// </summary>
    /// <param name="i_Index"></param>
    /// <param name="i_stageColliderType"></param>
    /// <param name="i_cursorState"></param>
    public void setCursorState(int i_Index, StageColliderType i_stageColliderType, CursorManager.CursorState i_cursorState)
    {
        // No index check here, so the index must be valid for the group. Any group other than main
        // writes to the common arrays. The title text comes from CursorManager's name for the
        // state's integer value.
        if (i_stageColliderType == StageColliderType.主要)
        {
            cursorManagerSetMasterAr[i_Index].cursorState = i_cursorState;
            canvasSceneTitleShowMasterAr[i_Index].strTitleContent = CursorManager.instance.getCursorStateName((int)i_cursorState);
        }
        else
        {
            cursorManagerSetCommonAr[i_Index].cursorState = i_cursorState;
            canvasSceneTitleShowCommonAr[i_Index].strTitleContent = CursorManager.instance.getCursorStateName((int)i_cursorState);
        }
    }


    /// <summary>
    /// 進階設定
    /// </summary>
    public void setColliderData(Fungus.Flowchart i_flowchart, StageColliderType i_stageColliderType, StageColliderObjectLayer i_colliderObjectLayer, StageLibrary.ResourceSpriteName i_SpriteName, int i_Index, Fungus.Block i_Block, Vector2 i_Position, Vector3 i_Rotation, Vector2 i_RectSize, CursorManager.CursorState i_cursorState)
    {
        // Unlike setMasterColliderData, this version handles all three groups and sets cursor
        // state, rotation and a Block object rather than a block name.
        if (!this.checkColliderIndex(i_stageColliderType, i_Index))
        {
            return;
        }

        RectTransform l_Rect = null;
        Image l_Image = null;

        // Each branch also updates that hotspot's cursor state and title text, as setCursorState
        // does.
        if (i_stageColliderType == StageColliderType.主要)
        {
            l_Rect = rectMasterCollidersAr[i_Index];
            l_Image = imageMasterColliderAr[i_Index];

            cursorManagerSetMasterAr[i_Index].cursorState = i_cursorState;
            canvasSceneTitleShowMasterAr[i_Index].strTitleContent = CursorManager.instance.getCursorStateName((int)i_cursorState);
        }
        else if (i_stageColliderType == StageColliderType.共用)
        {
            l_Rect = rectCommonCollidersAr[i_Index];
            l_Image = imageCommonoColliderAr[i_Index];

            cursorManagerSetCommonAr[i_Index].cursorState = i_cursorState;
            canvasSceneTitleShowCommonAr[i_Index].strTitleContent = CursorManager.instance.getCursorStateName((int)i_cursorState);
        }
        else if (i_stageColliderType == StageColliderType.人物)
        {
            l_Rect = rectCharacterCollidersAr[i_Index];
            l_Image = imageCharacterColliderAr[i_Index];

            cursorManagerSetCharacterAr[i_Index].cursorState = i_cursorState;
            canvasSceneTitleShowCharacterAr[i_Index].strTitleContent = CursorManager.instance.getCursorStateName((int)i_cursorState);
        }
        
        // 位置設定
        if (i_stageColliderType == StageColliderType.人物)
        {
            // Character hotspots take a world position, while main and common hotspots are placed
            // relative to their current parent.
            l_Rect.position = i_Position;
        }
        else
        {
            l_Rect.localPosition = i_Position;
        }

        // 設定按鈕
        addColliderButtonOnClick(i_stageColliderType, i_Index, i_flowchart, i_Block);

        // 角度
        l_Rect.transform.eulerAngles = i_Rotation;

        // 按鈕尺寸
        l_Rect.sizeDelta = i_RectSize;

        // 按鈕圖片顯示
        if (i_SpriteName != StageLibrary.ResourceSpriteName.無)
        {
            // Size resolution with a sprite: a non-zero i_RectSize wins, for example (120, 40)
            // gives a 120x40 hotspot, while Vector2.zero falls back to SetNativeSize and the
            // sprite's pixel size.
            l_Image.sprite = AssetBundlesManager.getResourceSprite(i_SpriteName.ToString());

            //　提供尺寸要用提供的尺寸
            if (i_RectSize != Vector2.zero)
            {
                l_Rect.sizeDelta = i_RectSize;
            }
            else
            {
                l_Image.SetNativeSize();
            }
            
        }
        else
        {
            // Without a sprite the given size stays, even when it is zero.
            l_Image.sprite = null;

            // 那就給一個暫時設定用的
            l_Rect.sizeDelta = i_RectSize;
        }

        // 設定物件於前或於後
        switch (i_colliderObjectLayer)
        {
            // Reparenting keeps the world position and rotation just set, so the local values
            // change under the new container.
            case StageColliderObjectLayer.前面:
                l_Rect.SetParent(charactersFront);
                break;
            case StageColliderObjectLayer.後面:
                l_Rect.SetParent(charactersBehind);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 增加按鈕的功能
    /// </summary>
    /// <returns></returns>
    public bool addColliderButtonOnClick(StageColliderType i_stageColliderType, int i_Index, Fungus.Flowchart i_flowchart, Fungus.Block i_Block)
    {
        // No range check, so callers pass an index already validated, as setColliderData does.
        Button l_Button = null;

        // 先判斷哪個id 是用來做什麼的
        if (i_stageColliderType == StageColliderType.主要)
        {
            l_Button = buttonsMasterColliderAr[i_Index];
        }
        else if (i_stageColliderType == StageColliderType.共用)
        {
            l_Button = buttonsCommonColliderAr[i_Index];
        }
        else if (i_stageColliderType == StageColliderType.人物)
        {
            l_Button = buttonsCharacterColliderAr[i_Index];
        }


        // 通常由外界呼叫需要
        l_Button.onClick.RemoveAllListeners();

        // The old listeners are already gone at this point, so a null block leaves the button with
        // no click action and reports false.
        if (i_Block == null)
        {
            return false;
        }
        else
        {
            // 設定按鈕功能
            l_Button.onClick.AddListener(delegate ()
            {
                // Same two-step click as in setMasterColliderData: the fixed block on the common
                // flowchart runs first, then the given Block.
                flowchartCommon.ExecuteBlock("對話遮罩開啟");
                i_flowchart.ExecuteBlock(i_Block);
            });
        }

        return true;
    }

    /// <summary>
    /// 隱藏點擊區顏色
    /// </summary>
    public void hideCollider(StageColliderType i_stageColliderType, int i_Index)
    {
        // Hiding moves the hotspot to the shared hide position and doesn't change its color,
        // parent or active state.
        if (!this.checkColliderIndex(i_stageColliderType, i_Index))
        {
            return;
        }

        switch (i_stageColliderType)
        {
            case StageColliderType.主要:
                // The hide position is applied as a local position, so its meaning depends on the
                // parent the hotspot has at that moment.
                rectMasterCollidersAr[i_Index].localPosition = StaticFunctionEvbetec.s_positionHide;
                break;
            case StageColliderType.共用:
                rectCommonCollidersAr[i_Index].localPosition = StaticFunctionEvbetec.s_positionHide;
                break;
            case StageColliderType.人物:
                rectCharacterCollidersAr[i_Index].localPosition = StaticFunctionEvbetec.s_positionHide;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// 設定點擊區顏色
    /// </summary>
    public void setColorAndAlpha(StageColliderType i_stageColliderType, int i_Index, Color color, float i_fAlpha = 0)
    {
        if (!this.checkColliderIndex(i_stageColliderType, i_Index))
        {
            return;
        }
        // The alpha argument always overwrites the color's own alpha, and its default of 0 makes
        // the hotspot fully transparent unless a value is passed. Character hotspots fall through
        // to the default branch and are left unchanged.
        color.a = i_fAlpha;
        switch (i_stageColliderType)
        {
            case StageColliderType.主要:
                imageMasterColliderAr[i_Index].color = color;
                break;
            case StageColliderType.共用:
                imageCommonoColliderAr[i_Index].color = color;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// 播放控制物件淡出淡入
    /// </summary>
    public void playColliderFadingAnimation(StageColliderType i_StageColliderType, int i_Index, float i_fSpeed = 0.5f, float i_fDelay = 0, float i_fAlpha = 0, Ease i_Ease = Ease.InSine)
    {
        if (!this.checkColliderIndex(i_StageColliderType, i_Index))
        {
            return;
        }

        Image l_TempImage = null;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                l_TempImage = imageMasterColliderAr[i_Index];
                break;
            case StageColliderType.共用:
                l_TempImage = imageCommonoColliderAr[i_Index];
                break;
            default:
                return;
        }

        // i_fSpeed is the tween's duration in seconds. With the defaults the image's alpha goes
        // from its current value to 0 over 0.5 seconds, easing InSine.
        DOTween.ToAlpha(() => l_TempImage.color, tween => l_TempImage.color = tween, i_fAlpha, i_fSpeed).SetDelay(i_fDelay).SetEase(i_Ease).SetAutoKill(true);
    }

    /// <summary>
    /// 移動區塊位置
    /// </summary>
    public void moveCollider(StageColliderType i_StageColliderType, int i_Index, MoveDirection.Move i_hideTo, Vector3 i_MovePosition, float i_fSpeed, float i_fDelay, Ease i_Ease)
    {
        #region MyRegion

        // The start position comes from the stage rect, the target and the direction. The hotspot
        // jumps there, then tweens in local space to i_MovePosition. There is no range check, and
        // character hotspots return without moving.
        Vector3 l_startPosition = StaticAlnozaAnimation.GetTargetPosition(stageRectTransform, i_MovePosition, i_hideTo);
        RectTransform l_TempRectTransform;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                l_TempRectTransform = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                l_TempRectTransform = rectCommonCollidersAr[i_Index];
                break;
            default:
                return;
        }

        // 預設位置
        l_TempRectTransform.localPosition = l_startPosition;

        // 補間動畫跑起來了
        l_TempRectTransform.DOLocalMove(i_MovePosition, i_fSpeed, false).SetDelay(i_fDelay).SetEase(i_Ease).SetAutoKill(true);
        
        #endregion
    }

    /// <summary>
    /// 選轉動畫(要記得一起播放hp 增加的選轉動畫要一起共用同個 int DOTweenTimes)
    /// </summary>
    public void rotateCollider(bool i_bActive, int i_Index, StageColliderType i_StageColliderType, Vector3 i_EndValue, TurnAroundType i_TurnAroundType, float fSpeed, float i_fDelaySecond, int i_LoopCount, LoopType i_LoopType, Ease i_easing)
    {
        // 正負控制
        int l_Positive = i_TurnAroundType == TurnAroundType.左 ? 1 : -1;

        // The ID joins the prefix, the index and the enum member's name, for example index 2 in
        // the main group gives "RotateCollider_ID2" followed by that name. resetAllColliders
        // builds the same string, which lets it kill these tweens.
        string ID_Name = "RotateCollider_ID" + i_Index + i_StageColliderType;

        RectTransform rotateRecttransform;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                rotateRecttransform = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                rotateRecttransform = rectCommonCollidersAr[i_Index];
                break;
            default:
                return;
        }

        if (i_bActive)
        {
            // The end angles are flipped by the direction sign, with left giving +1 and any other
            // value -1. FastBeyond360 allows turns past 360 degrees, and a loop count of -1 loops
            // forever in DOTween until the ID is killed.
            rotateRecttransform.DORotate(i_EndValue * l_Positive, fSpeed, RotateMode.FastBeyond360).SetDelay(i_fDelaySecond).SetLoops(i_LoopCount, i_LoopType).SetEase(i_easing).SetId(ID_Name);
        }
        else
        {
            // Killing by ID stops the rotation wherever it is, without returning the hotspot to
            // its starting angle.
            DOTween.Kill(ID_Name);
        }
    }

    /// <summary>
    /// 移動至指定定點
    /// </summary>
    public void moveTo(int i_Index, StageColliderType i_StageColliderType, Vector3 i_StartValus, Vector3 i_EndValue, float fSpeed, float i_fDelaySecond, Ease i_easing)
    {
        RectTransform moveRecttransform;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                moveRecttransform = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                moveRecttransform = rectCommonCollidersAr[i_Index];
                break;
            default:
                return;
        }

        // The hotspot jumps to the start value first, so every call replays the whole move from
        // the same point. The tween doesn't carry an ID, so only the auto-kill on completion ends
        // it.
        moveRecttransform.localPosition = i_StartValus;
        moveRecttransform.DOLocalMove(i_EndValue, fSpeed, false).SetDelay(i_fDelaySecond).SetEase(i_easing).SetAutoKill(true);
    }

    /// <summary>
    /// 位置放大
    /// </summary>
    public void scaleTo(int i_Index, StageColliderType i_StageColliderType, Vector3 i_StartValus, Vector3 i_EndValue, float fSpeed, float i_fDelaySecond, Ease i_easing)
    {
        RectTransform scaleRecttransform;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                scaleRecttransform = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                scaleRecttransform = rectCommonCollidersAr[i_Index];
                break;
            default:
                return;
        }

        // Same pattern as moveTo, applied to localScale: snap to the start value, then tween to
        // the end value over fSpeed seconds.
        scaleRecttransform.localScale = i_StartValus;
        scaleRecttransform.DOScale(i_EndValue, fSpeed).SetDelay(i_fDelaySecond).SetEase(i_easing).SetAutoKill(true);
    }

    /// <summary>
    /// 等待指定秒數後終止補間動畫
    /// </summary>
    System.Collections.IEnumerator waitKillThisTweener(Tweener i_tweener, float i_waitSeconds)
    {
        // The wait uses scaled time, so time-scale changes stretch or shrink the effective shake
        // duration.
        yield return new WaitForSeconds(i_waitSeconds);
        // Rewind puts the tweened value back to where the tween started before Kill removes it, so
        // the object ends at its original spot.
        i_tweener.Rewind();
        i_tweener.Kill();
    }

    /// <summary>
    /// 抖動物件
    /// </summary>
    /// <param name="fVibratory">抖動範圍</param>
    /// <param name="fOffsetSpeed">偏移速度</param>
    /// <param name="fKillTime">抖動多久就死亡</param>
    /// <param name="i_easing">補間動畫</param>
    public void shakeYPosition(int i_Index, StageColliderType i_StageColliderType, float fVibratory, float fOffsetSpeed, float fKillTime, float i_fDelaySecond, Ease i_easing)
    {
        RectTransform shakeRecttransform;

        switch (i_StageColliderType)
        {
            case StageColliderType.主要:
                shakeRecttransform = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                shakeRecttransform = rectCommonCollidersAr[i_Index];
                break;
            default:
                return;
        }


        // The shake oscillates between the current local Y and a point fVibratory below it. For
        // example, Y of 100 with fVibratory 10 swings between 100 and 90, and each leg takes
        // fOffsetSpeed seconds.
        Vector3 targetPosition = shakeRecttransform.localPosition;
        float newPositionY;

        // 需要修改的位置
        newPositionY = targetPosition.y - fVibratory;

        // Loops of -1 with Yoyo never end on their own; the coroutine below is what stops the
        // tween.
        Tweener tweenKill = shakeRecttransform.DOLocalMoveY(newPositionY, fOffsetSpeed, false).SetDelay(i_fDelaySecond).SetLoops(-1, LoopType.Yoyo).SetEase(i_easing);
        // The delay is added so the shake runs about fKillTime seconds after it starts. With
        // fKillTime 2 and a delay of 0.5, the tween is rewound and killed 2.5 seconds after the
        // call.
        StartCoroutine(waitKillThisTweener(tweenKill, (fKillTime + i_fDelaySecond)));
    }

    /// <summary>
    /// 改變 點選物件 與 預設層級(RectTransform) 的Parent(charactersFront、charactersBehind)
    /// </summary>
    public void changeCollliderLayer(StageColliderType i_stageColliderType, StageColliderObjectLayer i_colliderObjectLayer, int i_Index)
    {
        // Only main and common choose a target. For any other group, tempRect keeps the hotspot
        // from the previous call that set it.
        switch (i_stageColliderType)
        {
            case StageColliderType.主要:
                tempRect = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                tempRect = rectCommonCollidersAr[i_Index];
                break;
        }

        // The world position is kept, so the hotspot stays where it is on screen while its draw
        // order follows the new container.
        switch (i_colliderObjectLayer)
        {
            case StageColliderObjectLayer.前面:
                this.tempRect.SetParent(charactersFront);
                break;
            case StageColliderObjectLayer.後面:
                this.tempRect.SetParent(charactersBehind);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 全部隱藏點擊區域、位置、殺死相關Tween動畫、
    /// 這樣做能簡單的初始化 
    /// </summary>
    public void resetAllColliders()
    {
        // Returns every hotspot to the hide position and reparents it under its original group
        // parent, undoing any front or behind layer choice.
        string ColliderRotate_ID_Name;
        RectTransform l_Rect;

        // Master
        for (int i = 0; i < this.rectMasterCollidersAr.Length; i++)
        {
            // The ID matches the one rotateCollider builds, so any looping rotation on this
            // hotspot is stopped.
            ColliderRotate_ID_Name = "RotateCollider_ID" + i + StageColliderType.主要;
            l_Rect = this.rectMasterCollidersAr[i];

            l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

            // 結構階層的重置
            l_Rect.transform.SetParent(this.colliderMaster);

            // ID獨立存在
            DOTween.Kill(ColliderRotate_ID_Name);
        }

        // Common
        for (int i = 0; i < this.rectCommonCollidersAr.Length; i++)
        {
            ColliderRotate_ID_Name = "RotateCollider_ID" + i + StageColliderType.共用;
            l_Rect = this.rectCommonCollidersAr[i];

            l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

            //結構階層的重置
            l_Rect.transform.SetParent(this.colliderCommon);

            // ID獨立存在
            DOTween.Kill(ColliderRotate_ID_Name);
        }

        // Character 因為在不同的舞台上都有所 ID "每個button 一定都會有的 ColliderRotate_ID_Name" 
        for (int i = 0; i < this.rectCharacterCollidersAr.Length; i++)
        {
            // Character hotspots are moved and reparented, but no rotation tween is killed for
            // them.
            l_Rect = this.rectCharacterCollidersAr[i];

            l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

            //結構階層的重置
            l_Rect.transform.SetParent(this.colliderChartacter);
        }
    }

    public void resetColliderToHideColliderType(HideColliderType i_hideColliderType)
    {
        string ColliderRotate_ID_Name;
        RectTransform l_Rect;

        // Resets a single group the same way resetAllColliders does for that group. An
        // unrecognized value resets all three.
        switch (i_hideColliderType)
        {
            case HideColliderType.主要物件隱藏:
                // Master
                for (int i = 0; i < this.rectMasterCollidersAr.Length; i++)
                {
                    ColliderRotate_ID_Name = "RotateCollider_ID" + i + StageColliderType.主要;
                    l_Rect = this.rectMasterCollidersAr[i];

                    l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

                    // 結構階層的重置
                    l_Rect.transform.SetParent(this.colliderMaster);

                    // ID獨立存在
                    DOTween.Kill(ColliderRotate_ID_Name);
                }
                break;
            case HideColliderType.共用物件隱藏:
                // Common
                for (int i = 0; i < this.rectCommonCollidersAr.Length; i++)
                {
                    ColliderRotate_ID_Name = "RotateCollider_ID" + i + StageColliderType.共用;
                    l_Rect = this.rectCommonCollidersAr[i];

                    l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

                    //結構階層的重置
                    l_Rect.transform.SetParent(this.colliderCommon);

                    // ID獨立存在
                    DOTween.Kill(ColliderRotate_ID_Name);
                }
                break;
            case HideColliderType.人物物件隱藏:
                // Character 因為在不同的舞台上都有所 ID "每個button 一定都會有的 ColliderRotate_ID_Name" 
                for (int i = 0; i < this.rectCharacterCollidersAr.Length; i++)
                {
                    l_Rect = this.rectCharacterCollidersAr[i];

                    l_Rect.localPosition = StaticFunctionEvbetec.s_positionHide;

                    //結構階層的重置
                    l_Rect.transform.SetParent(this.colliderChartacter);
                }
                break;
            default:
                // Falls back to the full reset, which covers all three groups.
                resetAllColliders();
                break;
        }

    }

    /// <summary>
    /// EditorScenePlaySetting 編輯器初始化使用
    /// </summary>
    public RectTransform EditorSetColliderData(StageColliderType i_stageColliderType, int i_Index)
    {
        // Hands the editor the live RectTransform of a main or common hotspot so it can be read or
        // adjusted directly.
        if (!this.checkColliderIndex(i_stageColliderType, i_Index))
        {
            // An out-of-range index returns a newly constructed RectTransform rather than null,
            // and the same applies to character and unknown groups below.
            return new RectTransform();
        }

        RectTransform l_tempRect;

        //"設定按鈕位置 下面是因為資源來源不同，所以調用的參數也不同，所以只有由此區分"
        switch (i_stageColliderType)
        {
            case StageColliderType.主要:
                l_tempRect = rectMasterCollidersAr[i_Index];
                break;
            case StageColliderType.共用:
                l_tempRect = rectCommonCollidersAr[i_Index];
                break;
            default:
                l_tempRect = new RectTransform();
                break;
        }

        return l_tempRect;
    }

    /// <summary>
    /// EditorScenePlaySetting 編輯器除錯使用 方便管理
    /// </summary>
    public void EditorDebugImageColor()
    {
        // Clears every sprite and tints each group with a fixed translucent color of its own, main
        // first, then red for common and blue for character, so overlapping hotspots can be told
        // apart in the editor.
        for (int i = 0; i < imageMasterColliderAr.Length; i++)
        {
            imageMasterColliderAr[i].color = new Color32(0, 255, 79, 70);
            imageMasterColliderAr[i].sprite = null;
        }

        // Color.red and Color.blue are copied into the local, so setting alpha to 0.3 doesn't
        // change the built-in colors.
        Color l_TempColor = Color.red;
        l_TempColor.a = 0.3f;

        for (int i = 0; i < imageCommonoColliderAr.Length; i++)
        {
            imageCommonoColliderAr[i].color = l_TempColor;
            imageCommonoColliderAr[i].sprite = null;
        }

        l_TempColor = Color.blue;
        l_TempColor.a = 0.3f;

        for (int i = 0; i < imageCharacterColliderAr.Length; i++)
        {
            imageCharacterColliderAr[i].color = l_TempColor;
            imageCharacterColliderAr[i].sprite = null;
        }
    }

    /// <summary>
    /// EditorScenePlaySetting 編輯器除錯使用 方便管理
    /// </summary>
    public void EditorDebugColliderPosition(StageColliderType i_stageColliderType, int i_Index, Vector3 i_rectPosition, Vector3 i_rectRotate, Vector3 i_rectSize)
    {
        //"設定按鈕位置 下面是因為資源來源不同，所以調用的參數也不同，所以只有由此區分"
        //先判斷哪個id 是用來做什麼的
        if (i_stageColliderType == StageColliderType.主要)
        {
            // Same placement rules as setColliderData, but without a range check. Character
            // hotspots take a world position, the others a local one. The Vector3 size drops its z
            // when assigned to sizeDelta.
            tempRect = rectMasterCollidersAr[i_Index];
        }
        else if (i_stageColliderType == StageColliderType.共用)
        {
            tempRect = rectCommonCollidersAr[i_Index];
        }
        else if (i_stageColliderType == StageColliderType.人物)
        {
            tempRect = rectCharacterCollidersAr[i_Index];
        }

        // 位置設定
        if (i_stageColliderType == StageColliderType.人物)
        {
            tempRect.position = i_rectPosition;
        }
        else
        {
            tempRect.localPosition = i_rectPosition;
        }

        // 角度
        tempRect.transform.eulerAngles = i_rectRotate;

        // 按鈕尺寸
        tempRect.sizeDelta = i_rectSize;
    }
}
