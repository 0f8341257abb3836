// Witch shop, backpack and save slots (issue 10): the scenes' objects built as the scenes have them; the tests call what
// the scenes' buttons call. The goods come from StreamingAssets/StandaloneWindows/commodity and items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact registers the scenes it needs, loads them through SceneManager and then calls what the
/// buttons would; purchases are checked through the save file Test.sav.
/// </summary>
public class ShopTests : GameTest
{
    CanvasStageTitle title; CommonDialogAction common;
    WitchShopDialog dialog; CommodityManager manager; CommodityBuy buy; ShopDescriptionPlane desc; CommodityDisplay prefab;
    /// <summary>
    /// Set by deferred builders and scene factories, so these are null until a load or an engine
    /// step has run them.
    /// </summary>
    PackageAnimation pack; InventoryTabsController inv; Toggle[] toggles; TabsSelectBroder broder;

    public ShopTests()
    {   // statics left by an earlier test's run
        // The asset-bundle managers keep their bundle in static fields; clearing them makes each
        // fact load the goods again instead of reusing a bundle from an earlier fact.
        foreach (var (t, f) in new[] { (typeof(WitchShopAssetBundlesManager), "assetBundleCommodity"), (typeof(PackageAssetBundlesManager), "assetBundleItems") })
            t.GetField(f, All).SetValue(null, null);
    }

    /// <summary>
    /// Each scale animation gets a child plane named after it; the buy popup puts its texts on that
    /// plane.
    /// </summary>
    static ScaleEnlargeAnimation Scale(string n, Transform p) { var s = C<ScaleEnlargeAnimation>(n, p); s.rectTransformPlane = R(n + "Plane", s.transform); return s; }
    /// <summary>
    /// The back button lives on the title canvas that outlives scenes, so it is the same button in
    /// every scene.
    /// </summary>
    void Back() => title.backButton.onClick.Invoke();
    /// <summary>
    /// Lists the saved items as id x count, for example "1x4,2x2"; with no save file the load gives
    /// null, and this would then throw.
    /// </summary>
    static string Saved() => string.Join(",", FileSaveLoadJson.Load<Savedata>("Savedata", "Test.sav").commodityItemDataList.Select(d => d.iId + "x" + d.iCount));

    // the objects that live across scenes (DontDestroyOnLoad singletons)
    void Persistent() => Engine.Defer(() =>
    {
        // Built on the next engine step, which Load's run provides, so these objects exist before
        // the scene's own objects look for them.
        var cv = R("CanvasStageTitle", null, 1920, 1080);
        title = cv.gameObject.AddComponent<CanvasStageTitle>();
        title.rectCanvas = cv; title.rectTitleContent = R("TitleContent", cv); title.rectTimeAndWeather = R("TimeAndWeather", cv);
        title.rectBackBtn = R("Back", cv); title.backButton = title.rectBackBtn.gameObject.AddComponent<Button>();
        // Set writes non-public fields that the scene code reads.
        title.textTitle = C<Text>("Title", cv); title.textContent = C<Text>("Content", cv); Set(title, "transformHide", cv);
        var fade = C<Image>("FadeBlackScreen"); fade.gameObject.AddComponent<FadeBlackScreen>(); Set(fade.GetComponent<FadeBlackScreen>(), "imageFadeBlackScreen", fade);
        C<SettingsOverScenes>("SettingsOverScenes");
        common = C<CommonDialogAction>("CommonDialog");
        common.buttonConfirm = C<Button>("Confirm", common.transform); common.buttonClose = C<Button>("Close", common.transform);
        common.rectConfirm = (RectTransform)common.buttonConfirm.transform; common.rectClose = (RectTransform)common.buttonClose.transform;
        common.textTitle = C<Text>("Title", common.transform); common.textContent = C<Text>("Content", common.transform);
        // The common dialog opens and closes through this private scale animation.
        Set(common, "ScaleEnlargeAnimation", Scale("Dialog", common.transform));
    });

