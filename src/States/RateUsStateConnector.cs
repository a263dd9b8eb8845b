/*
 * Forwards the rate and later clicks to onRateButton and onLaterButton, which RateUsState sets in
 * StartState; each action is read at click time.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.UI;

namespace States
{
    public class RateUsStateConnector : UIConnector
    {
        public Button rateButton;
        public Button laterButton;

        public Action onRateButton;
        public Action onLaterButton;

        private void Awake()
        {
            rateButton.onClick.AddListener(() => onRateButton());
            laterButton.onClick.AddListener(() => onLaterButton());
        }
    }
}
