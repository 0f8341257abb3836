/*
 * Keeps one tutorial dialog alive across scene loads; a later copy destroys its own GameObject and
 * skips setup.
 */
using UnityEngine;

public class TutorialManager : PageDialog
{
    public static TutorialManager instance;

    public enum TutorialPage
    {
        Error           = -1,
        ClickStage      = 0,
        BigMapMove      = 1,
    }

    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);

            return true;
        }
        else if (instance == this)
        {
            return true;
        }

        Destroy(gameObject);

        return false;
    }

    private void Awake()
    {
        if (!checkSingleton())
            return;

        rectTransformOffset.localPosition = Vector3.zero;
        // The page count is the number of child objects under transformContent, and it sizes the
        // scroll layout as (count, 1).
        iPageCount = transformContent.childCount;

        scrollRectTweenCenter.eventPageNow.Register(onPageNow);
        scrollRectTweenCenter.doAwake(new Vector2Int(iPageCount, 1));
        waitTweenOver = new WaitForSeconds(mainAnimation.speed);
    }
}
