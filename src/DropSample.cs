/*
 * Lifts a UI card while it is held down. On press, its Image stops catching raycasts so a drop
 * reaches whatever lies beneath, and the card moves above its siblings. After release, a coroutine
 * waits and then restores both.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class DropSample : MonoBehaviour, IDropHandler, IPointerDownHandler, IPointerUpHandler
{
	private UnityEngine.UI.Image imageThis;
	private int iSiblingIndex;
	private WaitForSeconds waitEnableRaycast;

	public float fWaitTimeEnableRaycast = 1f;

	void Awake()
	{
		imageThis = GetComponent<UnityEngine.UI.Image>();
		// The delay is read once here, so changing fWaitTimeEnableRaycast after Awake has no
		// effect.
		waitEnableRaycast = new WaitForSeconds(fWaitTimeEnableRaycast);
	}

	// 拖曳卡牌實作
	public void OnPointerDown (PointerEventData data)
	{
		imageThis.raycastTarget = false;
		iSiblingIndex = transform.GetSiblingIndex();
		transform.SetSiblingIndex(9999);
	}

	public void OnPointerUp (PointerEventData data)
	{
		StartCoroutine(waitAndEnableRaycast());
	}

	private IEnumerator waitAndEnableRaycast()
	{
		yield return waitEnableRaycast;

		imageThis.raycastTarget = true;
		transform.SetSiblingIndex(iSiblingIndex);
	}

	public void OnDrop (PointerEventData data)
	{
	}
}
