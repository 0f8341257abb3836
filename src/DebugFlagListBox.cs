///<summary>
///玩家情報列表
///</summary>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a debug list with one button per flag ID and keeps each button's color in step with
/// SettingsOverScenes.instance.PlayerFlagDictionary: red once the ID is added through
/// addDebugPlayerFlag, white once it is removed or reset. Clicking a button toggles its ID through
/// switchPlayerFlag. Game code can also set or clear flags through addDebugPlayerFlag and
/// removeDebugPlayerFlag, which change the dictionary even when the list is off or the ID has no
/// button.
/// </summary>
public class DebugFlagListBox : MonoBehaviour
{
    /// <summary>
    /// When false, doStart destroys ScrollViewFlag and the build, toggle and reset methods return
    /// at once. The add and remove methods still change the flag dictionary but skip all button
    /// coloring.
    /// </summary>
    public bool isOpenDebug = false;
    /// <summary>列表顯示</summary>
    public Transform contentPrent = null;
    /// <summary>標記列表鈕</summary>
    public GameObject ScrollViewFlag;
    /// <summary>生成文字預製物件</summary>
    public GameObject insertText;
    /// <summary>刷新用</summary>
    public ContentSizeFitter contentSizeFitter;
    /// <summary>刷新用</summary>
    public VerticalLayoutGroup verticalLayoutGroup;
    /// <summary>額外加入列表的標記</summary>
    private string[] selectFlagMenuAr = new string[4] { "5170&1", "5170&2", "5170&3", "5170&4" };
    /// <summary>隱藏固定掛旗</summary>
    private string[] strMaskID = new string[3] { "-1", "-2", "-3" };

    /// <summary>
    /// Used as the size of both each button and its child text.
    /// </summary>
    public Vector2 sizeData = new Vector2(580, 30);
    /// <summary>存入Img</summary>
    private Dictionary<string, Image> debugFlagImage = new Dictionary<string, Image>();
    /// <summary>紀錄事件說明</summary>
    private Dictionary<string, string> debugEventName = new Dictionary<string, string>();

    /// <summary>
    /// Starts true, so the single toggle in doStart leaves the list hidden until the collapse
    /// button is pressed.
    /// </summary>
    private bool bActive = true;

