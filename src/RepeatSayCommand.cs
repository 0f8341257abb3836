/*
 * Replays the text currently shown in the active SayDialog by clearing it and saying it again.
 */
using UnityEngine;
using Fungus;

//底下這行會在指令列表建立新的分類與新的指令
[CommandInfo("Ralsadex","RepeatSay","重複上一句話")]

//加上組件 
[AddComponentMenu("")]

public class RepeatSayCommand : Command
{
    //建構式
    public RepeatSayCommand()
    {
    }

    //覆寫OnEnter()
    public override void OnEnter()
    {
        SayDialog fullScreenDialog = SayDialog.GetSayDialog();

        //如果在等待中結束繼續
        if(fullScreenDialog.FadeWhenDone)
        {
            // When the dialog has FadeWhenDone set, nothing is replayed and the block moves on.
            Continue();
            return;
        }

        //抓取前一次對話
        string currentText = fullScreenDialog.StoryText.text;

        //字串清空
        fullScreenDialog.StoryText.text = string.Empty;

        //呼叫say指令
        fullScreenDialog.Say(currentText, false, true, false, false, false, null, () =>
        {
            // Continue runs only in Say's completion callback, so the block waits until the replay
            // finishes.
            Continue();
        });
    }
}
