/*
 * Shows the preview of the current picture and detects a long press on it. A press held longer
 * than 0.4 seconds pauses the timer and puzzle input, clears the level stars, and opens the
 * picture list. doUpdate must be called every frame for the press to be measured.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SampleCG : MonoBehaviour
{
    public LevelManager levelManager;
    public SceneSlidingPuzzle sceneSlidingPuzzle;
    public LevelTimeManger levelTime;

    bool isDown = false;
    float lastIsDownTime;
    float delay = 0.4f;


    public void doUpdate()
    {

        if (isDown)
        {
            // Fires once per press: isDown is cleared, so holding longer does not repeat;
            // releasing or leaving before 0.4 s cancels.
            if (Time.time - lastIsDownTime > delay)
            {
                longClickchangeImage();
                lastIsDownTime = Time.time;
                isDown = false;
            }
        }


    }


    public void onChangeCGSample(Texture2D texture2D)
    {
        // A new Sprite is made from the whole texture on each call, with its pivot at the
        // bottom-left.
        GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
    }


    public void longClickchangeImage()
    {
    
        levelManager.resetStars();
        levelTime.TimeSwitch(false);
        sceneSlidingPuzzle.onMoveSwitch(false);
        DoozyUI.UIManager.ShowUiElement("cgList", "DialogUI");
    }
    public void onPointerDown()
    {
        isDown = true;
        lastIsDownTime = Time.time;
    }
    public void onPointerUp()
    {
        isDown = false;
    }
    public void onPointerExit()
    {
        isDown = false;
    }
}
