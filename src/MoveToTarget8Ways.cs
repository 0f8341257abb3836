/*
 * Each physics step, stores the world-space offset from this object to the assigned target.
 */
using UnityEngine;

public class MoveToTarget8Ways : MonoBehaviour {

	[Header("=== MoveToTarget8Ways ===")]
	public Transform transformTarget;

    private Vector3 vec3DistanceToTarget = Vector3.zero;

    public float fMinimumIgnoreDistance = 0.01f;

    public void initialize()
    {
        
    }

    private void FixedUpdate()
    {
        
        // With no target assigned, the step is skipped and the last offset is kept.
        if (transformTarget == null)
        {
            return;
        }

        vec3DistanceToTarget = transformTarget.position - transform.position;

    }

}
