/*
 * Uniformly scales a world-space panel from a reference resolution to the screen: Awake computes
 * per-axis ratios once, and OnEnable, which runs after it, applies one of them.
 */
using UnityEngine;

public class WorldSpaceCanvasScaler : MonoBehaviour {

    private Vector2 vector2ScreenScale;

    public enum ScaleMode {
        Inside,
        Over
    }
    public ScaleMode scaleMode;

    public Vector2 referenceResolution = new Vector2 (1920, 1080);

    void Awake () {
        // Clamping to at least 1 keeps the divisions below from dividing by zero.
        if (referenceResolution.x < 1) {
            referenceResolution.x = 1;
        }
        if (referenceResolution.y < 1) {
            referenceResolution.y = 1;
        }
        vector2ScreenScale = new Vector2 (Screen.width / referenceResolution.x, Screen.height / referenceResolution.y);
    }
    void OnEnable () {
        // Inside picks the smaller ratio to fit, Over the larger to fill: 1280x1080 against
        // 1920x1080 gives 0.667 and 1, so 0.667 or 1.
        if (scaleMode == ScaleMode.Inside) {
            transform.localScale = vector2ScreenScale.x > vector2ScreenScale.y ? new Vector3 (vector2ScreenScale.y, vector2ScreenScale.y, 1) : new Vector3 (vector2ScreenScale.x, vector2ScreenScale.x, 1);
        } else {
            transform.localScale = vector2ScreenScale.x > vector2ScreenScale.y ? new Vector3 (vector2ScreenScale.x, vector2ScreenScale.x, 1) : new Vector3 (vector2ScreenScale.y, vector2ScreenScale.y, 1);

        }
    }
}
