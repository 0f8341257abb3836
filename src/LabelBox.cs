/*
 * Pairs a Label with a BoxColor; Start does nothing.
 */
using UnityEngine;

public class LabelBox : MonoBehaviour
{
    public Label label;
    public BoxColor boxColor;

	// Use this for initialization
	void Start ()
    {
	
	}
}
