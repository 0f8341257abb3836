/*
 * Sends the character to the world position of a target transform through a Navigation4Tilemap,
 * turns the configured exit direction into a one-tile grid offset, and lets code fire the attached
 * Button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Navigation4TilemapButton : MonoBehaviour {
	public Transform transformMoveTo;
	public CanvasStageTitleShow canvasSceneTitleShow;
	public Navigation4Tilemap navigation4Tilemap;
	private Button buttonThis;
	public Navigation4Tilemap.WalkDirection teleportPointDirection = Navigation4Tilemap.WalkDirection.Down;
	public void moveToEventTrigger(bool i_bEvent) {
		// The short overload passes UpdatePositionMode.None and false for disabling control before
		// arrival.
		moveToEventTrigger(i_bEvent, Navigation4Tilemap.UpdatePositionMode.None, false);
	}
	public void moveToEventTrigger(bool i_bEvent, Navigation4Tilemap.UpdatePositionMode i_updatePositionMode, bool i_bDisableControlBeforeOver) {
		navigation4Tilemap.navigateToWorldPosition(transformMoveTo.position, i_bEvent, i_bDisableControlBeforeOver, i_updatePositionMode);
	}
	public Vector2Int getTeleportPositionNodeOffset() {
		Vector2Int v2_offset = Vector2Int.zero;
		// Example: Right gives (1,0) and Down gives (0,-1); any other direction value returns
		// (0,0).
		switch (teleportPointDirection) {
			case Navigation4Tilemap.WalkDirection.Right:
			v2_offset = Vector2Int.right;
			break;
			case Navigation4Tilemap.WalkDirection.Left:
			v2_offset = Vector2Int.left;
			break;
			case Navigation4Tilemap.WalkDirection.Up:
			v2_offset = Vector2Int.up;
			break;
			case Navigation4Tilemap.WalkDirection.Down:
			v2_offset = Vector2Int.down;
			break;
			default: return v2_offset;
		}
		return v2_offset;
	}

	public void invokeButton() {
		// The Button is looked up once and cached on first use.
		if (buttonThis == null) {
			buttonThis = GetComponent<Button>();
		}
		buttonThis.onClick.Invoke();
	}
}