    //取旗子維護
    private void addEventName()
    {
        // Filled with Dictionary.Add, so a repeated key in this table, or a second call to
        // addEventName, throws ArgumentException. IDs missing from this table are still listed,
        // just with an empty label.
        debugEventName.Add("5010", "春夢");
        debugEventName.Add("5020", "尋貓啟事");
        debugEventName.Add("5030", "優香和主角一同去找貓咪");
        debugEventName.Add("5040", "大澤光一尋貓啟事");
        debugEventName.Add("5050", "營業狀態");
        debugEventName.Add("5051", "上班狀態");
        debugEventName.Add("5060", "深田未來12點會去車站");
        debugEventName.Add("5070", "看到貓咪在清水集團牆上");
        debugEventName.Add("5080", "貓咪爬到清水集團牆上");
        debugEventName.Add("5090", "深田未來客戶還沒到");
        debugEventName.Add("5100", "有位漂亮的客人");
        debugEventName.Add("5110", "路過公園有注意到");
        debugEventName.Add("5120", "貓咪在翻垃圾桶");
        debugEventName.Add("5130", "佐佐木純發現貓咪叼魚骨頭");
        debugEventName.Add("5140", "搖滾啦！車站看到大肥貓啃魚骨頭");
        debugEventName.Add("5150", "看到貓咪被趕走，蛋黃神社看看");
        debugEventName.Add("5155", "簽名會");
        debugEventName.Add("5160", "麻衣說貓咪傍晚會出現在市中心");
        debugEventName.Add("5170", "罐頭事件");
        debugEventName.Add("5170&1", "貓罐頭");
        debugEventName.Add("5170&2", "谷關罐頭");
        debugEventName.Add("5170&3", "老虎罐頭");
        debugEventName.Add("5170&4", "恐龍罐頭");
        debugEventName.Add("5171", "喜歡散步");
        debugEventName.Add("5180", "有發現貓咪很值錢");
        debugEventName.Add("5190", "在豪華飯店看到貓咪");
        debugEventName.Add("5200", "在公園遇見");
        debugEventName.Add("5210", "最討厭貓咪了毫無所獲優香建議去海邊看看");
        debugEventName.Add("5220", "貓咪躲在角落發冷");
        debugEventName.Add("5230", "錯誤罐頭（1）");
        debugEventName.Add("5240", "錯誤罐頭（2）");
        debugEventName.Add("5250", "錯誤罐頭（3）");
        debugEventName.Add("5260", "沒拿到罐頭");
        debugEventName.Add("5270", "沒任何發現");
        debugEventName.Add("5280", "沒任何發現");
        debugEventName.Add("5290", "想求個御守");
        debugEventName.Add("101", "自言自語找貓");
        debugEventName.Add("106", "開小吃店很辛苦");
        debugEventName.Add("111", "Rock搖滾最棒");
        debugEventName.Add("116", "打工打工");
        debugEventName.Add("121", "想去神社");
        debugEventName.Add("126", "晚上要直播");
        debugEventName.Add("131", "覺得主角很混");
        debugEventName.Add("136", "希望能到聖母峰播新聞");
        debugEventName.Add("141", "下午要趕去百貨公司上班");
        debugEventName.Add("146", "昨天屁股被客人騷擾");
        debugEventName.Add("151", "百貨公司有一場自己的簽名會");
        debugEventName.Add("156", "要去海邊參加搖滾派對");
        debugEventName.Add("161", "很喜歡貓咪");
        debugEventName.Add("166", "出國回來");
        debugEventName.Add("171", "體質不好");
        debugEventName.Add("176", "要想企劃大型網路節目");
        debugEventName.Add("181", "貓咪什麼的最討人厭了");
        debugEventName.Add("186", "18點要去店裡");
        debugEventName.Add("191", "不能跟喜歡的人結婚很痛苦");
        debugEventName.Add("196", "有錢人什麼的最棒了");
        debugEventName.Add("201", "客人在飯店吐得到處都是");
        debugEventName.Add("206", "有看到貓咪嗎");
        debugEventName.Add("211", "覺得主角很有愛心");
        debugEventName.Add("216", "覺得主角想侵犯自己");
        debugEventName.Add("221", "覺得主角和優香兩人很登對");
        debugEventName.Add("226", "要去百貨公司補化妝品");
        debugEventName.Add("231", "小姐們真難管");
        debugEventName.Add("236", "技固帕的生啤");
        debugEventName.Add("241", "公關不好當");
        debugEventName.Add("246", "保持身材很辛苦");
        debugEventName.Add("251", "明天又要出國");
        debugEventName.Add("256", "希望可以出個人專輯");
        debugEventName.Add("261", "要當個知名網紅");
        debugEventName.Add("266", "媽媽不喜歡搖滾音樂");
        debugEventName.Add("271", "希望趕快畢業");
        debugEventName.Add("276", "出來買醬油");
        debugEventName.Add("281", "和深田未來關係不錯");
        debugEventName.Add("286", "覺得主角和優香感情很好");
        debugEventName.Add("291", "下午會去神社");
        debugEventName.Add("296", "下午五點去公園");
        debugEventName.Add("301", "去賣場買用品");
        debugEventName.Add("306", "希望遇上像主角那麼好的男生，貓咪在海邊");
        debugEventName.Add("311", "談起過去的事");
        debugEventName.Add("316", "和主角調情");
        debugEventName.Add("321", "覺得苗香環比自己優秀");
        debugEventName.Add("326", "希望主角也能那麼認真的對待自己");
        debugEventName.Add("331", "希望能夠與主角一起去蛋黃神社");
        debugEventName.Add("336", "失敗");
        debugEventName.Add("341", "失敗");
        debugEventName.Add("346", "失敗");
        debugEventName.Add("351", "明里優香提醒主角快去海邊");
        debugEventName.Add("356", "明里優香提醒主角快去海邊");
        debugEventName.Add("361", "失敗");
        debugEventName.Add("366", "失敗");
    }

