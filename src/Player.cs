/*
 * Turns the player's walking states into animation and event handling. When navigation reports
 * Idle, it looks for a collider on layerEventTrigger under the player and, on a hit, raises a
 * two-option "enter scene" prompt through eventMapDialogData. Choosing Yes maps the hit object's
 * tag to a scene and its name to a stage or flowchart ID, sets the matching SettingsOverScenes
 * values, and either plays a flowchart in place or raises eventLoadScene with the scene name. The
 * hit object is kept in a field between the trigger and the Yes handler.
 */
using UnityEngine;
using static StageLibrary;

public class Player : MonoBehaviour
{
    public Animator animatorThis;
    [Tooltip("只有此Layer的碰撞才會被視為事件觸發點")]
    public LayerMask layerEventTrigger;
    /// <summary>
    /// Kept from onEventTrigger until the Yes handler reads its name and tag; a newer trigger
    /// replaces it.
    /// </summary>
    private GameObject gameObjectHit;
    /// <summary>
    /// Half extents: OverlapBox receives twice this, so the default checks a 31.98 by 31.98 box.
    /// </summary>
    private Vector2 vector2BoxRadius = new Vector2(15.99f, 15.99f);

    public EventSenderT<string> eventLoadScene = new EventSenderT<string>();
    public EventSenderT<MapDialogData> eventMapDialogData = new EventSenderT<MapDialogData>();

    public void doAwake()
    {
    }

    public void setBoxRadius(Vector2 i_vec2)
    {
        vector2BoxRadius = i_vec2;
    }

    private void onEventTrigger(GameObject i_gameobjectHit)
    {
        // "No" carries a null action, so picking it just closes the dialog.
        gameObjectHit = i_gameobjectHit;
        var mapDialogData = new MapDialogData("進入場景", 
                                              new MapDialogOption[2]
                                              {
                                                  new MapDialogOption("Yes", onMapDialogSelectYes),
                                                  new MapDialogOption("No", null)
                                              });
        eventMapDialogData.DoSomething(mapDialogData);
    }

    private void onMapDialogSelectYes()
    {
        int iStageNumber = -1;
        Stage stage;
        var strGameObjectHitName = gameObjectHit.name;
        // The hit object's tag must be a key of s_strSceneNameFromTagDictionary, or the indexer
        // throws. Cases that break out of the switch load a scene; cases that return stay in the
        // current scene.
        SceneManagerAVG.SceneName sceneName = SceneManagerAVG.s_strSceneNameFromTagDictionary[gameObjectHit.tag];

        switch (sceneName)
        {
            case SceneManagerAVG.SceneName.SLIPUZ://傳送到按摩店
                // Assigning these properties also updates navigation in SceneBigMap through their
                // setters.
                SettingsOverScenes.instance.TilemapIndex = 0;
                SettingsOverScenes.instance.PlayerToTeleportPointIndex = 2;
                break;

            case SceneManagerAVG.SceneName.WitchShop:
                SettingsOverScenes.instance.TilemapIndex = 0;
                SettingsOverScenes.instance.PlayerToTeleportPointIndex = 63;
                break;

            case SceneManagerAVG.SceneName.SpaewifeShop:
            case SceneManagerAVG.SceneName.LanreLio:
                break;

            case SceneManagerAVG.SceneName.Flowcharts://退回AVG場景進入流程圖，或者顯示內容於此場景
            case SceneManagerAVG.SceneName.Flowcharts_Newbie:
                // The hit object's name must parse as an int, e.g. "5", which is then cast to a
                // Stage; any other name does nothing.
                if (!int.TryParse(strGameObjectHitName, out iStageNumber))
                    return;

                stage = (StageLibrary.Stage)iStageNumber;

                switch (stage)
                {
                    case StageLibrary.Stage.公寓:
                    case StageLibrary.Stage.海邊:
                    case StageLibrary.Stage.濠記水餃:
                    case StageLibrary.Stage.車站:
                    case StageLibrary.Stage.大澤光一的家:
                    case StageLibrary.Stage.北川亞希子的家:
                    case StageLibrary.Stage.蛋黃神社:
                    case StageLibrary.Stage.公園:
                    case StageLibrary.Stage.百貨公司:
                    case StageLibrary.Stage.技固帕:
                    case StageLibrary.Stage.清水集團:
                    case StageLibrary.Stage.警察局:
                    case StageLibrary.Stage.豪華飯店:
                        SettingsOverScenes.instance.StageNow = stage;

                        if (stage == StageLibrary.Stage.清水集團 || 
                            stage == StageLibrary.Stage.電視台)
                        {
                            SettingsOverScenes.instance.TilemapIndex = 0;
                        }
                        else
                        {
                            SettingsOverScenes.instance.TilemapIndex = 0;
                        }
                        // The stage number is reused as the teleport point index, so each listed
                        // stage needs a button at that index in the teleport array.
                        SettingsOverScenes.instance.PlayerToTeleportPointIndex = iStageNumber;
                        break;
                    default:
                        // Stages not listed above set the teleport point, play the Working
                        // flowchart in place and return without loading a scene.
                        SettingsOverScenes.instance.PlayerToTeleportPointIndex = iStageNumber;
                        SceneManagerAVG.instance.playFlowchartIdInOtherScene((int)FungusManager.FlowchartsSpecialId.Working, true);//先不需要調整原畫面
                        return;
                }
                break;
            case SceneManagerAVG.SceneName.StayTheSame:
                // The name is set as a flag even when it is not numeric; a numeric name is then
                // played as a flowchart in the current scene.
                CanvasDebug.instance.debugFlagListBox.addDebugPlayerFlag(strGameObjectHitName);

                int iConvertFlowchartId;
                if (!int.TryParse(strGameObjectHitName, out iConvertFlowchartId))
                    return;

                SceneManagerAVG.instance.playFlowchartIdInOtherScene(iConvertFlowchartId, true);
                return;
            default:
                return;
        }

        // Reached only by cases that break out of the switch.
        SettingsOverScenes.instance.DebugFlowchart = false;
        eventLoadScene.DoSomething(sceneName.ToString());
    }

    private bool checkDirectionValid(int i_iDirection)
    {
        switch (i_iDirection)
        {
            case 2:
            case 4:
            case 6:
            case 8:
                return true;
            default:
                return false;
        }
    }

    public void enterWalkingAnimation(WalkStateData i_data)
    {
        // Facing is updated first for every state. IdleKeep stops the walk animation without
        // looking for triggers; Idle stops it and checks for an event trigger; states not handled
        // here only change facing.
        faceWalkDirection(i_data.walkDirection);
        switch (i_data.walkState)
        {
            case Navigation4Tilemap.WalkState.IdleKeep:
                animatorThis.SetBool("bWalking", false);
                return;
            case Navigation4Tilemap.WalkState.Idle:
                animatorThis.SetBool("bWalking", false);
                // The box is centred on the player, unrotated and filtered to layerEventTrigger;
                // only the one collider returned is used.
                var collider = Physics2D.OverlapBox(transform.position, 
                                                    vector2BoxRadius * 2, 
                                                    0, 
                                                    layerEventTrigger);
                if (collider != null)
                {
                    onEventTrigger(collider.gameObject);
                }
                return;
            case Navigation4Tilemap.WalkState.Walk:
                animatorThis.SetBool("bWalking", true);
                return;
        }
    }

    public void faceWalkDirection(Navigation4Tilemap.WalkDirection i_walkDirection)
    {
        // The enum value is passed as the animator's integer direction.
        animatorThis.SetInteger("iDirection", (int)i_walkDirection);
    }
}
