/*
 * Plain data holders for navigation: a world-position move request, a node's place on a path and
 * on the map, a walk state paired with a direction, and a start-or-stop flag with an index. Each
 * constructor only copies its arguments into public fields, and the enum types come from
 * Navigation4Tilemap.
 */
using UnityEngine;

public class NavigateToWorldPositionData
{

    public Vector2 position;
    public bool bEvent;
    public bool bDisableControlBeforeOver;
    public Navigation4Tilemap.UpdatePositionMode updatePositionMode;

    public NavigateToWorldPositionData(Vector2 position, bool bEvent, bool bDisableControlBeforeOver, Navigation4Tilemap.UpdatePositionMode updatePositionMode)
    {

        this.position = position;
        this.bEvent = bEvent;
        this.bDisableControlBeforeOver = bDisableControlBeforeOver;
        this.updatePositionMode = updatePositionMode;

    }

}

public class Navigation4TilemapNodeData
{

    /// <summary>
    /// Position along the path, kept apart from the node's cell coordinates on the map.
    /// </summary>
    public int iNodeIndexOnPath;
    public Vector2Int vector2NodeIndexOnMap;
    public Vector2Int vector2MapLength;

    public Navigation4TilemapNodeData(int i_iNodeIndexOnPath, Vector2Int i_vector2NodeIndexOnMap, Vector2Int i_vector2MapLength)
    {

        iNodeIndexOnPath = i_iNodeIndexOnPath;
        vector2NodeIndexOnMap = i_vector2NodeIndexOnMap;
        vector2MapLength = i_vector2MapLength;

    }

}

public class WalkStateData
{

    public Navigation4Tilemap.WalkState walkState;
    public Navigation4Tilemap.WalkDirection walkDirection;

    public WalkStateData(Navigation4Tilemap.WalkState i_walkState, Navigation4Tilemap.WalkDirection i_walkDirection)
    {

        walkState = i_walkState;
        walkDirection = i_walkDirection;

    }

}

public class NavigationStartData
{
    
    #region === method var. ===

    /// <summary>
    /// The -1 and true initializers are always overwritten, since the only constructor assigns both
    /// fields.
    /// </summary>
    public int iIndex = -1;
    public bool bStart = true;

    #endregion

    public NavigationStartData(int i_iIndex, bool i_bStart)
    {

        this.iIndex = i_iIndex;
        this.bStart = i_bStart;

    }

}
