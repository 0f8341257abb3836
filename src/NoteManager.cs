/*
 * Keeps one NoteManager alive across scenes, owning the player's notes and the paged panel that
 * shows them. At Start it rebuilds the notes from the asset names saved in
 * SettingsOverScenes.NoteDataNameList, and addNote adds more at runtime, each built as a NoteData
 * from its asset. A Normal note turns Miss once its end time is behind the game clock, checked
 * when it is added and in onDateTimeNow, and turns Done through its done flag. show opens the
 * panel at a page. setPage, loadPage and loadNoteData then sort the list, fill the item slots and
 * select the page's first note, and hideAnimation closes the panel after its tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoteManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first NoteManager to wake; a later copy destroys its own GameObject in
    /// checkSingleton.
    /// </summary>
    public static NoteManager instance;

    [Tooltip("筆記資料")]
    [SerializeField]
    private NoteAssetBundlesManager noteAssetBundlesManager;

    [Tooltip("筆記推播通知")]
    [SerializeField]
    private NoteNotification noteNotification;

    /// <summary>
    /// Slots of one page, so the array's length is the page size. Awake renames each slot to its
    /// index, and showSelectedNoteDataFromTransform parses that name back.
    /// </summary>
    [Tooltip("筆記物件")]
    [SerializeField]
    private NoteItem[] noteItemAr;

    [Tooltip("舞台背景")]
    public Image imageStageBackground;

    /// <summary>
    /// Indexed by (int)Target, so it needs an entry for each of the 17 Target values, 0 to 16.
    /// </summary>
    [Tooltip("目標圖示")]
    public Sprite[] spriteTargetIconAr;

    /// <summary>
    /// Indexed by (int)Source, whose values run 0 to 16 and 31 to 43, so it needs 44 entries. A
    /// null entry makes the source image transparent.
    /// </summary>
    [Tooltip("來源圖示")]
    public Sprite[] spriteSourceIconAr;

    [Tooltip("來源圖示顯示")]
    public Image imageSource;

    [Tooltip("狀態圖示: 0 = Done, 1 = Miss")]
    public Sprite[] spriteStateAr;

    [Tooltip("狀態圖示顯示")]
    public Image imageState;

    [Tooltip("開始日期")]
    public Text textStartDate;

    [Tooltip("開始時間")]
    public Text textStartTime;

    [Tooltip("舞台描述")]
    public Text textStageInformation;

    [Tooltip("筆記描述")]
    public Text textInformation;

    [Tooltip("選項群組")]
    public ToggleGroup toggleGroup;

    [Tooltip("顯示選取框，用陣列是因為，顯示選取框可能分別在此物件上層、下層，所以至少要拆成兩個父物件")]
    public Transform[] transformSelectAr;

    /// <summary>
    /// [0] steps back and [1] steps forward; loadPage hides the first on page 0 and the second on
    /// the last page.
    /// </summary>
    [Tooltip("換頁按鈕")]
    public Button[] buttonPageAr = new Button[2];

    [Tooltip("頁數")]
    public Text textPage;

    /// <summary>
    /// Zero-based page now shown.
    /// </summary>
    int iPageNow = 0;
    /// <summary>
    /// Pages needed for the current note count; initialize raises a result of 0 to 1.
    /// </summary>
    int iPageCount = 0;
    bool bPageTurnable = true;

    [Tooltip("偏移變換，用來在 Editor 隱藏不顯示")]
    public RectTransform rectTransformOffset;
    [Tooltip("主面板動畫")]
    public DialogMoveAnimation mainAnimation;
    [Tooltip("滾動條，可以不設")]
    public Scrollbar scrollbar;

    /// <summary>
    /// True from show until hideAnimation; each of the two returns at once when the panel is
    /// already in the state it would set.
    /// </summary>
    bool bShowing;

    /// <summary>
    /// Built once in Awake from mainAnimation.speed, so a later change to that speed does not
    /// change the hide delay.
    /// </summary>
    WaitForSeconds waitTweenOver;

    /// <summary>
    /// In start-time order only after loadNoteData sorts it; addNote appends at the end.
    /// </summary>
    List<NoteData> noteDataList = new List<NoteData>();

    /// <summary>
    /// Null marks an empty slot for NoteItem.setData; a NoteData starts as Normal and moves to Done
    /// or Miss.
    /// </summary>
    public enum NoteState
    {
        Null = -1,
        Normal,
        Done,
        Miss
    }

    /// <summary>
    /// Values index spriteTargetIconAr.
    /// </summary>
    public enum Target
    {
        不明 = 0,
        貓,
        明里優香,
        苗香環,
        北川亞希子,
        深田未來,
        佐佐木純,
        吉田詩織,
        渡邊奈奈,
        菅野響子,
        大澤光一,
        車站,
        清水集團,
        蛋黃神社,
        吃的地方,
        自然環境,
        百貨公司
    }

    /// <summary>
    /// The explicit values leave 17 to 30 unused; the values index spriteSourceIconAr.
    /// </summary>
    public enum Source
    {
        不明 = 0,
        明里優香 = 1,
        苗香環,
        北川亞希子,
        深田未來,
        佐佐木惠理,
        佐佐木純,
        麻里桃子,
        小倉優步,
        松田喬,
        百川亞美,
        吉田詩織,
        渡邊奈奈,
        西崎麻衣,
        石橋愛海,
        菅野響子,
        水野明日香,

        清水三郎 = 31,
        清水英俊,
        大澤光一,
        福山聖人,
        川津若葉,
        鈴木瑪莉亞,
        竹野慎吾,
        西城日正,
        森岡青渚,
        日高圓,
        熊谷千鶴,
        小柳真椰,

        神社住持 = 43
    }

    /// <summary>
    /// Raised with true as show begins, and with false only after the hide tween has waited out.
    /// </summary>
    public EventSenderT<bool> eventShowing = new EventSenderT<bool>();
    public EventSenderT<int> eventNewPageShowed = new EventSenderT<int>();
    int iNewPageShowed = -1;

    /// <summary>
    /// Returns true when this object is, or becomes, the single instance; the first one also
    /// survives scene loads. A second copy destroys its GameObject and reports false.
    /// </summary>
    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else
        {
            if (instance == this)
            {
                return true;
            }

            Destroy(gameObject);
            return false;
        }
    }

    private void Awake()
    {
        // Returning here keeps a destroyed duplicate from running the setup below.
        if (!checkSingleton())
        {
            return;
        }

        // Brings the panel back from the offset that hides it in the Editor, so it can be shown at
        // runtime.
        rectTransformOffset.localPosition = Vector3.zero;

        waitTweenOver = new WaitForSeconds(mainAnimation.speed);

        // Set up here because initialize, run from Start, looks up note assets through this
        // manager.
        noteAssetBundlesManager.doAwake();

        int iIndex = 0;
        // Slot names become 0, 1, 2 and so on, following the array order.
        foreach (var tmpItem in noteItemAr)
        {
            tmpItem.name = iIndex.ToString();
            ++iIndex;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        initialize();
    }

    /// <summary>
    /// Swaps out the saved name list and re-adds each name, so addNote's own Add rebuilds the list.
    /// A repeated name is skipped, and a name whose asset lookup returns null is dropped; saved
    /// names 5020, 5020 and one without an asset leave only 5020.
    /// </summary>
    void initialize()
    {
        List<string> tmpNoteDataNameList = SettingsOverScenes.instance.NoteDataNameList;
        SettingsOverScenes.instance.NoteDataNameList = new List<string>();
        for (int iIndex = 0, iLength = tmpNoteDataNameList.Count; iIndex < iLength; ++iIndex)
        {
            addNote(tmpNoteDataNameList[iIndex]);
        }

        // With 7 notes and 3 slots this is ceil(2.33) = 3 pages. With no notes it is 0, raised to
        // 1 so the label reads 1 / 1 and setPage(0) passes its range check.
        iPageCount = Mathf.CeilToInt((float)noteDataList.Count / noteItemAr.Length);
        if (iPageCount == 0)
        {
            iPageCount = 1;
        }
    }

    /// <summary>
    /// Ignores a name already in noteDataList or one with no asset. The name is saved to
    /// SettingsOverScenes only after the asset is found. The note is marked Miss if its end is
    /// already behind the game clock, and the notification shows its target icon.
    /// </summary>
    public void addNote(string i_strName)
    {
        if (noteDataList.FindIndex(item => item.strSourceFlag == i_strName) != -1)
        {
            return;
        }

        NoteDataAsset noteDataAsset = noteAssetBundlesManager.getNoteDataFromAssetName(i_strName);
        if (noteDataAsset == null)
        {
            return;
        }

        SettingsOverScenes.instance.NoteDataNameList.Add(i_strName);

        NoteData tmpNoteData = noteDataAsset.ToNoteData();
        if (checkNoteStateMiss(tmpNoteData, CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow))
        {
            tmpNoteData.noteState = NoteState.Miss;
        }

        noteDataList.Add(tmpNoteData);
        // There is at least one note at this point, so the result is at least 1.
        iPageCount = Mathf.CeilToInt((float)noteDataList.Count / noteItemAr.Length);
        noteNotification.show(spriteTargetIconAr[(int)tmpNoteData.target]);
    }

    /// <summary>
    /// Marks the first note whose strDoneFlag matches as Done, and only while it is still Normal. A
    /// missed note stays Miss, and a second note with the same flag is left alone.
    /// </summary>
    public void setNoteStateDoneFromFlag(string i_strDoneFlag)
    {
        var tmpNoteData = noteDataList.Find(item => item.strDoneFlag == i_strDoneFlag);
        if (tmpNoteData == null)
        {
            return;
        }

        if (tmpNoteData.noteState != NoteState.Normal)
        {
            return;
        }

        tmpNoteData.noteState = NoteState.Done;
    }

    /// <summary>
    /// Names already added are skipped by addNote's duplicate check, so this can run more than
    /// once.
    /// </summary>
    public void debugAddNoteAll()
    {
        addNote("5020");
        addNote("5030");
        addNote("5040");
        addNote("5060");
        addNote("5070");
        addNote("5080");
        addNote("5090");
        addNote("5100");
        addNote("5110");
        addNote("5120");
        addNote("5130");
        addNote("5140");
        addNote("5150");
        addNote("5160");
        addNote("5210");
        addNote("296");
    }

    /// <summary>
    /// Removes the note from both the runtime list and the saved names, so the next initialize does
    /// not rebuild it.
    /// </summary>
    public void debugRemoveNoteData(string i_strName)
    {
        var tmpNoteData = noteDataList.Find(item => item.strSourceFlag == i_strName);
        if (tmpNoteData == null)
        {
            return;
        }

        SettingsOverScenes.instance.NoteDataNameList.Remove(i_strName);
        noteDataList.Remove(tmpNoteData);
    }

    /// <summary>
    /// Clears the saved names together with the notes, so neither comes back when initialize runs
    /// again.
    /// </summary>
    public void removeNoteDataAll()
    {
        SettingsOverScenes.instance.NoteDataNameList = new List<string>();
        noteDataList = new List<NoteData>();
    }

    /// <summary>
    /// Only the x component is read, taken as the zero-based page.
    /// </summary>
    void onPageNow(Vector2Int i_page)
    {
        iPageNow = i_page.x;
        loadPage();
    }

    /// <summary>
    /// Shows the page one-based over the count, then hides the page buttons at the ends. For page 0
    /// of 3 the label is 1 / 3 and only the forward button shows; with a single page both buttons
    /// are hidden.
    /// </summary>
    void loadPage()
    {
        textPage.text = string.Format("{0} / {1}", (iPageNow + 1).ToString(), iPageCount);

        buttonPageAr[0].gameObject.SetActive(iPageNow != 0);
        buttonPageAr[1].gameObject.SetActive(iPageNow != iPageCount - 1);
        loadNoteData();
    }

    /// <summary>
    /// Sorts every note by start time, then by end time on a tie, and fills one page of slots from
    /// the page's global index range. With 4 notes, 3 slots and page 1, indices 3 to 5 are visited:
    /// slot 0 gets note 3, and slots 1 and 2 are emptied.
    /// </summary>
    void loadNoteData()
    {
        noteDataList.Sort(delegate (NoteData a, NoteData b)
        {
            if (a.dateTimeStart == b.dateTimeStart)
            {
                return a.dateTimeEnd.CompareTo(b.dateTimeEnd);
            }

            return a.dateTimeStart.CompareTo(b.dateTimeStart);
        });

        for (int iIndexNoteItem = iPageNow * noteItemAr.Length, iIndexNoteItemEnd = iIndexNoteItem + noteItemAr.Length;
            iIndexNoteItem < iIndexNoteItemEnd; ++iIndexNoteItem)
        {
            if (iIndexNoteItem < noteDataList.Count)
            {
                setNoteItem(iIndexNoteItem, noteDataList[iIndexNoteItem]);
            }
            else
            {
                setNoteItem(iIndexNoteItem, null);
            }

        }

        // Selects the page's first note. On an empty page the index is out of range, so the panel
        // shows its no-note text.
        showSelectedNoteData(iPageNow * noteItemAr.Length);
    }

    /// <summary>
    /// i_iIndex is a global note index; the modulo maps it to its slot on the page.
    /// </summary>
    void setNoteItem(int i_iIndex, NoteData i_data)
    {
        if (i_data == null)
        {
            noteItemAr[i_iIndex % noteItemAr.Length].setData(NoteState.Null, null);
        }
        else
        {
            noteItemAr[i_iIndex % noteItemAr.Length].setData(i_data.noteState, spriteTargetIconAr[(int)i_data.target]);
        }
    }

    /// <summary>
    /// Turns a clicked slot into a global index: slot 1 on page 2 with 3 slots gives 2 * 3 + 1 = 7.
    /// A name that does not parse gives -1, and nothing happens.
    /// </summary>
    public void showSelectedNoteDataFromTransform(Transform i_transform)
    {
        int iIndex = StaticFunctionEvbetec.intTryParse(i_transform.name);
        if (iIndex == -1)
        {
            return;
        }

        showSelectedNoteData(iPageNow * noteItemAr.Length + iIndex);
    }

    /// <summary>
    /// Fills the detail area for the note at global index i_iIndex. An index outside noteDataList
    /// instead hides the selection frames, makes the three images transparent and shows the no-note
    /// text.
    /// </summary>
    public void showSelectedNoteData(int i_iIndex)
    {
        bool bNoNoteData = false;

        if (i_iIndex < 0 || i_iIndex >= noteDataList.Count)
        {
            bNoNoteData = true;
        }

        for (int iIndex = 0, iLength = transformSelectAr.Length; iIndex < iLength; ++iIndex)
        {
            if (bNoNoteData)
            {
                transformSelectAr[iIndex].localScale = Vector3.zero;
            }
            else
            {
                transformSelectAr[iIndex].localScale = Vector3.one;
                // Each selection frame moves onto the chosen note's slot.
                transformSelectAr[iIndex].position = noteItemAr[i_iIndex % noteItemAr.Length].transform.position;
            }
        }

        if (bNoNoteData)
        {
            imageStageBackground.color = new Color(0, 0, 0, 0);
            imageSource.color = new Color(0, 0, 0, 0);
            imageState.color = new Color(0, 0, 0, 0);
        }
        else
        {
            // Uses background variant 0 of the note's stage; a null sprite makes the image
            // transparent.
            imageStageBackground.sprite = FungusManager.getStageBackground(
                StageLibrary.getStageBackgroundName(noteDataList[i_iIndex].stage, 0));
            if (imageStageBackground.sprite == null)
            {
                imageStageBackground.color = new Color(0, 0, 0, 0);
            }
            else
            {
                imageStageBackground.color = Color.white;
            }

            imageSource.sprite = spriteSourceIconAr[(int)noteDataList[i_iIndex].source];
            if (imageSource.sprite == null)
            {
                imageSource.color = new Color(0, 0, 0, 0);
            }
            else
            {
                imageSource.color = Color.white;
            }

            // Normal shows no state mark; Done and Miss use spriteStateAr entries 0 and 1.
            switch (noteDataList[i_iIndex].noteState)
            {
                case NoteState.Normal:
                    imageState.color = new Color(0, 0, 0, 0);
                    break;
                case NoteState.Done:
                    imageState.color = Color.white;
                    imageState.sprite = spriteStateAr[0];
                    break;
                case NoteState.Miss:
                    imageState.color = Color.white;
                    imageState.sprite = spriteStateAr[1];
                    break;
                // A Null state ends the method here, so the texts below keep their previous
                // values.
                default:
                    return;
            }
        }

        // The date is shown as MM/dd and the time as HH:mm followed by Start; both are empty when
        // no note is selected.
        textStartDate.text = !bNoNoteData ? noteDataList[i_iIndex].dateTimeStart.ToString("MM/dd") : string.Empty;
        textStartTime.text = !bNoNoteData
            ? string.Format("{0} Start", noteDataList[i_iIndex].dateTimeStart.ToString("HH:mm"))
            : string.Empty;
        textStageInformation.text = !bNoNoteData ? string.Format("") : string.Empty;

        if (bNoNoteData)
        {
            textInformation.text = "目前沒有任何筆記。";
        }
        else if (noteDataList[i_iIndex].bShowEndTimeInInformation)
        {
            // Three lines: start date and time followed by ～, then end date and time, then the
            // note text. Date and time are joined by a full-width space.
            textInformation.text = string.Format("{0}～\n{1}\n{2}",
                string.Format("{0}　{1}", noteDataList[i_iIndex].dateTimeStart.ToString("yyyy/MM/dd"),
                    noteDataList[i_iIndex].dateTimeStart.ToString("HH:mm")),
                string.Format("{0}　{1}", noteDataList[i_iIndex].dateTimeEnd.ToString("yyyy/MM/dd"),
                    noteDataList[i_iIndex].dateTimeEnd.ToString("HH:mm")),
                noteDataList[i_iIndex].strInformation);
        }
        else
        {
            // Same layout without the end line.
            textInformation.text = string.Format("{0}～\n{1}",
                string.Format("{0}　{1}", noteDataList[i_iIndex].dateTimeStart.ToString("yyyy/MM/dd"),
                    noteDataList[i_iIndex].dateTimeStart.ToString("HH:mm")),
                noteDataList[i_iIndex].strInformation);
        }
    }

    /// <summary>
    /// Called with a game time; each Normal note whose end is before it becomes Miss. Done and Miss
    /// notes stay as they are.
    /// </summary>
    public void onDateTimeNow(System.DateTime i_dateTime)
    {
        for (int iIndex = 0, iLength = noteDataList.Count; iIndex < iLength; ++iIndex)
        {
            if (checkNoteStateMiss(noteDataList[iIndex], i_dateTime))
            {
                noteDataList[iIndex].noteState = NoteState.Miss;
            }
        }
    }

    /// <summary>
    /// The comparison is strict: a note ending at 23:59 is still Normal when the clock reads
    /// exactly 23:59.
    /// </summary>
    bool checkNoteStateMiss(NoteData i_data, System.DateTime i_dateTime)
    {
        return i_data.noteState == NoteState.Normal && i_data.dateTimeEnd < i_dateTime;
    }

    /// <summary>
    /// 顯示并可以換頁，可以反復呼叫
    /// </summary>
    public void showLastPage()
    {
        // iPageCount - 1 is the last zero-based page, which is page 0 when all notes fit on one
        // page.
        show(iPageCount - 1, true, true);
    }

    public void show(int i_iPage)
    {
        show(i_iPage, true, true);
    }

    /// <summary>
    /// 顯示并可以換頁，但是不可以反復呼叫
    /// </summary>
    /// <param name="i_iPage"></param>
    public void show_Unrepeatable(int i_iPage)
    {
        show(i_iPage, true, false);
    }

    /// <summary>
    /// 更新筆記并且只顯示那一頁，關閉時會從動畫消失
    /// </summary>
    /// <param name="i_iPage"></param>
    public void showOnlyOnePage(int i_iPage)
    {
        show(i_iPage, false, true);
    }

    /// <summary>
    /// 更新筆記并且只顯示那一頁，但是關閉時會直接消失
    /// </summary>
    /// <param name="i_iPage"></param>
    public void showOnlyOnePage_Unrepeatable(int i_iPage)
    {
        show(i_iPage, false, false);
    }
    /// <summary>
    /// Opens the panel at i_iPage unless it is already showing; eventShowing fires before the page
    /// loads. An out-of-range page makes setPage return early, so the panel opens with the content
    /// it showed before.
    /// </summary>
    public void show(int i_iPage, bool i_bPageTurnable, bool i_bRepeatable)
    {
        if (bShowing)
        {
            return;
        }

        bShowing = true;
        eventShowing.DoSomething(bShowing);

        if (scrollbar != null)
        {
            // Puts the scrollbar at value 1 each time the panel opens.
            scrollbar.value = 1;
        }

        iPageNow = i_iPage;
        setPage(iPageNow, i_bPageTurnable, false);
        mainAnimation.setActive(true);
    }

    /// <summary>
    /// bShowing is cleared at once, so show can run again while the close tween plays;
    /// eventShowing(false) follows after the tween time.
    /// </summary>
    public void hideAnimation()
    {
        if (!bShowing)
        {
            return;
        }

        bShowing = false;
        StartCoroutine(waitAndHide());
    }

    IEnumerator waitAndHide()
    {
        mainAnimation.setActive(false);
        yield return waitTweenOver;
        eventShowing.DoSomething(bShowing);
    }

    /// <summary>
    /// Moves relative to the current page, such as -1 or +1; setPage's range check drops a step
    /// past either end.
    /// </summary>
    public void addPage(int i_iAdd)
    {
        setPage(iPageNow + i_iAdd, true, true);
    }

    public void setPage(int i_iPage)
    {
        setPage(i_iPage, true, false);
    }

    public void setOnlyOnePage(int i_iPage)
    {
        setPage(i_iPage, false, false);
    }

    /// <summary>
    /// Ignores pages outside 0 to iPageCount - 1, then loads the page. The page label's parent goes
    /// to its place when turning is allowed, or to the off-screen hide position otherwise.
    /// </summary>
    public void setPage(int i_iPage, bool i_bPageTurnable, bool i_bTween)
    {
        if (i_iPage >= iPageCount || i_iPage < 0)
        {
            return;
        }

        bPageTurnable = i_bPageTurnable;
        iPageNow = i_iPage;
        loadPage();
        if (bPageTurnable)
        {
            textPage.transform.parent.localPosition = Vector3.zero;
        }
        else
        {
            textPage.transform.parent.localPosition = StaticFunctionEvbetec.s_positionHide;
        }
    }
}