    private void Awake()
    {
        addEventName();
    }

    /// <summary>切換列表顯示/隱藏</summary>
    public void switchActiveButtonCollapse()
    {
        // Returns before touching ScrollViewFlag, which doStart destroys when debugging is off.
        if (!isOpenDebug)
            return;

        // Flips the remembered state and the scroll view's active state together, so the two never
        // disagree.
        if (bActive)
        {
            bActive = false;
            ScrollViewFlag.SetActive(false);
        }
        else
        {
            bActive = true;
            ScrollViewFlag.SetActive(true);
        }
    }

    /// <summary>
    /// Entry point for the list. With debugging off it removes the scroll view and stops; otherwise
    /// it enables layout so the new buttons get arranged, builds them from the flowchart data, then
    /// toggles once to hide the list.
    /// </summary>
    public void doStart(Dictionary<int, int> i_Dictionaryflowchart)
    {
        if (!isOpenDebug)
        {
            Destroy(ScrollViewFlag);
            return;
        }

        // Both layout components must be on while the buttons are added so the content resizes and
        // stacks them; waitFrameEndGroup turns them back off.
        contentSizeFitter.enabled = true;
        verticalLayoutGroup.enabled = true;

        addDebugCheckBoxButton(i_Dictionaryflowchart);

        switchActiveButtonCollapse();
    }

    /// <summary>加檢查鍵，增加Debug鍵排列項目，讀取遊戲開頭的流程圖資料，增加道具接左所需的項目排列</summary>
    public void addDebugCheckBoxButton(Dictionary<int, int> i_Dictionaryflowchart)
    {
        if (!isOpenDebug)
            return;

        // Copies the int-keyed flowchart data into a string-keyed dictionary, adds the extra menu
        // keys, and creates one button per key in string order rather than numeric order, so
        // "1010" would sort before "106". Each button is registered in debugFlagImage with Add, so
        // a second call with the same keys throws.
        Dictionary<string, int> dictionaryOrder = new Dictionary<string, int>();
        foreach (var order in i_Dictionaryflowchart)
        {
            // Int keys are unique, so their strings are too; keys -1, -2 and -3 become "-1", "-2"
            // and "-3", which the mask check below skips.
            dictionaryOrder.Add(order.Key.ToString(),
                order.Value);
        }

        foreach (var order in selectFlagMenuAr)
        {
            // The extra keys contain '&', so no int key's string can equal them and this Add never
            // meets a duplicate.
            dictionaryOrder.Add(order, 0);
        }

        foreach (var item in dictionaryOrder.OrderBy(x => x.Key))
        {
            // Masked keys get no button and so cannot be toggled from the list.
            if (strMaskID.Contains(item.Key))
                continue;
            string strEventName = string.Empty;
            if (debugEventName.ContainsKey(item.Key))
            {
                strEventName = debugEventName[item.Key];
            }
            // One GameObject per key, named by the key, carrying the components a clickable UI
            // image needs.
            GameObject gameObjectLayer = new GameObject(item.Key,
                typeof(RectTransform),
                typeof(CanvasRenderer),
                typeof(Image),
                typeof(Button));

            var rect = gameObjectLayer.GetComponent<RectTransform>();
            var buttonComponent = gameObjectLayer.GetComponent<Button>();
            var image = gameObjectLayer.GetComponent<Image>();

            image.color = Color.white;
            // Each foreach iteration has its own item in C# 5 and later, so each lambda toggles
            // the key of its own button.
            buttonComponent.onClick.AddListener(() =>
            {
                string strFlowchartID = item.Key;
                switchPlayerFlag(strFlowchartID);
            });

            rect.sizeDelta = sizeData;

            // The label is a clone of the insertText prefab, which must carry a Text component; it
            // reads "key label", black and left-aligned.
            var gameObjectText = Instantiate(insertText);
            Text text = gameObjectText.GetComponent<Text>();
            RectTransform rect2 = gameObjectText.GetComponent<RectTransform>();

            rect2.localPosition = Vector3.zero;
            rect2.sizeDelta = sizeData;
            text.text = string.Format("{0} {1}", item.Key, strEventName);
            text.color = Color.black;
            text.alignment = TextAnchor.MiddleLeft;

            gameObjectText.transform.SetParent(gameObjectLayer.transform);
            // Parenting under contentPrent puts the button under the vertical layout group, which
            // stacks the buttons in the sorted order.
            gameObjectLayer.transform.SetParent(contentPrent);

            // debugFlagImage doubles as the set of IDs that have a button; add, remove and switch
            // check it before recoloring.
            debugFlagImage.Add(item.Key, image);
        }
    }

