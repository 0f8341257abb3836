/*
 * Four-value Direction enum, separate from the FingerAndMouseMove.Direction the puzzle scene
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class gDefine{

	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
	}
}
