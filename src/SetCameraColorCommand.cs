/*
 * Practice Fungus command that sets the main camera's background colour and continues; the summary
 * prints the colour value.
 */
using UnityEngine;
using Fungus;

//Fungus How to Extend
//https://fungusgames.com/fungus_scripting/#fungus_extend

/// <summary>
/// 練習用Command
/// </summary>
[CommandInfo("Camera", 
             "Set Camera Color", 
             "Set the Color for the Main Camera（練習自訂Command用）")]
public class SetCameraColorCommand : Command
{
    public Color cameraColor = new Color(1f, 1f, 1f, 1f);

    public override void OnEnter()
    {
        // Camera.main finds the camera tagged MainCamera; with no such camera it is null.
        Camera.main.backgroundColor = cameraColor;
        Continue();
    }

    public override string GetSummary()
    {
        return cameraColor.ToString();
    }

    public override Color GetButtonColor()
    {
        return new Color32(216, 228, 170, 255);
    }
}