    /// <summary>
    /// Waits until the current frame has been laid out and then turns both layout components off,
    /// so the positions computed in that frame stay as they are.
    /// </summary>
    private IEnumerator waitFrameEndGroup()
    {
        yield return new WaitForEndOfFrame();
        contentSizeFitter.enabled = false;
        verticalLayoutGroup.enabled = false;
    }

    /// <summary>
    /// IDs without a button are ignored. Otherwise presence in PlayerFlagDictionary decides: a set
    /// flag is cleared and its button turns white, an unset one is added and turns red.
    /// </summary>
    private void switchPlayerFlag(string i_strFlowchartID)
    {
        if (!debugFlagImage.ContainsKey(i_strFlowchartID))
            return;

        if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(i_strFlowchartID))
        {
            removeDebugPlayerFlag(i_strFlowchartID);
        }
        else
        {
            addDebugPlayerFlag(i_strFlowchartID);
        }
    }

    /// <summary>打勾設置點亮標記不然就Debug按鈕</summary>
    public void addDebugPlayerFlag(string i_strFlowchartID)
    {
        // Without a button for the ID, or with debugging off, the flag is added with value 0 only
        // if missing, and NoteManager is told to mark notes done on every call. With a button, an
        // already set flag returns before anything happens, so notes are marked only on the first
        // set; otherwise the button turns red before the flag is added. Player calls this with a
        // trigger object's name for StayTheSame scenes.
        if (!isOpenDebug || !debugFlagImage.ContainsKey(i_strFlowchartID))
        {
            if (!SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(i_strFlowchartID))
                SettingsOverScenes.instance.PlayerFlagDictionary.Add(i_strFlowchartID, 0);
            NoteManager.instance.setNoteStateDoneFromFlag(i_strFlowchartID);
            return;
        }

        var image = debugFlagImage[i_strFlowchartID];

        if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(i_strFlowchartID))
            return;

        image.color = Color.red;
        SettingsOverScenes.instance.PlayerFlagDictionary.Add(i_strFlowchartID, 0);

        NoteManager.instance.setNoteStateDoneFromFlag(i_strFlowchartID);
    }

    /// <summary>移除DEBUG按鈕</summary>
    public void removeDebugPlayerFlag(string i_strFlowchartID)
    {
        // Without a button or with debugging off it only removes the key; Dictionary.Remove on a
        // missing key returns false rather than throwing. With a button it turns the button white
        // and removes the key only when the key is present.
        if (!isOpenDebug || !debugFlagImage.ContainsKey(i_strFlowchartID))
        {
            SettingsOverScenes.instance.PlayerFlagDictionary.Remove(i_strFlowchartID);
            return;
        }

        var image = debugFlagImage[i_strFlowchartID];

        if (SettingsOverScenes.instance.PlayerFlagDictionary.ContainsKey(i_strFlowchartID))
        {
            image.color = Color.white;

            if (!SettingsOverScenes.instance.PlayerFlagDictionary.Remove(i_strFlowchartID))
                return;
        }
    }

    /// <summary>
    /// Turns every button white without touching the flag dictionary;
    /// SettingsOverScenes.resetPlayerFlag calls this right after replacing that dictionary.
    /// </summary>
    public void resetFlagListBox()
    {
        if (!isOpenDebug)
            return;

        foreach (var item in debugFlagImage)
        {
            item.Value.color = Color.white;
        }
    }
}
