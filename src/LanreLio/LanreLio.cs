/*
 * Wires the game's managers together at startup and restarts rounds. Awake runs each manager's
 * doAwake in a fixed order. It connects the network component's two gift events to the girl
 * manager, and the girl's serial request back to the network component, then starts a round with
 * resetGame. Start finishes the card setup and plays background track 0 at volume 0.7, and Update
 * advances the timer every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanreLio
{

    public class LanreLio : MonoBehaviour
    {

        public CardManager cardManager;
        public TimeManager timeManager;
        public ScoreManager scoreManager;
        public MagicGirlManager magicGirlManager;
        public StartControl startControl;
        public AudioManagerCall audioManagerCall;
        public BatFly batFly;
        public Text textLevel;
        public ElratraNet elratraNet;

        private void Awake()
        {
            cardManager.doAwake();
            batFly.doAwake();
            magicGirlManager.doAwake();
            startControl.doAwake();
            timeManager.doAwake();
            elratraNet.eventGift.Register(magicGirlManager.onGift);
            elratraNet.eventGiftSNandItem.Register(magicGirlManager.onGiftSNandItem);
            magicGirlManager.eventGetTimeAndSN.Register(elratraNet.getTimeAndSN);
            if (GameManager.First == 0)
            {
                GameManager.First = 1;
            }
            resetGame();
        }
        private void Start()
        {
            cardManager.doStart();
            AudioCenter.s_audioSourceBGM.volume = 0.7f;
            audioManagerCall.playBGM(0);
        }

        private void Update()
        {
            timeManager.doUpdate();
        }
        /// <summary>
        /// Restarts at the level and score stored in GameManager. The label shows Level + 1, so a
        /// stored Level of 0 displays "1", and the same level number is handed to the card manager.
        /// </summary>
        public void resetGame()
        {
            textLevel.text = (GameManager.Level + 1).ToString();
            timeManager.init();
            scoreManager.init(GameManager.Score);
            cardManager.init(GameManager.Level);
            startControl.tweeningShowStartMeau(false);
            magicGirlManager.init();
        }
        /// <summary>
        /// Mirrors resetGame with everything at zero, but clears GameManager's score and level
        /// first so any later reset or bonus calculation also starts from a new game.
        /// </summary>
        public void resetGameToZero()
        {
            GameManager.Score = 0;
            GameManager.Level = 0;
            textLevel.text = "1";
            timeManager.init();
            scoreManager.init(0);
            cardManager.init(0);
            startControl.tweeningShowStartMeau(false);
            magicGirlManager.init();
        }
    }

}
