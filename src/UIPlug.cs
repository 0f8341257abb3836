/*
 * Two UI helpers. The first toggles a Button's enabled state after each click. The second sets the
 * CanvasScaler match weight from a comparison of the reference aspect ratio with the screen's, on
 * enable or whenever setReferenceResolution is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 在點擊後取消高亮顯示按鈕
/// </summary>
public class ButtonCancelHighlightedSprite : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{

	private Button buttonThis;


	private void Awake()
	{
		this.buttonThis = base.GetComponent<Button>();
	}


	public void OnPointerClick(PointerEventData i_data)
	{
		this.buttonThis.enabled = false;
		this.buttonThis.enabled = true;
	}
}

/// <summary>
/// CanvasScaler的螢幕匹配模式對應
/// </summary>
public class CanvasScalerMatchMode : MonoBehaviour
{

	private CanvasScaler canvasScalerThis;

	/// <summary>
	/// 畫面解析度長寬比
	/// </summary>
	private float fReferenceRatio;

	/// <summary>
	/// 實際螢幕長寬比
	/// </summary>
	private float fScreenRatio;

	public CanvasScalerMatchMode.ScaleMode scaleMode;


	private void Awake()
	{
		this.canvasScalerThis = base.GetComponent<CanvasScaler>();
		if (this.canvasScalerThis.screenMatchMode != CanvasScaler.ScreenMatchMode.MatchWidthOrHeight)
		{
		}
	}


	private void OnEnable()
	{
		this.setReferenceResolution(this.canvasScalerThis.referenceResolution);
	}


	public void setReferenceResolution(Vector2 i_resolution)
	{
		// Handles calls made before Awake has cached the scaler.
		if (this.canvasScalerThis == null)
		{
			this.canvasScalerThis = base.GetComponent<CanvasScaler>();
		}
		this.canvasScalerThis.referenceResolution = i_resolution;
		this.countReferenceRatio();
		if (this.scaleMode == CanvasScalerMatchMode.ScaleMode.Inside)
		{
			// Inside: a reference wider than the screen (1.78 against 1.33) gives 0, matching
			// width so the whole layout fits; otherwise 1. Over inverts this so the layout fills
			// the screen and overflows.
			this.canvasScalerThis.matchWidthOrHeight = ((!(this.fReferenceRatio > this.fScreenRatio)) ? 1f : 0f);
		}
		else
		{
			this.canvasScalerThis.matchWidthOrHeight = ((!(this.fReferenceRatio > this.fScreenRatio)) ? 0f : 1f);
		}
	}


	private void countReferenceRatio()
	{
		Vector2 referenceResolution = this.canvasScalerThis.referenceResolution;
		// Dimensions below 1 are raised to 1 so the ratio never divides by zero.
		if (referenceResolution.x < 1f)
		{
			referenceResolution.x = 1f;
		}
		if (referenceResolution.y < 1f)
		{
			referenceResolution.y = 1f;
		}
		this.fReferenceRatio = referenceResolution.x / referenceResolution.y;
		// Screen size is read only here, so a later resize needs another setReferenceResolution
		// call.
		this.fScreenRatio = (float)Screen.width / (float)Screen.height;
	}

	public enum ScaleMode
	{
		Inside,

		Over
	}
}
