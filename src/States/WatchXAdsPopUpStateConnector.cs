/*
 * Exposes the popup's message text and forwards the watch and cancel clicks to onWatchButton and
 * onCancelButton, which WatchXAdsPopUpState assigns when it starts.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.UI;

namespace States
{
    public class WatchXAdsPopUpStateConnector : UIConnector
    {
        public Text message;
        public Button watchButton;
        public Button cancelButton;

        public Action onWatchButton;
        public Action onCancelButton;

        private void Awake()
        {
            watchButton.onClick.AddListener(() => onWatchButton());
            cancelButton.onClick.AddListener(() => onCancelButton());
        }
    }
}
