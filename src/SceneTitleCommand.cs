/*
 * Shows or hides the scene title on CanvasStageTitle. The show mode passes the chosen title type
 * and the current stage, read from SettingsOverScenes, as text. The hide mode, like any other mode
 * value, passes AllHide with empty strings. The block continues at once in every case.
 */
using UnityEngine;
using Fungus;

//底下這行會在指令列表建立新的分類與新的指令
[CommandInfo("Ralsadex","SceneTitleActive","天氣時間控制板")]

//加上組件 
[AddComponentMenu("")]

public class SceneTitleCommand : Command
{
    //模式
    [SerializeField] public SceneTitleTypeCommand sceneTitleTypeCommand;

    //時間型態
    [SerializeField] public SceneTitleType sceneTitleType;

    //建構式
    public SceneTitleCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        switch(sceneTitleTypeCommand)
        {
            case SceneTitleTypeCommand.顯示:
                // The title text is the current stage converted to a string, and the second string
                // is left empty.
                CanvasStageTitle.instance.setActive(true,sceneTitleType,SettingsOverScenes.instance.StageNow.ToString(), string.Empty, false, false);
                break;
            
            case SceneTitleTypeCommand.隱藏:

                // Hiding ignores sceneTitleType and always sends AllHide.
                CanvasStageTitle.instance.setActive(false, SceneTitleType.AllHide, string.Empty, string.Empty, true, true);

                break;

            default:

                // An unlisted mode behaves exactly like hide.
                CanvasStageTitle.instance.setActive(false, SceneTitleType.AllHide, string.Empty, string.Empty, true, true);

                break;
        }


        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        // The label shows sceneTitleType even in hide mode, where OnEnter does not use it.
        return sceneTitleType.ToString();
    }

    public override Color GetButtonColor()
    {
        return new Color32(186, 255, 189, 255);
    }
}
