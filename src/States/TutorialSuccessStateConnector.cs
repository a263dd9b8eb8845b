/*
 * Holds the two page objects and relays OK and buy-tools clicks to Action fields that
 * TutorialSuccessState assigns at start.
 */
using Common.Managers.States.UI;
using GameUI;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace States
{
    public class TutorialSuccessStateConnector : UIConnector
    {
        public GameObject firstPage;
        public GameObject secondPage;
        public Button okButton;
        public Button buyToolsButton;

        public Action onOkButton;
        public Action onBuyToolsButton;

        private void Awake()
        {
            // The handlers are read at click time, so they must be assigned before the first
            // click.
            okButton.onClick.AddListener(() =>
            {
                onOkButton();
            });
            buyToolsButton.onClick.AddListener(() =>
            {
                onBuyToolsButton();
            });
        }
    }
}