    // SceneWitchShop / SceneSpaewifeShop: 4 category panels holding the 9 commodity tabs, the buy popup, the prefab "Commodity"
    void Shop(Type sceneType, string name)
    {
        prefab = C<CommodityDisplay>("Commodity");
        prefab.textTitleName = C<Text>("Name", prefab.transform); prefab.textPrice = C<Text>("Price", prefab.transform); prefab.imageIcon = C<Image>("Icon", prefab.transform);
        // The shop loads its goods from the "commodity" bundle and instantiates this prefab for
        // each good.
        Engine.RegisterPrefab("commodity", "Commodity", prefab.gameObject);
        // The factory runs each time the scene is loaded, so a second visit gets new objects and
        // the fields point at the newest ones.
        Engine.RegisterScene(name, 3, () =>
        {
            var cv = R("Canvas", null, 1920, 1080);
            var show = C<CanvasStageTitleShow>("StageTitleShow", cv);
            dialog = C<WitchShopDialog>("WitchShopDialog", cv); manager = C<CommodityManager>("CommodityManager", cv); buy = C<CommodityBuy>("CommodityBuy", cv);
            var groups = Enumerable.Range(0, 4).Select(i => C<CanvasGroup>("Plane" + i, dialog.transform)).ToArray();
            dialog.canvasGroupPlanes = groups; dialog.transformPlane = groups.Select(g => g.transform).ToArray();
            // Tabs 0–1 sit in plane 0, tabs 2–4 in plane 1, tabs 5–6 in plane 2 and tabs 7–8 in
            // plane 3.
            manager.tabsContent = new[] { 0, 0, 1, 1, 1, 2, 2, 3, 3 }.Select((p, i) => Go("Tab" + i, groups[p].transform, typeof(GridLayoutGroup), typeof(ContentSizeFitter))).ToArray();
            dialog.transformBg = R("Bg", cv); dialog.commodityManager = manager; dialog.canvasSceneTitleShow = show;
            // The dialog and the buy logic share one popup animation, so either can open or close
            // the popup.
            dialog.commodityBuyAnimation = buy.scaleAnimation = Scale("BuyPopup", cv);
            var popup = buy.scaleAnimation.rectTransformPlane;
            buy.imageIcon = C<Image>("Icon", popup); buy.textDescript = C<Text>("Descript", popup); buy.textPrice = C<Text>("Price", popup);
            buy.textCount = C<Text>("Count", popup); buy.textTitleName = C<Text>("Name", popup);
            manager.transformCommodityBorder = R("CommodityBorder", cv); manager.commodityBuy = buy;
            var bundles = C<WitchShopAssetBundlesManager>("AssetBundles"); bundles.commodityManager = manager;
            var buttons = C<ButtonArrayMoveAnimation>("CategoryButtons", cv); buttons.rectButtons = Enumerable.Range(0, 4).Select(i => R("Category" + i, buttons.transform)).ToArray();
            var witch = Scale("WitchDescription", cv);
            desc = C<ShopDescriptionPlane>("ShopDescription", witch.rectTransformPlane);
            desc.textDesription = C<Text>("Text", desc.transform); desc.textTitleName = C<Text>("Name", desc.transform); desc.imageCommodityIcon = C<Image>("Icon", desc.transform);
            var scene = Go(name, null, sceneType).GetComponent(sceneType);
            Set(scene, "witchShopDialog", dialog); Set(scene, "buttonArrayAnimationMove", buttons);
            Set(scene, "scaleEnlargeAnimationWitchDescription", witch); Set(scene, "witchShopAssetBundlesManager", bundles);
            // Only SceneWitchShop has a title-show field.
            if (scene is SceneWitchShop w) w.canvasSceneTitleShow = show;
        });
    }

