/*
 * Forwards float time offsets to the stage title's CanvasTimeAndWeather, for UI events that pass a
 * single float.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTimeAndWeatherAddTime : MonoBehaviour
{
    public void addTimeMinutes(float i_fAdd)
    {
        CanvasStageTitle.instance.canvasTimeAndWeather.addTimeMinutes(i_fAdd);
    }

    public void addTimeHours(float i_fAdd)
    {
        CanvasStageTitle.instance.canvasTimeAndWeather.addTimeHours(i_fAdd);
    }
}
