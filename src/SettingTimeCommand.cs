/*
 * Adjusts the clock on CanvasStageTitle's canvasTimeAndWeather. In add mode it adds either hours
 * or minutes, chosen by addDateTimeType. In any other mode it sets an absolute hour and minute.
 * The block then continues at once.
 */
using UnityEngine;
using Fungus;

//底下這行會在指令列表建立新的分類與新的指令
[CommandInfo("Ralsadex","SettingTime","天氣時間控制板")]

//加上組件 
[AddComponentMenu("")]

public class SettingTimeCommand : Command
{
    //模式
    [SerializeField] public SettingTimeCommandType settingTimeCommandType;

    //時間
    [SerializeField] public int iHour;

    //分鐘
    [SerializeField] public int iMinute;

    //加入時間
    [SerializeField] public AddDateTimeType addDateTimeType = AddDateTimeType.分鐘;

    //建構式
    public SettingTimeCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        // In add mode only one field is used: 時 adds iHour and ignores iMinute, while 分鐘 adds
        // iMinute and ignores iHour. For example, 時 with iHour 2 adds two hours.
        if (settingTimeCommandType == SettingTimeCommandType.加入)
        {
            // Any other addDateTimeType value matches no case, so nothing is added.
            switch(addDateTimeType)
            {
                case AddDateTimeType.時:
                    CanvasStageTitle.instance.canvasTimeAndWeather.addTimeHours(iHour);
                 break;
                
                case AddDateTimeType.分鐘:
                    CanvasStageTitle.instance.canvasTimeAndWeather.addTimeMinutes(iMinute);
                break;
            }
        }

        else
        {
            // Every mode other than add sets the time outright from both iHour and iMinute.
            CanvasStageTitle.instance.canvasTimeAndWeather.settingTime(iHour, iMinute);
        }

        Continue();
    }

    //顯示在介面上的字串
    public override string GetSummary()
    {
        // Both values are shown even in add mode, where one of them is ignored.
        return string.Format("模式:{0} 時:{1} 分:{2}",settingTimeCommandType,iHour,iMinute);
    }

    public override Color GetButtonColor()
    {
        return new Color32(223,254,255,255);
    }
}
