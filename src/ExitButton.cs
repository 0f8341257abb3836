/*
 * Runs the exit-game confirmation. On a click it reuses the shared dialog panel, swaps the Yes
 * button's sprites, records the player's answer, and when the dialog's out-animation finishes it
 * restores the sprites and loads the BigMap scene if Yes was chosen. doStart must run first,
 * because it creates the delegates that OnPointerClick registers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExitButton : MonoBehaviour
{
    public SceneSlidingPuzzle sceneSlidingPuzzle;
    public PanelManger panelManger;
    public LevelTimeManger levelTimeManger;
    public LevelManager levelManager;
    public Image imageYesButton;
    public Button buttonYes;
    public Sprite SpriteYesButton;
    public Sprite SpritePressedYesButton;
    public Sprite changeSpriteYesButton;
    public Sprite changeSpritePressedYesButton;
    public DoozyUI.UIElement uIElementDialogPanel;

    SpriteState spriteStateYesButton;
    bool bIsYes;

    UnityAction unityActionYes;
    UnityAction unityActionNo;
    UnityAction unityActionOnOutFinish;

    string actionMessage = string.Empty;

    public void doStart()
    {
        spriteStateYesButton = new SpriteState();
        actionMessage = "離開遊戲";
        unityActionOnOutFinish = uIElementOnOutFinish;
        unityActionYes = actionYes;
        unityActionNo = actionNo;
    }


    public void OnPointerClick()
    {
        AudioManager.playSE(2);
        levelManager.resetStars();

        imageYesButton.sprite = changeSpriteYesButton;

        // Subscribes for a single close; uIElementOnOutFinish removes every listener from this
        // event.
        uIElementDialogPanel.OnOutAnimationsFinish.AddListener(unityActionOnOutFinish);

        spriteStateYesButton.pressedSprite = changeSpritePressedYesButton;
        // SpriteState is a struct, so the changed copy must be assigned back to the button to take
        // effect.
        buttonYes.spriteState = spriteStateYesButton;

        panelManger.doAction_CreateYes(unityActionYes).
            doAction_CreateNo(unityActionNo).setMessage(actionMessage);
        DoozyUI.UIManager.ShowUiElement("DialogPanel", "DialogUI");
    }


    private void actionYes()
    {
        bIsYes = true;
        AudioManager.playSE(9);
        // Puts the normal pressed sprite back, so other dialogs using this button look unchanged.
        spriteStateYesButton.pressedSprite = SpritePressedYesButton;
        buttonYes.spriteState = spriteStateYesButton;
    }

    private void actionNo()
    {
        bIsYes = false;
        spriteStateYesButton.pressedSprite = SpritePressedYesButton;
        buttonYes.spriteState = spriteStateYesButton;

     
        // Declining resumes the timer and puzzle input.
        levelTimeManger.TimeSwitch(true);
        sceneSlidingPuzzle.onMoveSwitch(true);
    }

    private void uIElementOnOutFinish()
    {
        imageYesButton.sprite = SpriteYesButton;
        // RemoveAllListeners clears every subscriber to this event, not just this one.
        uIElementDialogPanel.OnOutAnimationsFinish.RemoveAllListeners();
        if (bIsYes)
        {
            SceneManager.LoadSceneAsync("BigMap");
        }
    }
}
