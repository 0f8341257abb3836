/*
 * Divides the area of this object's RectTransform into a grid of square nodes, marks each node as
 * wall by probing 2D physics on a wall layer, and moves a player transform along A* paths over
 * that grid. doAwake (or Awake, when bAutoAwake is set) must run first: it creates the marker
 * containers, reads the rect's position and size and builds the grid. A mouse click, a node offset
 * or a world position then goes through navigateToWorldPosition, which either stores the request
 * while a move is running or hands it to refreshFindPath. refreshFindPath runs findPath, which
 * fills pathNodes through generatePath and updatePath, then starts the smooth, step-by-step or
 * blink mover. The movers walk pathNodes, publish position, node, walk state, camera target and
 * start/end events, and check for a stored request after each node; any source in the disable set
 * blocks new requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Navigation4Tilemap : MonoBehaviour
{
    static private Navigation4Tilemap instance;

    /// <summary>
    /// When set, Awake calls doAwake with the current Index, which is -1 unless it was assigned
    /// earlier.
    /// </summary>
    [Tooltip("[自動喚醒]")]
    public bool bAutoAwake = false;

    /// <summary>
    /// Reported in every NavigationStartData event so listeners can tell which navigator started or
    /// ended a move.
    /// </summary>
    [Tooltip("[索引]")]
    private int iIndex = -1;

    [Tooltip("[牆標記圖示]")]
    public GameObject WallMark = null;

    [Tooltip("[導航路徑標記圖示]")]
    public GameObject PathMark = null;
    [Tooltip("[顯示牆標記]")]
    public bool showWallMark = true;
    [Tooltip("[顯示導航路徑標記]")]
    public bool showPath = true;

    /// <summary>
    /// Half of iNodeDistance, set in initNavigationMap; it puts each node's pos at the cell center,
    /// and getNodeItem subtracts it again when mapping a position back to an index.
    /// </summary>
    private float fNodeCenterOffset;
    
    [Tooltip("只有此Layer的碰撞才會被視為導航系統的牆")]
    public LayerMask layerWall;

    [Tooltip("要被導航移動的物件")]
    public Transform player;

    [Tooltip("偵測滑鼠點擊的攝影機")]
    public Camera cameraMouseClick;

    [Tooltip("[路徑模式]")]
    public PathMode pathMode = PathMode.vertical;

    /// <summary>
    /// Chooses both the wall probe shape and the movement rules: diagonal uses a circle probe, up
    /// to 8 neighbours and 10/14 step costs; vertical uses a box probe, up to 4 neighbours and
    /// Manhattan costs.
    /// </summary>
    public enum PathMode
    {
        diagonal, vertical//斜著走,直著走
    }

    //Tool
    private List<GameObject> pathObj = new List<GameObject>();
    /// <summary>
    /// The current path as built by generatePath: it excludes the start node and ends at the target
    /// node; empty when the target is unreachable or is the start node.
    /// </summary>
    List<NodeItem> pathNodes;

    /// <summary>
    /// Listener events: node count after each path update, the node just reached, player position,
    /// clamped camera target, walk state and navigation start/end; all but the node count are
    /// published only when a request asks for events.
    /// </summary>
    public EventSenderT<int> eventNoteCount = new EventSenderT<int>();
    public EventSenderT<Navigation4TilemapNodeData> eventNodeNow = new EventSenderT<Navigation4TilemapNodeData>();
    public EventSenderT<Vector3> eventPlayerPosition = new EventSenderT<Vector3>();
    public EventSenderT<Vector2> eventCameraFollow = new EventSenderT<Vector2>();
    public EventSenderT<WalkStateData> eventWalkState = new EventSenderT<WalkStateData>();
    public EventSenderT<NavigationStartData> eventStartOrEnd = new EventSenderT<NavigationStartData>();
    /// <summary>
    /// Any entry here makes onMouseClick, moveToPlayerNodeOffset and navigateToWorldPosition return
    /// at once; being a set, adding the same source twice counts once and one removal clears it.
    /// </summary>
    private HashSet<Transform> disableControllSourceHashSet = new HashSet<Transform>();

    [Tooltip("讓Tilemap範圍符合視覺，pivot建議設為 0,0 ，才會以左下為起點")]
    private RectTransform rectTransformThis;
    /// <summary>
    /// World position of the rect, used as the lower-left corner of node (0,0); node positions and
    /// getNodeItem both depend on it.
    /// </summary>
    private Vector2 vector2RectOffset;

    //Tool

    //Navigation Set

    public float fPlayerCircleRadius = 15.99f;
    /// <summary>
    /// Half extents of the wall probe box; doubled when passed to OverlapBox.
    /// </summary>
    public Vector2 vector2PlayerBoxRadius = new Vector2(15.99f, 15.99f);
    /// <summary>
    /// Cell size in world units; the rect size is divided by it to get the node count.
    /// </summary>
    public int iNodeDistance = 32;
    /// <summary>
    /// World units per second; multiplied by Time.deltaTime on each smooth step.
    /// </summary>
    public float smoothMoveSpeed = 256f; // 值越大，速度愈快
    [Tooltip("Make sense when UpdatePositionMode is 'StepByStep'")]
    public float StepByStepInterval = 0.5f;
    public enum UpdatePositionMode
    {
        None,
        Smooth,
        StepByStep,
        Blink,
    }
    [Tooltip("[更新位置模式]")]
    public UpdatePositionMode updatePositionMode = UpdatePositionMode.Smooth;
    /// <summary>
    /// Opposite directions are negatives of each other, which lets faceToReverseWalkDirection flip
    /// the facing by negating the value.
    /// </summary>
    public enum WalkDirection
    {
        Right = 1,
        Left = -1,
        Up = 2,
        Down = -2,
    }
    public WalkDirection walkDir = WalkDirection.Up;
    public enum WalkState
    {
        IdleKeep,// i_bTrigger is false -> Keep move... moveSpeed 0
        Idle,
        Walk,
    }
    WalkState walkState;

    /// <summary>
    /// One grid cell; findPath writes costToStart, costToEnd and parent when it discovers the node,
    /// and these stay on the shared grid between searches.
    /// </summary>
    public class NodeItem
    {
        public bool isWall;
        public Vector2 pos;
        public int x;
        public int y;
        public int costToStart;
        public int costToEnd;
        public NodeItem parent;
        public NodeItem(bool isWall, Vector2 pos, int x, int y)
        {
            this.isWall = isWall;
            this.pos = pos;
            this.x = x;
            this.y = y;
        }
        /// <summary>
        /// A* total cost used to pick the next open node.
        /// </summary>
        public int costTotal { get { return costToStart + costToEnd; } }
    }
    /// <summary>
    /// Set only when a request with events starts; while true, new requests are stored instead of
    /// restarting the move.
    /// </summary>
    bool bIsMoving;
    /// <summary>
    /// Indices of the nodes whose positions bound the camera target; set by
    /// countNodeIndexMapBorder.
    /// </summary>
    Vector2Int nodeIndexMapBorderLeftDown; //Node索引值，讓Camera追蹤距離在此範圍外，視野內的部分是黑的。
    Vector2Int nodeIndexMapBorderRightUp;
    int tilemapWidth; //地圖像素寬
    int tilemapHeight; //地圖像素高
    /// <summary>
    /// Number of nodes along x and y, also the bounds of nodeItemMap.
    /// </summary>
    Vector2Int vector2IntMapNodeLength; //地圖Node長寬
    NodeItem[,] nodeItemMap; //地圖Node

    //storage
    GameObject WallMarks;
    GameObject PathMarks;
    Vector2 vector2ScreenSizeScaled;
    //Navigation Set

    public static Navigation4Tilemap Instance { get => instance; set => instance = value; }
    public int Index { get => iIndex; set => iIndex = value; }

    private void Awake()
    {
        if (bAutoAwake)
            doAwake(Index);
    }

    /// <summary>
    /// Holds only the latest request that arrived while moving; each new one replaces the previous,
    /// and checkRefreshFindPath consumes it.
    /// </summary>
    NavigateToWorldPositionData navigateToWorldPositionDataPrepare;
    Vector3 playerPositionNow;

    WaitForSeconds waitForSecondsStep;
    /// <summary>
    /// Cached so the smooth mover advances once per physics step without allocating a new yield
    /// object each time.
    /// </summary>
    WaitForFixedUpdate waitForFixedUpdateSmooth = new WaitForFixedUpdate();

    /// <summary>
    /// Needs a RectTransform on the same GameObject; every other method depends on the containers
    /// and grid created here.
    /// </summary>
    public void doAwake(int i_iIndex)
    {
        this.Index = i_iIndex;
        waitForSecondsStep = new WaitForSeconds(StepByStepInterval);
        WallMarks = new GameObject("WallMarks");
        WallMarks.transform.parent = transform;
        PathMarks = new GameObject("PathMarks");
        PathMarks.transform.parent = transform;

        rectTransformThis = GetComponent<RectTransform>();
        Vector3 t_vector3Position = rectTransformThis.position;
        vector2RectOffset = new Vector2(t_vector3Position.x, t_vector3Position.y);
        initNavigationMap();
    }

    /// <summary>
    /// Can be called again to rebuild the grid after walls change; old wall marks are destroyed
    /// while path marks are only hidden, because pathObj keeps them for reuse.
    /// </summary>
    public void initNavigationMap()
    {
        for (int i = 0; i < WallMarks.transform.childCount; i++)
            Destroy(WallMarks.transform.GetChild(i).gameObject);
        for (int i = 0; i < PathMarks.transform.childCount; i++)
            PathMarks.transform.GetChild(i).gameObject.SetActive(false);

        tilemapWidth = Mathf.RoundToInt(rectTransformThis.sizeDelta.x);
        tilemapHeight = Mathf.RoundToInt(rectTransformThis.sizeDelta.y);


        // Node counts are rounded, not floored: a 1000 by 600 rect with 32-unit cells gives 31.25
        // and 18.75, so 31 by 19 nodes.
        vector2IntMapNodeLength = new Vector2Int(
            Mathf.RoundToInt((float)tilemapWidth / iNodeDistance),
            Mathf.RoundToInt((float)tilemapHeight / iNodeDistance)
            );
        nodeItemMap = new NodeItem[vector2IntMapNodeLength.x, vector2IntMapNodeLength.y];
        fNodeCenterOffset = iNodeDistance * 0.5f;
        for (int x = 0; x < vector2IntMapNodeLength.x; x++)
        {
            for (int y = 0; y < vector2IntMapNodeLength.y; y++)
            {
                // Cell center in world space: node (2,1) with a rect at (0,0) and 32-unit cells is
                // at (80,48).
                Vector2 pos = new Vector2(x * iNodeDistance + vector2RectOffset.x + fNodeCenterOffset,
                    y * iNodeDistance + vector2RectOffset.y + fNodeCenterOffset);
                bool isWall = false;
                switch (pathMode)
                {
                    case PathMode.diagonal:
                        // The returned collider converts to true when one was found on layerWall.
                        isWall = Physics2D.OverlapCircle(pos, fPlayerCircleRadius, layerWall);
                        break;
                    case PathMode.vertical:
                        // With the default half extents the box is 31.98 by 31.98, just under one
                        // 32-unit cell.
                        isWall = Physics2D.OverlapBox(pos, vector2PlayerBoxRadius * 2, 0, layerWall);
                        break;
                    default:
                        // A mode outside the enum stops the build here, leaving the remaining grid
                        // entries null and skipping the border calculation.
                        return;
                }

                nodeItemMap[x, y] = new NodeItem(isWall, pos, x, y);
                if (isWall && showWallMark && WallMark)
                {
                    GameObject obj = Instantiate(WallMark, new Vector3(pos.x, pos.y, 0),
                        Quaternion.identity);
                    obj.transform.SetParent(WallMarks.transform);
                }
            }
        }

        // The first border calculation uses the screen size in pixels; the other overloads can be
        // called later to recalculate it.
        countNodeIndexMapBorder();
    }

    /// <summary>
    /// Treats screen pixels as world units, which matches the map only when one world unit is one
    /// pixel.
    /// </summary>
    public void countNodeIndexMapBorder()
    {
        countNodeIndexMapBorder(new Vector2(Screen.width, Screen.height));
    }

    /// <summary>
    /// Converts an orthographic camera size into visible world size: size 5 gives a height of 10
    /// units, on a 1920 by 1080 screen that is 108 pixels per unit, so the width is 1920 / 108,
    /// about 17.78 units.
    /// </summary>
    public void countNodeIndexMapBorder(float i_fOrthographicSize)
    {
        float t_fScreenHeight = i_fOrthographicSize * 2;

        float t_fScale = Screen.height / t_fScreenHeight; //像素/遊戲單位 = 畫面像素高度/攝影機顯示高度
        countNodeIndexMapBorder(new Vector2(Screen.width / t_fScale, t_fScreenHeight));
    }

    /// <summary>
    /// The border is 30% of the visible size, in nodes, from each map edge: 1920 by 1080 with
    /// 32-unit cells gives 576 / 32 = 18 and 324 / 32 = 10.125, rounded to 10; on a 60 by 40 map
    /// the upper-right index is (59 - 18, 39 - 10) = (41, 29).
    /// </summary>
    public void countNodeIndexMapBorder(Vector2 i_vector2ScreenSize)
    {
        vector2ScreenSizeScaled = i_vector2ScreenSize;
        Vector2 t_vector2BorderLeftDown = new Vector2(vector2ScreenSizeScaled.x * 0.3f,
            vector2ScreenSizeScaled.y * 0.3f);
        nodeIndexMapBorderLeftDown = new Vector2Int(
            Mathf.RoundToInt(t_vector2BorderLeftDown.x / iNodeDistance),
            Mathf.RoundToInt(t_vector2BorderLeftDown.y / iNodeDistance));


        nodeIndexMapBorderRightUp = new Vector2Int(
                (vector2IntMapNodeLength.x - 1) - nodeIndexMapBorderLeftDown.x,
                (vector2IntMapNodeLength.y - 1) - nodeIndexMapBorderLeftDown.y
            );

        // Vector2Int.Clamp changes the value in place; it keeps both indices inside the grid on
        // maps smaller than the border margins, where the lower-left index can end up above the
        // upper-right one.
        nodeIndexMapBorderLeftDown.Clamp(Vector2Int.zero, new Vector2Int(vector2IntMapNodeLength.x - 1, vector2IntMapNodeLength.y - 1));
        nodeIndexMapBorderRightUp.Clamp(Vector2Int.zero, new Vector2Int(vector2IntMapNodeLength.x - 1, vector2IntMapNodeLength.y - 1));
    }

    /// <summary>
    /// Inverse of the node position formula, rounded to the nearest node: x = 80 with a rect at 0
    /// gives (80 - 16) / 32 = 2. Positions outside the map are clamped to the nearest edge node
    /// instead of failing.
    /// </summary>
    public NodeItem getNodeItem(Vector2 position)
    {
        int x = Mathf.RoundToInt((position.x - vector2RectOffset.x - fNodeCenterOffset) / iNodeDistance);
        int y = Mathf.RoundToInt((position.y - vector2RectOffset.y - fNodeCenterOffset) / iNodeDistance);

        x = Mathf.Clamp(x, 0, vector2IntMapNodeLength.x - 1);
        y = Mathf.Clamp(y, 0, vector2IntMapNodeLength.y - 1);

        return nodeItemMap[x, y];
    }

    /// <summary>
    /// Wall nodes are included here; findPath is what skips them.
    /// </summary>
    public List<NodeItem> getNeighbourNodes(NodeItem node)
    {
        List<NodeItem> neighbours = new List<NodeItem>();
        switch (pathMode)
        {
            case PathMode.diagonal:
                for (int x = -1; x <= 1; x++)
                    for (int y = -1; y <= 1; y++)
                    {
                        if (x == 0 && y == 0) continue;
                        int checkX = node.x + x;
                        int checkY = node.y + y;
                        if (checkX < vector2IntMapNodeLength.x && checkX >= 0
                            && checkY < vector2IntMapNodeLength.y && checkY >= 0)
                            neighbours.Add(nodeItemMap[checkX, checkY]);
                    }
                break;
            case PathMode.vertical:
                if (node.x + 1 < vector2IntMapNodeLength.x)
                    neighbours.Add(nodeItemMap[node.x + 1, node.y]);
                if (node.x - 1 >= 0)
                    neighbours.Add(nodeItemMap[node.x - 1, node.y]);
                if (node.y + 1 < vector2IntMapNodeLength.y)
                    neighbours.Add(nodeItemMap[node.x, node.y + 1]);
                if (node.y - 1 >= 0)
                    neighbours.Add(nodeItemMap[node.x, node.y - 1]);
                break;
            default:
                break;
        }
        return neighbours;
    }

    /// <summary>
    /// Reuses pooled marks for the first entries, creates new ones for the rest and hides any extra
    /// old ones; when PathMark is unset or showPath is off the marks are left untouched, but
    /// pathNodes is still replaced and the count still published (0 for an empty path).
    /// </summary>
    public void updatePath(List<NodeItem> lines)
    {
        int oldCount = pathObj.Count;

        if (PathMark && showPath)
        {
            for (int i = 0, iSize = lines.Count; i < iSize; i++)
            {
                if (i < oldCount)
                {
                    pathObj[i].transform.position = lines[i].pos;
                    pathObj[i].SetActive(true);
                }
                else
                {
                    GameObject obj = Instantiate(PathMark, new Vector3(lines[i].pos.x,
                        lines[i].pos.y, 0), Quaternion.identity);
                    obj.transform.SetParent(PathMarks.transform);
                    pathObj.Add(obj);
                }
            }
            for (int i = lines.Count; i < oldCount; i++)
                pathObj[i].SetActive(false);
        }

        pathNodes = lines;
        eventNoteCount.DoSomething(pathNodes.Count);
    }

    /// <summary>
    /// Negating the enum value flips Up to Down and Left to Right.
    /// </summary>
    public void faceToReverseWalkDirection(bool i_bTrigger)
    {
        faceToWalkDirection((WalkDirection)(-(int)walkDir), i_bTrigger);
    }

    /// <summary>
    /// A true trigger gives Idle and false gives IdleKeep; the new state is published whether or
    /// not it changed.
    /// </summary>
    public void faceToWalkDirection(WalkDirection i_walkDirection, bool i_bTrigger)
    {
        walkState = i_bTrigger ? WalkState.Idle : WalkState.IdleKeep;
        walkDir = i_walkDirection;
        eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
    }

    public void setDisable(Transform i_transformSource)
    {
        setDisable(i_transformSource, true);
    }

    public void setEnable(Transform i_transformSource)
    {
        setDisable(i_transformSource, false);
    }

    public void setDisable(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
            disableControllSourceHashSet.Add(i_transformSource);
        else
            disableControllSourceHashSet.Remove(i_transformSource);
    }

    /// <summary>
    /// Acts only on the frame the left button is released; it moves to the clicked point with
    /// events, without locking control, in the default update mode.
    /// </summary>
    public void onMouseClick()
    {
        if (disableControllSourceHashSet.Count > 0) return;
        if (!Input.GetMouseButtonUp(0)) return;
        Vector2 pos = cameraMouseClick.ScreenToWorldPoint(Input.mousePosition);
        navigateToWorldPosition(pos, true, false);
    }

    /// <summary>
    /// 比如往上走一格是NodeOffset(0,1)
    /// </summary>
    /// <param name="i_nodeOffset">地圖Node的Offset</param>
    public void moveToPlayerNodeOffset(Vector2Int i_nodeOffset, bool i_bEvent, bool i_bDisableControlBeforeOver, UpdatePositionMode i_updatePositionMode = UpdatePositionMode.None)
    {
        if (disableControllSourceHashSet.Count > 0) return;
        // A zero offset does nothing, and a target outside the grid is ignored rather than
        // clamped; a wall target gives an empty path.
        if (i_nodeOffset == Vector2Int.zero) return;
        NodeItem playerNodeItem = getNodeItem(player.transform.position);
        Vector2Int offsetNodeItemIndex = new Vector2Int(playerNodeItem.x + i_nodeOffset.x, playerNodeItem.y + i_nodeOffset.y);
        if (offsetNodeItemIndex.x < 0 || offsetNodeItemIndex.y < 0 ||
            offsetNodeItemIndex.x >= vector2IntMapNodeLength.x ||
            offsetNodeItemIndex.y >= vector2IntMapNodeLength.y) return;
        NodeItem offsetNodeItem = nodeItemMap[offsetNodeItemIndex.x, offsetNodeItemIndex.y];
        Vector2 vector2WorldPosition = offsetNodeItem.pos;
        navigateToWorldPosition(vector2WorldPosition, i_bEvent, i_bDisableControlBeforeOver, i_updatePositionMode);
    }

    /// <summary>
    /// The lock on this component's own transform is added before the request is stored or started,
    /// so later calls return at the first check until the move releases it.
    /// </summary>
    public void navigateToWorldPosition(Vector2 i_vector2WorldPosition, bool i_bEvent,
        bool i_bDisableControlBeforeOver, UpdatePositionMode i_updatePositionMode = UpdatePositionMode.None)
    {
        if (disableControllSourceHashSet.Count > 0) return;
        if (i_bDisableControlBeforeOver) setDisable(transform, true);

        // None means use the component's default updatePositionMode.
        if (i_updatePositionMode == UpdatePositionMode.None)
            i_updatePositionMode = updatePositionMode;

        NavigateToWorldPositionData t_navigateToWorldPositionData = new NavigateToWorldPositionData(i_vector2WorldPosition, i_bEvent, i_bDisableControlBeforeOver, i_updatePositionMode);
        // bIsMoving is set only for requests with events, so a move started without events is
        // replaced at once, since refreshFindPath stops all coroutines.
        if (bIsMoving)
            navigateToWorldPositionDataPrepare = t_navigateToWorldPositionData;
        else
            refreshFindPath(t_navigateToWorldPositionData);
    }

    bool checkRefreshFindPath()
    {
        if (navigateToWorldPositionDataPrepare != null)
        {
            refreshFindPath(navigateToWorldPositionDataPrepare);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stopping the coroutines leaves the player where it was, so the new path starts from the
    /// player's current node; the stored request is cleared before the new search.
    /// </summary>
    void refreshFindPath(NavigateToWorldPositionData i_navigateToWorldPositionData)
    {
        if (i_navigateToWorldPositionData == null) return;
        StopAllCoroutines();
        navigateToWorldPositionDataPrepare = null;
        if (i_navigateToWorldPositionData.bEvent)
        {
            bIsMoving = true;
            eventStartOrEnd.DoSomething(new NavigationStartData(iIndex, bIsMoving));
        }
        findPath(player.position, i_navigateToWorldPositionData.position);
        switch (i_navigateToWorldPositionData.updatePositionMode)
        {
            case UpdatePositionMode.Smooth:
                StartCoroutine(SmoothMovePlayer(i_navigateToWorldPositionData.bEvent));
                break;
            case UpdatePositionMode.StepByStep:
                StartCoroutine(StepByStepMovePlayer(i_navigateToWorldPositionData.bEvent));
                break;
            case UpdatePositionMode.Blink:
                BlinkMovePlayer(i_navigateToWorldPositionData.bEvent);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Refuses to move when no search has run or the path is empty, which happens when the target
    /// is unreachable or is the player's own node; the refusal still releases the lock and reports
    /// a stop.
    /// </summary>
    bool isEnableMove(bool i_bEvent)
    {
        if (pathNodes == null)
        {
            publishMoveEventWhenDisableMove(i_bEvent);
            return false;
        }
        if (pathNodes.Count == 0)
        {
            publishMoveEventWhenDisableMove(i_bEvent);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Releases this component's lock, updates the camera target and sets IdleKeep; with events it
    /// reports node index -1 and ends the navigation, and only then is bIsMoving cleared.
    /// </summary>
    void publishMoveEventWhenDisableMove(bool i_bEvent)
    {
        setDisable(transform, false);
        checkIsNearMapBorderAndCameraFollow(player.position, i_bEvent);
        NodeItem playerNodeItem = getNodeItem(player.position);
        walkState = Navigation4Tilemap.WalkState.IdleKeep;
        if (i_bEvent)
        {
            eventPlayerPosition.DoSomething(player.position);
            eventNodeNow.DoSomething(new Navigation4TilemapNodeData(-1, new Vector2Int(playerNodeItem.x, playerNodeItem.y), vector2IntMapNodeLength));
            eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
            bIsMoving = false;
            eventStartOrEnd.DoSomething(new NavigationStartData(iIndex, bIsMoving));
        }
    }

    /// <summary>
    /// Each physics step moves smoothMoveSpeed × deltaTime toward the next node (256 × 0.02 = 5.12
    /// units), rounds the position to whole units, and snaps to the node once it is closer than 10%
    /// of iNodeDistance (3.2 units for 32).
    /// </summary>
    IEnumerator SmoothMovePlayer(bool i_bEvent)
    {
        if (!isEnableMove(i_bEvent)) yield break;
        playerPositionNow = player.transform.position;
        bool l_bNodeMoveOver = false; // 是否完成某個Node的位移
        for (int i = 0, max = pathNodes.Count; i < max; i++)
        {
            l_bNodeMoveOver = false;
            while (l_bNodeMoveOver == false)
            {
                // Measured from playerPositionNow, the position computed on the previous step.
                Vector3 l_vector3Move = new Vector3(pathNodes[i].pos.x - playerPositionNow.x, pathNodes[i].pos.y - playerPositionNow.y, 0);

                // get facing direction
                walkState = WalkState.Walk;
                // Vertical movement is checked first, so a diagonal step faces Up or Down.
                if (l_vector3Move.y > 0) walkDir = WalkDirection.Up;
                else if (l_vector3Move.y < 0) walkDir = WalkDirection.Down;
                else if (l_vector3Move.x < 0) walkDir = WalkDirection.Left;
                else if (l_vector3Move.x > 0) walkDir = WalkDirection.Right;
                else walkState = WalkState.Idle;
                
                float l_fMoveSpeed = smoothMoveSpeed * Time.deltaTime;
                l_vector3Move = l_vector3Move.normalized;
                l_vector3Move = new Vector3(l_vector3Move.x * l_fMoveSpeed, l_vector3Move.y * l_fMoveSpeed, 0);
                playerPositionNow = new Vector3(Mathf.RoundToInt(player.transform.position.x + l_vector3Move.x), Mathf.RoundToInt(player.transform.position.y + l_vector3Move.y), 0);
                // Snapping to the exact node keeps rounding error from carrying over to the next
                // node.
                if (Vector2.Distance(pathNodes[i].pos, new Vector2(playerPositionNow.x, playerPositionNow.y)) < (iNodeDistance * 0.1f))
                {
                    l_bNodeMoveOver = true;
                    player.transform.position = pathNodes[i].pos;
                }
                else
                {
                    player.transform.position = playerPositionNow;
                }
                checkIsNearMapBorderAndCameraFollow(player.transform.position, i_bEvent);
                if (i_bEvent)
                {
                    eventPlayerPosition.DoSomething(player.transform.position);
                    eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
                }
                yield return waitForFixedUpdateSmooth;
            }
            if (i_bEvent)
            {
                eventNodeNow.DoSomething(new Navigation4TilemapNodeData(i, new Vector2Int(pathNodes[i].x, pathNodes[i].y), vector2IntMapNodeLength));
            }

            // On the last node the walk ends and the stop is published before the stored-request
            // check, so a stored request starts as a fresh navigation.
            if (i == max - 1)
            {
                walkState = WalkState.Idle;
                if (i_bEvent)
                {
                    eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
                    bIsMoving = false;
                    eventStartOrEnd.DoSomething(new NavigationStartData(iIndex, bIsMoving));
                }
            }

            // A stored request takes over at node boundaries only; the lock stays, because the new
            // move releases it when it finishes.
            if (checkRefreshFindPath()) yield break;
        }

        // Reached only after the whole path, when no stored request took over.
        setDisable(transform, false);
    }
    
    /// <summary>
    /// Clamps each axis between the positions of the two border nodes so the camera target stops
    /// moving near the map edges: with the lower-left border node at x = 18 × 32 + 16 = 592, a
    /// player at x = 300 gives a target x of 592.
    /// </summary>
    public void checkIsNearMapBorderAndCameraFollow(Vector3 i_playerPosition, bool i_bEvent)
    {
        if (!i_bEvent) return;

        Vector2 dest = i_playerPosition;

        if (i_playerPosition.x <= nodeItemMap[nodeIndexMapBorderLeftDown.x, nodeIndexMapBorderLeftDown.y].pos.x)
            dest.x = nodeItemMap[nodeIndexMapBorderLeftDown.x, nodeIndexMapBorderLeftDown.y].pos.x;
        else if (i_playerPosition.x >= nodeItemMap[nodeIndexMapBorderRightUp.x, nodeIndexMapBorderRightUp.y].pos.x)
            dest.x = nodeItemMap[nodeIndexMapBorderRightUp.x, nodeIndexMapBorderRightUp.y].pos.x;

        if (i_playerPosition.y <= nodeItemMap[nodeIndexMapBorderLeftDown.x, nodeIndexMapBorderLeftDown.y].pos.y)
            dest.y = nodeItemMap[nodeIndexMapBorderLeftDown.x, nodeIndexMapBorderLeftDown.y].pos.y;
        else if (i_playerPosition.y >= nodeItemMap[nodeIndexMapBorderRightUp.x, nodeIndexMapBorderRightUp.y].pos.y)
            dest.y = nodeItemMap[nodeIndexMapBorderRightUp.x, nodeIndexMapBorderRightUp.y].pos.y;
        eventCameraFollow.DoSomething(dest);
    }


    /// <summary>
    /// Places the player on each node in turn and waits StepByStepInterval between nodes; the
    /// facing direction is left as it was.
    /// </summary>
    IEnumerator StepByStepMovePlayer(bool i_bEvent)
    {
        if (!isEnableMove(i_bEvent)) yield break;
        for (int i = 0, max = pathNodes.Count; i < max; i++)
        {
            player.transform.position = new Vector3(pathNodes[i].pos.x, pathNodes[i].pos.y, 0);
            checkIsNearMapBorderAndCameraFollow(player.transform.position, i_bEvent);
            walkState = Navigation4Tilemap.WalkState.Walk;
            if (i_bEvent)
                {
                    eventPlayerPosition.DoSomething(player.transform.position);
                    eventNodeNow.DoSomething(new Navigation4TilemapNodeData(i,
                        new Vector2Int(pathNodes[i].x, pathNodes[i].y), vector2IntMapNodeLength));
                    eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
                }

            if (i == max - 1)
            {
                walkState = WalkState.Idle;
                if (i_bEvent)
                {
                    eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
                    bIsMoving = false;
                    eventStartOrEnd.DoSomething(new NavigationStartData(iIndex, bIsMoving));
                }
            }
            // The stored-request check comes after the wait, so a new request starts one interval
            // after the current node is reached.
            yield return waitForSecondsStep;
            if (checkRefreshFindPath()) yield break;
        }
        setDisable(transform, false);
    }

    /// <summary>
    /// Jumps straight to the last node and reports that node's index as the current one.
    /// </summary>
    void BlinkMovePlayer(bool i_bEvent)
    {
        if (!isEnableMove(i_bEvent)) return;
        player.transform.position = new Vector3(pathNodes[pathNodes.Count - 1].pos.x,
            pathNodes[pathNodes.Count - 1].pos.y, 0);
        int last = pathNodes.Count - 1;
        walkState = WalkState.Idle;
        checkIsNearMapBorderAndCameraFollow(player.transform.position, i_bEvent);
        if (i_bEvent)
        {
            eventPlayerPosition.DoSomething(player.transform.position);
            eventNodeNow.DoSomething(new Navigation4TilemapNodeData(last,
                new Vector2Int(pathNodes[last].x, pathNodes[last].y), vector2IntMapNodeLength));
            eventWalkState.DoSomething(new WalkStateData(walkState, walkDir));
            bIsMoving = false;
            eventStartOrEnd.DoSomething(new NavigationStartData(iIndex, bIsMoving));
        }

        if (checkRefreshFindPath()) return;
        setDisable(transform, false);
    }

    /// <summary>
    /// A* search; start and end come from getNodeItem, so points outside the map use the nearest
    /// edge node. The open list is scanned linearly for the lowest total cost, and an exhausted
    /// open list produces an empty path.
    /// </summary>
    void findPath(Vector2 i_posStart, Vector2 i_posEnd)
    {
        NodeItem startNode = getNodeItem(i_posStart);
        NodeItem endNode = getNodeItem(i_posEnd);

        List<NodeItem> openNodeList = new List<NodeItem>(); // 表示需要檢查的節點列表
        HashSet<NodeItem> closeNodeList = new HashSet<NodeItem>(); // 表示已經檢查過的節點列表
        openNodeList.Add(startNode);

        //屬於迭代演算法，逐步搜尋和查找更好的地方，所以這樣算一直找到不用找為止。找到的話用close返回生成路徑點

        while (openNodeList.Count > 0)
        {
            NodeItem node = openNodeList[0];

            //更新node
            for (int i = 1, size = openNodeList.Count; i < size; i++)
            {
                // && binds tighter than ||, so a tie on total cost is broken by the smaller
                // distance to the end.
                if (openNodeList[i].costTotal < node.costTotal || openNodeList[i].costTotal == node.costTotal && openNodeList[i].costToEnd < node.costToEnd)
                {
                    node = openNodeList[i];
                }
            }

            //加到已查過裡
            openNodeList.Remove(node);
            closeNodeList.Add(node);

            //找到最佳路徑
            if (node == endNode)
            {
                generatePath(startNode, endNode);
                return;
            }

            //更新node的cost、parent && openNodeList新增node涵蓋範圍
            foreach (NodeItem item in getNeighbourNodes(node))
            {
                // Only neighbours are checked for walls, so a search starting on a wall node still
                // expands from it.
                if (item.isWall || closeNodeList.Contains(item)) // 假如node是牆，或已在閉合集合裡面就跳過
                    continue;

                int iCostToStart = node.costToStart + getDistanceBetweenNodes(node, item); // calculate cost for neighbours, idealize distance equals cost.
                // Updates a neighbour the first time it is found in this search or when a cheaper
                // route to it appears, which overwrites values left on it by earlier searches.
                if (iCostToStart < item.costToStart || !openNodeList.Contains(item))
                {
                    item.costToStart = iCostToStart; // update start-> node -> item
                    item.costToEnd = getDistanceBetweenNodes(item, endNode);
                    item.parent = node;

                    if (!openNodeList.Contains(item))
                    {
                        openNodeList.Add(item);
                    }
                }
            }
        }

        //還是沒有到終點，就產生空路徑。
        generatePath(startNode, null);
    }

    /// <summary>
    /// 產生路線
    /// </summary>
    /// <param name="i_startNode">生成起點的Node，一定要給的，代表SpawnPoint</param>
    /// <param name="i_endNode">從哪一個node反向印出到起點，給null時產生空路徑。</param>
    void generatePath(NodeItem i_startNode, NodeItem i_endNode)
    {
        // Follows parent links from the end back to the start, leaving out the start, then
        // reverses the list: a route A→B→C gives [B, C].
        List<NodeItem> line = new List<NodeItem>();
        if (i_endNode != null) //從終點到起點做反向列印。
        {
            NodeItem t_node_Item = i_endNode;
            while (t_node_Item != i_startNode)
            {
                line.Add(t_node_Item);
                t_node_Item = t_node_Item.parent;
            }
            line.Reverse();
        }
        updatePath(line);
    }

    // get distance between two nodes, can utilized as cost from a to b.
    int getDistanceBetweenNodes(NodeItem a, NodeItem b)
    {
        // Diagonal mode costs 10 per straight step and 14 per diagonal step: dx = 5, dy = 2 gives
        // 14 × 2 + 10 × 3 = 58. Vertical mode uses dx + dy, here 7.
        int iDistanceX = Mathf.Abs(a.x - b.x);
        int iDistanceY = Mathf.Abs(a.y - b.y);
        switch (pathMode)
        {
            case PathMode.diagonal:
                if (iDistanceX > iDistanceY)
                {
                    return 14 * iDistanceY + 10 * (iDistanceX - iDistanceY);
                }
                else
                {
                    return 14 * iDistanceX + 10 * (iDistanceY - iDistanceX);
                }
            case PathMode.vertical:
                return iDistanceX + iDistanceY;
            default:
                return int.MaxValue;
        }
    }
}
