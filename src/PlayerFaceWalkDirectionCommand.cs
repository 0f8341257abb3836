/*
 * Fungus command that turns the big-map player toward a chosen walk direction through SceneBigMap,
 * then continues; the summary is just the direction name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "PlayerFaceWalkDirection", 
             "Player轉向")]
[AddComponentMenu("PlayerFaceWalkDirection")]

/// <summary>
/// Player轉向
/// </summary>
public class PlayerFaceWalkDirectionCommand : Command
{
    /// <summary>
    /// Has no initializer, so it starts at the enum's zero value until set in the inspector.
    /// </summary>
    public Navigation4Tilemap.WalkDirection walkDirection;

    public override void OnEnter()
    {

        SceneBigMap.instance.player.faceWalkDirection(walkDirection);

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        return string.Format("{0}", walkDirection);
    }
}
