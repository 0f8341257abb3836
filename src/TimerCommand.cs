/*
 * Fungus event handler that runs its block once, fDuration seconds after the component starts.
 */
using UnityEngine;
using Fungus;

//Fungus How to Extend
//https://fungusgames.com/fungus_scripting/#fungus_extend

[EventHandlerInfo("Timers",
                  "Simple Timer",
                  "Executes the block after an amount of time has elapsed（練習自訂Command用）")]
public class TimerCommand : EventHandler                                                //MonoBehaviour
{
    public float fDuration = 0f;                                                        //等待秒數

    void Start()
    {
        // Invoke counts scaled time, so Time.timeScale affects the delay; nameof keeps the method
        // name in step with a rename.
        Invoke(nameof(timerExpired), fDuration);
    }

    void timerExpired()
    {
        ExecuteBlock();
    }
}
