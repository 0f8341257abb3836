/*
 * Once in Awake, scales and moves each listed transform by the ratio of the screen size to an
 * 800x600 layout, and passes the same ratios to an optional text field.
 */
using UnityEngine;

/// <summary>
/// Will resize and reposition of game objects
/// in the scene ont Awake centain device pixel.
/// </summary>
public class AutoSize : MonoBehaviour
{
	#region serializable variable

	public Transform[] transformThisAr;
	public TextFieldEvbetec textField;

	#endregion

	#region variable

	#endregion

	#region Awake & Start

	void Awake()
	{
		// Dividing by float literals keeps the fractions, so a 1600x900 screen gives an X ratio of
		// 2 and a Y ratio of 1.5.
		float fScreenMulitplyX = Screen.width / 800f;
		float fScreenMulitplyY = Screen.height / 600f;

		for (int n = 0; n < transformThisAr.Length; ++n)
		{
			//scale g.o base on viod size
			transformThisAr[n].localScale = new Vector3(transformThisAr[n].localScale.x * fScreenMulitplyX,
				transformThisAr[n].localScale.y * fScreenMulitplyY,
				 transformThisAr[n].localScale.z);

			// reposition object
			transformThisAr[n].position = new Vector3(transformThisAr[n].position.x * fScreenMulitplyX,
				transformThisAr[n].position.y * fScreenMulitplyY,
				transformThisAr[n].position.z);
		}

		if (textField)
		{
			textField.multiplyScalePosition(fScreenMulitplyX, fScreenMulitplyY);
			// Font size follows only the vertical ratio, so text keeps its height relative to the
			// screen height.
			textField.multiplyFontSize(fScreenMulitplyY);

		}
	}

	// Use this for initialization
	void Start()
	{

	}

	#endregion

	#region custom function
	#endregion

	#region events

	#endregion

}
