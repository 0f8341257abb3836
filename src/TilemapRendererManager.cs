/*
 * Puts the material for the current time slot on the TilemapRenderers of this object and its
 * active children, and shows or hides the morning image. doAwake must run before onTimeSlotNow,
 * because it collects the renderers and sets each slot material's alpha to 1. onTimeSlotNow picks
 * from materialTimeSlotAr using the slot's enum value, and OnDestroy sets the alpha back to 1.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class TilemapRendererManager : MonoBehaviour
{
    private TilemapRenderer[] tilemapRendererAr;
    public Material[] materialTimeSlotAr;
    public Transform transformImageMorning;
    private Tweener[] tweenerFadeAr;

    public void doAwake() {
        loadTilemapRenderers();

        resetMaterials();
    }

    private void loadTilemapRenderers() {
        tilemapRendererAr = GetComponentsInChildren<TilemapRenderer>();
    }

    void resetMaterials() {
        int iTotal = materialTimeSlotAr.Length;
        for (int iMaterial = 0; iMaterial < iTotal; ++iMaterial) {
            Color colorGame = materialTimeSlotAr[iMaterial].color;
            materialTimeSlotAr[iMaterial].color = new Color(colorGame.r, colorGame.g, colorGame.b, 1f);
        }
    }

    void OnDestroy() {
        resetMaterials();
    }

    /// <summary>
    /// Error (-1), or any value outside Morning..Night, returns at the first renderer before
    /// anything changes. With no renderers the loop never runs, so the image is not moved either.
    /// </summary>
    public void onTimeSlotNow(TimeSlot i_timeSlot) {
        int iTimeSlot = (int)i_timeSlot;
        int iTotal = tilemapRendererAr.Length;

        for (int iRenderer = 0; iRenderer < iTotal; ++iRenderer) {
            switch (i_timeSlot) {
                case TimeSlot.Morning:
                    transformImageMorning.localPosition = Vector3.zero;
                    break;
                case TimeSlot.Noon:
                case TimeSlot.Evening:
                case TimeSlot.Night:
                    transformImageMorning.localPosition = StaticFunctionEvbetec.s_positionHide;
                    break;
                default:
                    return;
            }


            tilemapRendererAr[iRenderer].material = materialTimeSlotAr[iTimeSlot];
        }
    }
}
