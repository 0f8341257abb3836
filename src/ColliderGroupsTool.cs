/*
 * Holds one public StageColliderManager reference and has no behaviour of its own.
 */
using UnityEngine;

public class ColliderGroupsTool : MonoBehaviour
{
    public StageColliderManager StageColliderManager;
}
