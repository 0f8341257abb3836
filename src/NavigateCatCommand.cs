/*
 * Fungus command that starts the big-map cat toward a chosen navigation point and continues the
 * block without waiting for it to arrive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "NavigateCat", 
             "導航貓咪")]
[AddComponentMenu("NavigateCat")]

/// <summary>
/// 導航貓咪
/// </summary>
public class NavigateCatCommand : Command
{
    public CatNavigatePoint catNavigatePointEnd;

    public override void OnEnter()
    {

        // The block moves on as soon as navigate returns.
        SceneBigMap.instance.cat.navigate(catNavigatePointEnd);

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        // The end point is formatted through its own ToString.
        return string.Format("導航貓咪 終點：{0}", catNavigatePointEnd);
    }
}
