/*
 * Holds the success screen's customer photo, description and accept button, and relays accept
 * clicks to onAcceptButton, which SuccessState assigns when it starts.
 */
using Common.Managers.States.UI;
using Gameplay;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace States
{
    public class SuccessStateConnector : UIConnector
    {
        public Image customerPhoto;
        public Text description;
        public Button acceptButton;

        public Action onAcceptButton;

        private void Awake()
        {
            acceptButton.onClick.AddListener(() =>
            {
                onAcceptButton();
            });
        }
    }
}
