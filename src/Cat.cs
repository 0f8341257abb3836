/*
 * Moves and animates a cat on a tilemap. onAwake stores the navigator and hides the cat,
 * initialize shows it at a named point with a walk state, and navigate sends it toward another
 * point. Points are taken from transformNavigatePointAr by the (int) value of CatNavigatePoint, so
 * the array order must follow that enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cat : MonoBehaviour
{
    public Animator animatorThis;
    public RectTransform rectTransformThis;

    public Image imageThis;
    public Vector2Int imageSizeHorizon;
    public Vector2Int imageSizeVertical;


    Navigation4Tilemap navigation4TilemapCat;

    public Transform[] transformNavigatePointAr;

    public void onAwake(Navigation4Tilemap i_navigation4TilemapCat)
    {
        navigation4TilemapCat = i_navigation4TilemapCat;
        gameObject.SetActive(false);
    }

    public void initialize(CatNavigatePoint i_startPoint, WalkStateData i_walkStateData)
    {
        gameObject.SetActive(true);

        transform.position = transformNavigatePointAr[(int)i_startPoint].transform.position;
        enterWalkingAnimation(i_walkStateData);
    }

    public void navigate(CatNavigatePoint i_endPoint)
    {
        navigation4TilemapCat.navigateToWorldPosition(transformNavigatePointAr[(int)i_endPoint].transform.position, true, true, Navigation4Tilemap.UpdatePositionMode.None);
    }

    public void testWalk(string i_strWalkDirection)
    {
        // Builds a Walk state from the direction parsed out of the string and applies it.
        WalkStateData walkStateData = new WalkStateData(Navigation4Tilemap.WalkState.Walk, StaticFunctionEvbetec.convertStringToEnum(Navigation4Tilemap.WalkDirection.Down, i_strWalkDirection));
        enterWalkingAnimation(walkStateData);
    }

    public void enterWalkingAnimation(WalkStateData i_data)
    {
        // The direction is applied before the state is checked. An unhandled state still turns the
        // cat and only leaves bWalking unchanged.
        faceWalkDirection(i_data.walkDirection);
        switch (i_data.walkState)
        {
            case Navigation4Tilemap.WalkState.IdleKeep:
                animatorThis.SetBool("bWalking", false);
                break;
            case Navigation4Tilemap.WalkState.Idle:
                animatorThis.SetBool("bWalking", false);
                break;

            case Navigation4Tilemap.WalkState.Walk:
                animatorThis.SetBool("bWalking", true);
                break;

            default:
                return;
        }
    }

    public void faceWalkDirection(Navigation4Tilemap.WalkDirection i_walkDirection)
    {
        // iDirection receives the raw enum value for any direction. Right and Left use
        // imageSizeHorizon, Up and Down use imageSizeVertical, and any other value keeps the
        // current size.
        animatorThis.SetInteger("iDirection", (int)i_walkDirection);
        switch (i_walkDirection)
        {
            case Navigation4Tilemap.WalkDirection.Right:
                rectTransformThis.sizeDelta = (Vector2)imageSizeHorizon;
                break;
            case Navigation4Tilemap.WalkDirection.Left:
                rectTransformThis.sizeDelta = (Vector2)imageSizeHorizon;
                break;
            case Navigation4Tilemap.WalkDirection.Up:
                rectTransformThis.sizeDelta = (Vector2)imageSizeVertical;
                break;
            case Navigation4Tilemap.WalkDirection.Down:
                rectTransformThis.sizeDelta = (Vector2)imageSizeVertical;
                break;
            default:
                return;
        }
    }
}
