/*
 * Pairs a Label with a TextBox; also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LabelTextBox : MonoBehaviour
{
    public Label label;
    public TextBox textBox;
	
	// Use this for initialization
	void Start ()
    {
	}
}
