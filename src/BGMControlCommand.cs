/*
 * Fungus command that plays the chosen background track or stops all background music, then
 * continues the block right away without waiting for audio. Play passes the AudioLibrary.BGM value
 * to AudioManager.playBGM as an int; any other switch value stops everything.
 */
using UnityEngine;
using Fungus;

[CommandInfo("Ralsadex",
             "BGMControl",
             "音樂控制")]
[AddComponentMenu("")]
public class BGMControlCommand : Command
{
    [SerializeField]
    public BGMSwitch eBGMSwitch;
    [SerializeField]
    AudioLibrary.BGM eBGM = AudioLibrary.BGM.無事件;


    public override void OnEnter()
    {
        if (this.eBGMSwitch == BGMSwitch.Play)
            AudioManager.playBGM((int)this.eBGM);
        else
            AudioManager.stopBGMAll();


        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        // The editor summary names the track only for Play.
        string strInfo = string.Empty;
        switch (this.eBGMSwitch)
        {
            case BGMSwitch.Play:
                strInfo = string.Format("Play : {0}", this.eBGM);
                break;
            case BGMSwitch.Stop:
                strInfo = "StopBGM";
                break;
            default:
                strInfo = string.Empty;
                break;
        }

        return strInfo;
    }
}
