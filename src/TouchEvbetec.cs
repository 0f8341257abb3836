/*
 * Sets Unity's multi-touch input from bMultiTouch once, on Awake.
 */
using UnityEngine;

public class TouchEvbetec : MonoBehaviour
{

	public bool bMultiTouch;


	private void Awake()
	{
		Input.multiTouchEnabled = this.bMultiTouch;
	}


	private void Start()
	{
	}


	private void Update()
	{
	}
}
