/*
 * Fungus command that places the big-map cat at a chosen navigation point, idle and facing a
 * chosen direction, through SceneBigMap's cat, then continues.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "InitializeCat", 
             "初始化貓咪")]
[AddComponentMenu("InitializeCat")]

/// <summary>
/// 初始化貓咪
/// </summary>
public class InitializeCatCommand : Command
{
    public CatNavigatePoint catNavigatePointStart;
    public Navigation4Tilemap.WalkDirection walkDirectionStart = Navigation4Tilemap.WalkDirection.Down;

    public override void OnEnter()
    {
        // The walk state is always Idle; only the facing comes from the inspector, Down by
        // default.
        SceneBigMap.instance.cat.initialize(catNavigatePointStart, new WalkStateData(Navigation4Tilemap.WalkState.Idle, walkDirectionStart));

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        // The point is formatted through its own ToString, so the summary shows whatever that
        // object reports.
        return string.Format("初始化貓咪 起點：{0}, 方向：{1}", catNavigatePointStart, walkDirectionStart);
    }
}
