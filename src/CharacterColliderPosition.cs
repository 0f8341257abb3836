/*
 * Keeps a static registry of enabled instances, each holding a list of RectTransforms. Because it
 * also runs in edit mode, the list stays current in the editor. OnEnable skips duplicates and
 * OnDisable removes the instance.
 */
using System.Collections.Generic;
using UnityEngine;
//用來標記 edit 模式下 碰撞器的位置
[ExecuteInEditMode]
public class CharacterColliderPosition : MonoBehaviour
{
    static List<CharacterColliderPosition> aciveChartacterColliders = new List<CharacterColliderPosition>();
    public static List<CharacterColliderPosition> AciveChartacterColliders { 
        get 
        {
            return aciveChartacterColliders;
        }
    }

    public List<RectTransform> rectColliderPositions;

    private void OnEnable()
    {
        if(!aciveChartacterColliders.Contains(this))
            aciveChartacterColliders.Add(this);
    }

    private void OnDisable()
    {
        aciveChartacterColliders.Remove(this);
    }
}
