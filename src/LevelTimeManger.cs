/*
 * Times the current round and keeps a best time per level and image. init_Time loads the record
 * for the key "level-image" (for example "2-5"), shows it, and stops and zeroes the clock.
 * doUpdate, called every frame, then adds scaled frame time while the timer is switched on.
 * WinnerSetTime saves the new time on a first clear or a faster clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class LevelTimeManger : MonoBehaviour
{

    float now_time;
    float height_time;
    string now_TimeStr;
    string hight_TimeStr;

    bool time_Flag;
    string keyName;

    GameManger gameManger;
    public int nowLevel;
    public int nowCGNmae;



    [Header("Show Object Time")]
    public Text text_Hight;
    public Text text_Now;
    public Text text_LevelName;
    public bool DebugSwitch;

    public void doAwake(GameManger gameManger)
    {
        this.gameManger = gameManger;
    }

    public void init_Time()
    {
        keyName = nowLevel + "-" + nowCGNmae;
        height_time = gameManger.GetLevelTime(keyName);

        // Zero means no stored record, so a placeholder is shown instead.
        if (height_time != 0)
        {
            // Format example: 75.5 seconds shows as "00 : 01 : 15.500".
            TimeSpan ts = TimeSpan.FromSeconds(height_time);
            hight_TimeStr
                = string.Format(
            "{0:D2} : {1:D2} : {2:D2}.{3:000}",
              ts.Hours, ts.Minutes, ts.Seconds,
              ts.Milliseconds);
            text_Hight.text = hight_TimeStr;
        }
        else
        {
            text_Hight.text = "-- : -- : --.---";
        }

       // The clock stays stopped after init; a caller must call TimeSwitch(true) to start it.
       TimeSwitch(false);
        ResetTime();
    }
    public void doUpdate()
    {
        if (time_Flag)
        {
            show_Now_time();
        }

        debugLogMessage();
    }

    public void TimeSwitch(bool whether)
    {
        time_Flag = whether;
    }

    public  void backTimeSwitch(bool whether)
    {
        // Only resumes or pauses a clock that has already counted, so it has no effect before the
        // first start.
        if (now_time != 0)
        {
            time_Flag = whether;
        }
    }

    public void ResetTime()
    {
        now_time = 0;
        text_Now.text = "00 : 00 : 00.000";

    }
    void show_Now_time()
    {
        // Time.deltaTime is scaled game time, so changing Time.timeScale changes the measured
        // time.
        now_time += Time.deltaTime;
        TimeSpan ts = TimeSpan.FromSeconds(now_time);
        now_TimeStr
            = string.Format(
        "{0:D2} : {1:D2} : {2:D2}.{3:000}",
          ts.Hours, ts.Minutes, ts.Seconds,
          ts.Milliseconds);
            text_Now.text = now_TimeStr;

    }

    public void WinnerSetTime()
    {
        // A first clear always saves and shows the "News" element; after that, only a faster,
        // non-zero time does. height_time is not refreshed here, so it only changes on the next
        // init_Time.
        if (height_time == 0)
        {
            DoozyUI.UIManager.ShowUiElement("News", "win");
            gameManger.SetLevelTime(keyName, now_time);
        }

        else if (now_time != 0 && now_time < height_time)
        {
            DoozyUI.UIManager.ShowUiElement("News", "win");
            gameManger.SetLevelTime(keyName, now_time);
        }
  
    }

    public void debugLogMessage()
    {
        if (DebugSwitch)
        {
        }
    }

}
