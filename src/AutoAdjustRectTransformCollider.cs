/*
 * Each time the component is enabled, sizes a box collider on the same object to its RectTransform
 * rectangle, using the 2D or 3D collider as the inspector setting picks.
 */
using UnityEngine;

public class AutoAdjustRectTransformCollider : MonoBehaviour
{
	#region enum

	public enum ColliderType
	{
		BoxCollider2D = 0,
		BoxCollider,
	}

	#endregion

	#region serialized variable
	public ColliderType colliderType;

	#endregion

	#region override function

	private void OnEnable()
	{
		Rect rect = GetComponent<RectTransform>().rect;
		if (colliderType == ColliderType.BoxCollider2D)
		{
			GetComponent<BoxCollider2D>().size = new Vector2(rect.width, rect.height);
		}
		else
		{
			GetComponent<BoxCollider>().size = new Vector3(rect.width, rect.height, 1);
		}
	}

	#endregion
}
