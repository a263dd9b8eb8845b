/*
 * Drives the bar over the screens. SetMode shows or hides the back button, coin counter and timer,
 * and stores where the back action comes from. Update polls the saved coins and passes any change
 * to the counter's animation, and SetTimer writes the time left. Until SetMode gives a source, the
 * back button does nothing.
 */
using Gameplay;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// The bar above the screens: back button, coins and the job's timer, shown as the screen's
    /// mode says.
    /// </summary>
    public class TopBarController : MonoBehaviour
    {
        public enum TopBarMode
        {
            None,
            All,
            BackAndTimer,
            BackAndCoins,
            BackAndCoinsAndTimer,
            Coins,
        }

        public delegate void OnReturnTransition();

        public Button backButton;
        public Text coinsText;
        public Text timerText;

        private Func<OnReturnTransition> returnTransition;
        private int shownCoins;

        private void Awake()
        {
            backButton.onClick.AddListener(OnBack);
        }

        private void Update()
        {
            // Coins earned or spent anywhere count to the new amount.
            int coins = GlobalData.coins;
            if (coins != shownCoins)
            {
                SetCoins(coins, true);
            }
        }

        public void SetMode(TopBarMode mode, Func<OnReturnTransition> returnTransition)
        {
            this.returnTransition = returnTransition;

            // Each flag lists the modes that show its widget: BackAndCoins, for example, shows
            // back and coins and hides the timer, and None hides all three.
            bool back = mode == TopBarMode.All || mode == TopBarMode.BackAndTimer || mode == TopBarMode.BackAndCoins || mode == TopBarMode.BackAndCoinsAndTimer;
            bool coins = mode == TopBarMode.All || mode == TopBarMode.BackAndCoins || mode == TopBarMode.BackAndCoinsAndTimer || mode == TopBarMode.Coins;
            bool timer = mode == TopBarMode.All || mode == TopBarMode.BackAndTimer || mode == TopBarMode.BackAndCoinsAndTimer;

            backButton.gameObject.SetActive(back);
            coinsText.gameObject.SetActive(coins);
            timerText.gameObject.SetActive(timer);
        }

        public void SetCoins(int coins, bool animate)
        {
            // Stored first, so the next Update sees no difference and does not restart the
            // animation every frame. coinsText needs an AnimatedTextCounter on the same object.
            shownCoins = coins;
            var counter = coinsText.GetComponent<AnimatedTextCounter>();
            if (animate)
            {
                counter.AnimateTo(coins);
            }
            else
            {
                counter.SetValue(coins);
            }
        }

        public void SetTimer(float secondsLeft)
        {
            timerText.text = Misc.TimeToString(secondsLeft);
        }

        /// <summary>
        /// The transition is asked for at the click, so a screen may change it after it started.
        /// </summary>
        private void OnBack()
        {
            // A missing source, or a source that returns null, leaves the click without effect.
            OnReturnTransition transition = returnTransition != null ? returnTransition() : null;
            if (transition != null)
            {
                transition();
            }
        }
    }
}
