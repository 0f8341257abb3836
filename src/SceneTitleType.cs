/// <summary> CanvasStageTitle 的顯示模式: 場景標題、時間天氣與返回鈕 </summary>
public enum SceneTitleType
{
    AllShow,
    ShowSceneTitleAndHideTimeAndWeather,
    HideSceneTitleAndShowTimeAndWeather,
    AllShowExceptBackBtn,
    AllHide,
}