    // the backpack (PackageManager) as the BigMap scene has it: 4 tabs (all, 消耗品, 道具, 特殊道具) switched by toggles
    void BigMap() => Engine.RegisterScene("BigMap", 1, () =>
    {
        var cv = R("CanvasBackpack", null, 1920, 1080);
        pack = C<PackageAnimation>("Package", cv); pack.canvasPosition = cv; pack.canvasSceneTitleShow = C<CanvasStageTitleShow>("StageTitleShow", cv);
        pack.moveLeftContent = R("DescriptContent", pack.transform); pack.scaleIcon = R("ScaleIcon", pack.moveLeftContent);
        pack.rectTransformTabsPanel = R("TabsPanel", pack.transform, 800, 600); pack.rectTransformBg = R("Bg", cv);
        inv = C<InventoryTabsController>("Inventory", pack.rectTransformTabsPanel); inv.packageAnimation = pack;
        inv.rectTransformPanels = Enumerable.Range(0, 4).Select(i => R("Panel" + i, inv.transform)).ToArray();
        inv.gameObjectContents = inv.rectTransformPanels.Select(p => Go("Content", p, typeof(GridLayoutGroup), typeof(ContentSizeFitter))).ToArray();
        inv.gridLayoutGroupActiveThis = C<GridLayoutGroupActive>("Grids", inv.transform);
        inv.gridLayoutGroupActiveThis.gridLayoutGroups = inv.gameObjectContents.Select(g => g.GetComponent<GridLayoutGroup>()).ToArray();
        inv.gridLayoutGroupActiveThis.contentSizeFitters = inv.gameObjectContents.Select(g => g.GetComponent<ContentSizeFitter>()).ToArray();
        var d = inv.descriptionPanelDisplay = C<DescriptionPanelDisplay>("Description", pack.moveLeftContent);
        d.imageIcon = C<Image>("Icon", d.transform); d.textTitle = C<Text>("Title", d.transform); d.textDescription = C<Text>("Text", d.transform);
        var item = C<ItemDisplay>("Item"); item.textCount = C<Text>("Count", item.transform); item.imageIcon = C<Image>("Icon", item.transform);
        // Each backpack slot is made from this item prefab.
        inv.gameObjectItem = Engine.AsPrefab(item.gameObject);
        var group = C<ToggleGroup>("Tabs", pack.rectTransformTabsPanel);
        toggles = inv.toggles = Enumerable.Range(0, 4).Select(i => C<Toggle>("Tab" + i, group.transform)).ToArray();
        // The first toggle starts on so the "all" tab is the one shown.
        toggles[0].isOn = true;
        broder = C<TabsSelectBroder>("TabsSelectBroder", group.transform); broder.selectBroder = R("SelectBroder", toggles[0].transform);
        broder.tabTitles = toggles.Select(t => t.transform).ToArray();
        // k is copied per loop pass so each listener switches its own tab; the listener acts only
        // when its toggle turns on, not on the one that turns off.
        for (int i = 0; i < 4; i++) { int k = i; toggles[i].group = group; toggles[i].onValueChanged.AddListener(on => { if (on) { inv.setActive(k); broder.changeSelectBroderToIndex(k); } }); }
        var pm = C<PackageManager>("PackageManager"); pm.packageAssetBundlesManager = C<PackageAssetBundlesManager>("PackageAssetBundles");
        pm.packageAnimation = pack; pm.inventoryTabsController = inv;
    });

    string[] Goods(int tab) => manager.tabsContent[tab].GetComponentsInChildren<CommodityDisplay>().Select(c => c.textTitleName.text).ToArray();
    /// <summary>
    /// Single throws when no good, or more than one, has the name.
    /// </summary>
    CommodityDisplay Good(string name) => manager.tabsContent.SelectMany(t => t.GetComponentsInChildren<CommodityDisplay>()).Single(c => c.textTitleName.text == name);
    /// <summary>
    /// A slot reads as name plus its count text, such as "星星糖x5".
    /// </summary>
    string[] Slots(int tab) => inv.gameObjectContents[tab].GetComponentsInChildren<ItemDisplay>().Select(i => i.strItemName + i.textCount.text).ToArray();
    /// <summary>
    /// The load is asynchronous; one second of running lets it finish and the scene start.
    /// </summary>
    void Load(string scene, LoadSceneMode mode = LoadSceneMode.Additive) { SceneManager.LoadSceneAsync(scene, mode); Engine.Run(1f); }

