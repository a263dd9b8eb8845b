/*
 * Holds the score screen's points counter and its difficulty and time-left texts, and relays
 * ranking and OK clicks to Action fields that ScoreState sets in StartState.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace States
{
    public class ScoreStateConnector : UIConnector
    {
        public Button rankingButton;
        public Button okButton;
        public GameUI.AnimatedTextCounter points;
        public Text diffPoints;
        public Text timeLeftPoints;

        public Action onRankingButton;
        public Action onOkButton;

        private void Awake()
        {
            // The handlers are read at click time, so they must be assigned before the first
            // click.
            rankingButton.onClick.AddListener(() =>
            {
                onRankingButton();
            });
            okButton.onClick.AddListener(() =>
            {
                onOkButton();
            });
        }
    }
}
