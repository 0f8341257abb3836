/*
 * Holds the teleport buttons that SettingsOverScenes.PlayerToTeleportPointIndex indexes to get a
 * navigation target.
 */
using UnityEngine;

public class TeleportPointsManager : MonoBehaviour
{
    public Navigation4TilemapButton[] navigation4TilemapButtonAr;
}