    [Fact]
    public void WitchShopPlacesGoodsBuysTwoAndBackGoesToBigMapWhereTheBackpackShowsThem()
    {
        Persistent(); Shop(typeof(SceneWitchShop), "WitchShop"); BigMap();
        Load("WitchShop");
        // Each good sits in the tab its asset names.
        Assert.Equal(new[] { "見面禮包" }, Goods(0)); Assert.Equal(new[] { "星星糖" }, Goods(3));
        Assert.Equal(new[] { "飛天掃帚" }, Goods(4)); Assert.Equal(new[] { "魔女日記" }, Goods(5));
        Assert.Equal("道具購買", title.textContent.text);

        dialog.setTweenerIndex(0); dialog.setActive(true); Engine.Run(0.5f);   // category button 禮包
        Assert.Equal(Vector3.zero, dialog.transformPlane[0].localPosition); Assert.Equal(1f, dialog.canvasGroupPlanes[0].alpha);
        Assert.Equal("禮包", title.textTitle.text);
        Good("見面禮包").OnPointerClick(); Engine.Run(0.6f);
        // A popup scaled to one is open.
        Assert.Equal(Vector3.one, buy.scaleAnimation.rectTransformPlane.localScale);
        // The selection border moves under the clicked good.
        Assert.Equal(Good("見面禮包").transform, manager.transformCommodityBorder.parent);
        // Two at 300 each give 600.
        buy.onCommodityAddorLessCount(true);
        Assert.Equal(("見面禮包", "2", "600"), (buy.textTitleName.text, buy.textCount.text, buy.textPrice.text));
        buy.onClickBuy(); Engine.Run(0.6f);
        // The gift pack saves item 1 four times and item 2 twice; the popup closes after the
        // purchase.
        Assert.Equal("1x4,2x2", Saved()); Assert.False(buy.scaleAnimation.b_active);
        Back(); Engine.Run(0.5f);                                               // closes the panel
        Assert.Equal(0f, dialog.canvasGroupPlanes[0].alpha);

        dialog.setTweenerIndex(1); dialog.setActive(true); Engine.Run(0.5f);   // category button 道具
        Good("星星糖").OnPointerClick(); Engine.Run(0.6f);
        Back(); Engine.Run(0.6f);                                               // closes the popup only
        Assert.False(buy.scaleAnimation.b_active); Assert.Equal(1f, dialog.canvasGroupPlanes[1].alpha);
        Good("星星糖").OnPointerClick(); buy.onClickBuy(); Engine.Run(0.6f);
        // One more 星星糖 brings item 1 from 4 to 5.
        Assert.Equal("1x5,2x2", Saved());
        Back(); Engine.Run(0.5f);
        Assert.Equal(0f, dialog.canvasGroupPlanes[1].alpha);
        dialog.onBackClick(); Engine.Run(0.5f);                                 // nothing open: to BigMap
        // A destroyed Unity object compares as false, so the shop's objects are gone after the
        // scene change.
        Assert.Equal("BigMap", SceneManager.GetActiveScene().name); Assert.False(dialog);
        // The backpack reads the save made in the shop.
        Assert.Equal(new[] { "星星糖x5", "飛天掃帚x2" }, Slots(0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SecondShopVisitPlacesTheGoodsAgain()
    {
        Persistent(); Shop(typeof(SceneWitchShop), "WitchShop"); Shop(typeof(SceneSpaewifeShop), "SpaewifeShop"); BigMap();
        // The first shop is visited and left, so the second load of the goods meets a bundle that
        // has already been used.
        Load("WitchShop"); dialog.onBackClick(); Engine.Run(0.5f);
        Load("SpaewifeShop");
        Assert.Equal(new[] { "見面禮包" }, Goods(0)); Assert.Equal(new[] { "魔女日記" }, Goods(5));
        // Looks a good up by its asset name and shows its name and description.
        desc.init("Broom");
        Assert.Equal(("飛天掃帚", "魔女的必需品"), (desc.textTitleName.text, desc.textDesription.text));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CountButtonsRepeatWhenHeldAfterHalfASecondAndKeepTheCountIn1To99()
    {
        Persistent(); Shop(typeof(SceneWitchShop), "WitchShop"); Load("WitchShop");
        Good("星星糖").OnPointerClick();
        // The button is held; 0.45 s is still below the half second before repeating starts.
        buy.onCommodityDownAddorLessCount(true); Engine.Run(0.45f);
        Assert.Equal("1", buy.textCount.text);
        Engine.Run(0.2f);
        // Once the half second has passed, the count climbs; the range allows for frame timing.
        Assert.InRange(int.Parse(buy.textCount.text), 2, 5);
        // Six seconds held go far past the top, and the count stops at 99; a further add keeps it
        // there, and 99 at 30 each give 2970.
        Engine.Run(6f); buy.onCommodityUpAddorLessCount(); buy.onCommodityAddorLessCount(true);
        Assert.Equal(("99", "2970"), (buy.textCount.text, buy.textPrice.text));
        // The same with minus stops at 1, priced 30.
        buy.onCommodityDownAddorLessCount(false); Engine.Run(6f); buy.onCommodityUpAddorLessCount();
        buy.onCommodityAddorLessCount(false);
        Assert.Equal(("1", "30"), (buy.textCount.text, buy.textPrice.text));
        buy.onClickBuy();
        // With no save file before, one 星星糖 saves item 1 once.
        Assert.Equal("1x1", Saved());
    }

    [Fact]
    public void BackpackShowsOneSlotPerItemFiltersByTypeAndDescribesTheClickedItem()
    {
        // A save holding items 1, 2 and 3 is written before BigMap loads, so the backpack starts
        // from it.
        FileSaveLoadJson.Save(new Savedata(new List<CommodityItemData> { new(1, 5), new(2, 2), new(3, 1) }), "Savedata", "Test.sav");
        Persistent(); BigMap(); Load("BigMap", LoadSceneMode.Single);
        Assert.Equal(new[] { "星星糖x5", "飛天掃帚x2", "魔女日記x1" }, Slots(0));
        pack.setActive(true); Engine.Run(0.5f);                                 // the backpack button
        Assert.Equal(("背包", Vector3.zero), (title.textTitle.text, pack.transform.localPosition));
        toggles[1].isOn = true;
        // Tab 1 holds only 星星糖, and the selection border moves under its toggle.
        Assert.Equal(new[] { "星星糖x5" }, Slots(1)); Assert.Equal(toggles[1].transform, broder.selectBroder.parent);
        // The chosen panel comes to the middle while the others are moved to the hiding position.
        Assert.Equal(Vector3.zero, inv.rectTransformPanels[1].localPosition); Assert.Equal(StaticFunctionEvbetec.s_positionHide, inv.rectTransformPanels[0].localPosition);
        toggles[3].isOn = true; Assert.Equal(new[] { "魔女日記x1" }, Slots(3));
        toggles[0].isOn = true; Assert.Equal(3, Slots(0).Length);
        // The second slot in the "all" tab is 飛天掃帚.
        inv.gameObjectContents[0].GetComponentsInChildren<ItemDisplay>()[1].onPointerClick(); Engine.Run(0.5f);
        Assert.Equal(("飛天掃帚", "魔女的必需品"), (inv.descriptionPanelDisplay.textTitle.text, inv.descriptionPanelDisplay.textDescription.text));
        Assert.True(pack.checkDescriptActive()); Assert.Equal(Vector3.one, pack.scaleIcon.localScale);
        Back(); Engine.Run(0.5f);
        // One back closes the description and hides the backpack.
        Assert.False(pack.checkDescriptActive()); Assert.Equal(StaticFunctionEvbetec.s_positionHide, pack.transform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SaveSlotsConfirmThroughTheCommonDialogAndSavedataManagerDeletesSaves()
    {
        // Set by the scene factory when SaveData loads.
        SaveDataAnimationManager screen = null; SaveDataController slots = null; SavedataManager deleter = null;
        Persistent();
        Engine.RegisterScene("SaveData", 5, () =>
        {
            var cv = R("CanvasSave", null, 1920, 1080);
            screen = C<SaveDataAnimationManager>("SaveAnimation", cv); screen.canvasSceneTitleShow = C<CanvasStageTitleShow>("StageTitleShow", cv);
            var move = screen.saveAnimation = C<DialogMoveAnimation>("SaveDialog", cv); move.rectCanvas = cv; move.rectPanel = R("Panel", move.transform);
            slots = C<SaveDataController>("SaveData", move.rectPanel); slots.tContentParent = slots.transform;
            slots.gridLayoutGroupActive = C<GridLayoutGroupActive>("Grid", slots.transform);
            slots.gridLayoutGroupActive.gridLayoutGroups = new[] { slots.gameObject.AddComponent<GridLayoutGroup>() }; slots.gridLayoutGroupActive.contentSizeFitters = new ContentSizeFitter[0];
            var slot = Go("Slot", null, typeof(SaveDataDisplay), typeof(Button)).GetComponent<SaveDataDisplay>(); slot.imageMask = C<Image>("Mask", slot.transform);
            slot.textSceneName = C<Text>("Scene", slot.transform); slot.textGameDate = C<Text>("GameDate", slot.transform); slot.textSaveDate = C<Text>("SaveDate", slot.transform);
            slot.textMoney = C<Text>("Money", slot.transform); slot.textNumbering = C<Text>("Numbering", slot.transform);
            slots.gSaveDataObject = Engine.AsPrefab(slot.gameObject);
            C<SaveDataManager>("SaveDataManager").saveDataController = slots;
            deleter = C<SavedataManager>("SavedataManager");
        });
        // The clock is added to the title canvas on the next step, ahead of the scene load.
        Engine.Defer(() => { var clock = title.canvasTimeAndWeather = C<CanvasTimeAndWeather>("Clock", title.transform); clock.textDate = C<Text>("Date", clock.transform); clock.textTime = C<Text>("Time", clock.transform); });
        Load("SaveData");
        // Stage, date and money are set after loading, so they are read when a slot is saved, not
        // when the screen is built.
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.臥室; title.canvasTimeAndWeather.DateTimeNow = new DateTime(2018, 10, 8, 9, 45, 0); PlayerPrefs.SetInt("money", 12);
        var shown = slots.tContentParent.GetComponentsInChildren<SaveDataDisplay>();
        // Three slots, all masked because none holds a save.
        Assert.Equal(3, shown.Length); Assert.All(shown, s => Assert.True(s.imageMask.enabled));
        screen.setActive(true); Engine.Run(0.5f);
        Assert.Equal(("存檔", Vector3.zero), (title.textTitle.text, screen.saveAnimation.transform.localPosition));
        shown[1].GetComponent<Button>().onClick.Invoke();
        Assert.True(common.getActive()); Assert.Equal("存檔", common.textTitle.text);
        Back(); Assert.False(common.getActive());                              // back closes the dialog first
        // Confirming saves into slot 2 and unmasks it.
        shown[2].GetComponent<Button>().onClick.Invoke(); common.buttonConfirm.onClick.Invoke();
        Assert.Equal(new[] { true, true, false }, shown.Select(s => s.imageMask.enabled)); Assert.False(common.getActive());
        // Twelve hours on and a new stage, so slot 0 gets a different save from slot 2.
        SettingsOverScenes.instance.StageNow = StageLibrary.Stage.公寓; title.canvasTimeAndWeather.addTimeHours(12);
        shown[0].GetComponent<Button>().onClick.Invoke(); common.buttonConfirm.onClick.Invoke();
        string Slot(SaveDataDisplay d) => string.Join("|", d.textSceneName.text, d.textGameDate.text, d.textMoney.text, d.textNumbering.text);
        // Slot 0 holds the later save, slot 1 stays empty, and slot 2 the earlier one; the last
        // field is the slot number counted from one.
        var saved = new[] { "公寓|2018年10月8日 星期一 21:45|12|1", "|||", "臥室|2018年10月8日 星期一 09:45|12|3" };
        Assert.Equal(saved, shown.Select(Slot)); Assert.Equal(DateTime.Now.Year.ToString(), shown[2].textSaveDate.text.Substring(0, 4));
        Back(); Engine.Run(0.5f);
        Assert.Equal(StaticFunctionEvbetec.s_positionHide, screen.saveAnimation.transform.localPosition);
        SceneManager.UnloadSceneAsync("SaveData"); Engine.Run(1f); Load("SaveData");   // the screen built again reads the slots back
        shown = slots.tContentParent.GetComponentsInChildren<SaveDataDisplay>();
        // The reloaded screen reads the same slots and masks back.
        Assert.Equal(saved, shown.Select(Slot)); Assert.Equal(new[] { false, true, false }, shown.Select(s => s.imageMask.enabled));

        FileSaveLoadJson.Save(new Savedata(), "Savedata", "Test.sav"); FileSaveLoadJson.Save(new Savedata(), "Savedata", "Other.sav");
        // Deleting a file that is not there adds no exception, as the last check shows.
        deleter.deleteSavedata("Test.sav"); deleter.deleteSavedata("Missing.sav");
        Assert.Null(FileSaveLoadJson.Load<Savedata>("Savedata", "Test.sav")); Assert.NotNull(FileSaveLoadJson.Load<Savedata>("Savedata", "Other.sav"));
        deleter.deleteSavedataDirectory();
        // The whole Savedata folder is gone after the directory delete.
        Assert.False(Directory.Exists(Path.Combine(DataPath, "Savedata")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoodWithoutTabOrItemsNeitherHidesTheRestNorLeavesThePopupOpen_EmptyBackpackShowsNothing()
    {
        Persistent(); Shop(typeof(SceneWitchShop), "WitchShop"); BigMap(); Load("WitchShop");
        var odd = ScriptableObject.CreateInstance<CommodityAsset>();       // tab left at Error, no items
        odd.TitleName = "?"; odd.ItemDatas = new CommodityItemData[0];
        // Candy is placed a second time beside the odd good.
        manager.configurItemsToContentParter(new[] { odd, WitchShopAssetBundlesManager.getCommodityAssetData("Candy") }, prefab.gameObject);
        // Tab 3 now holds the scene's 星星糖 and this one; the odd good did not clear it.
        Assert.Equal(new[] { "星星糖", "星星糖" }, Goods(3));
        var oddShown = UnityEngine.Object.FindObjectsOfType<CommodityDisplay>().Single(c => c.CommodityAsset == odd);
        oddShown.OnPointerClick(); buy.onClickBuy(); Engine.Run(0.6f);
        // Buying a good with no items closes the popup and writes no save.
        Assert.False(buy.scaleAnimation.b_active); Assert.Null(FileSaveLoadJson.Load<Savedata>("Savedata", "Test.sav"));
        // The popup is left open on purpose, and the scene change that follows must still happen.
        oddShown.OnPointerClick(); buy.onClickBuy();
        dialog.onBackClick(); Engine.Run(0.5f);
        // With no save, the "all" tab and tab 2 of the backpack are both empty.
        Assert.Empty(Slots(0)); inv.setActive(2); Assert.Empty(Slots(2));
        Assert.Empty(Engine.Exceptions);
    }
}
