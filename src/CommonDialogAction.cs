/*
 * Drives one shared confirm and cancel dialog that lives across scene loads. addButtonAction fills
 * in the title and text and lays out the buttons according to which callbacks were given. show and
 * hide pass the opening and closing to a serialized ScaleEnlargeAnimation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CommonDialogAction : MonoBehaviour
{
    public static CommonDialogAction instance;

    public Button buttonConfirm;
    public Button buttonClose;
    public Text textContent, textTitle;
    public RectTransform rectConfirm, rectClose;
    Vector3 localVectorConfirm = new Vector3(180f, 0f, 0f);
    Vector3 localVectorClose = new Vector3(-180f, 0f, 0f);

    [SerializeField]
    ScaleEnlargeAnimation ScaleEnlargeAnimation;

    /// <summary>
    /// The first instance becomes instance and survives scene changes. Any later copy destroys its
    /// own game object, so only one dialog exists.
    /// </summary>
    bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            return true;
        }
        else if(instance == this)
            return true;
        else
        {
            Destroy(this.gameObject);
            return false;
        }
    }

    void addConfirmAction(UnityAction i_confirmAction)
    {
        // After running, the listener removes all listeners from its button, so each action fires
        // for one click only.
        buttonConfirm.onClick.AddListener(() => 
        {
            i_confirmAction.Invoke();
            this.buttonConfirm.onClick.RemoveAllListeners();
        });
    }

    void addCloseAction(UnityAction i_closeAction)
    {
        buttonClose.onClick.AddListener(() => 
        {
            i_closeAction.Invoke();
            this.buttonClose.onClick.RemoveAllListeners();
        });
    }

    private void Awake()
    {
        if (!checkSingleton())
            return;
    }

    public void addButtonAction(string i_Title, string i_Content, UnityAction i_confirmAction = null, UnityAction i_closeAction = null)
    {
        textContent.text = i_Content;
        textTitle.text = i_Title;
        // A new dialog replaces the actions an earlier one left on either button.
        this.buttonConfirm.onClick.RemoveAllListeners();
        this.buttonClose.onClick.RemoveAllListeners();
        //若兩個答案都有
        if (i_confirmAction != null && i_closeAction != null)
        {
            // With both actions the buttons sit side by side, confirm at x 180 and close at x
            // -180.
            this.rectConfirm.localPosition = this.localVectorConfirm;
            this.rectClose.localPosition = this.localVectorClose;
            this.addCloseAction(i_closeAction);
            this.addConfirmAction(i_confirmAction);
        }
        else if (i_confirmAction == null && i_closeAction != null)
        {
            // With only one action, that button is centered at zero and the other is moved to the
            // shared hide position; the next branch mirrors this for confirm.
            this.rectConfirm.localPosition = StaticFunctionEvbetec.s_positionHide;
            this.rectClose.localPosition = Vector3.zero;
            this.addCloseAction(i_closeAction);
        }
        else if(i_closeAction == null && i_confirmAction != null)
        {
            this.rectClose.localPosition = StaticFunctionEvbetec.s_positionHide;
            this.rectConfirm.localPosition = Vector3.zero;
            this.addConfirmAction(i_confirmAction);
        }
        else//兩個都是空的
        {
            this.rectConfirm.localPosition = StaticFunctionEvbetec.s_positionHide;
            this.rectClose.localPosition = StaticFunctionEvbetec.s_positionHide;
        }
    }

    public void show(UnityAction i_BackgroundCallback = null)
    {
        // A non-null callback replaces the backdrop's click handlers, so tapping the backdrop runs
        // it.
        this.ScaleEnlargeAnimation.setActive(true, i_BackgroundCallback);
    }

    public void hide()
    {
        this.ScaleEnlargeAnimation.setActive(false);
    }

    public bool getActive()
    {
        return ScaleEnlargeAnimation.getActive();
    }
}
