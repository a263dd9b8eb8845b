/*
 * Forwards the play button's click to onPlayButton, read at click time, which TitleState assigns.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.UI;

namespace States
{
    public class TitleStateConnector : UIConnector
    {
        public Button playButton;

        public Action onPlayButton;

        private void Awake()
        {
            playButton.onClick.AddListener(() => onPlayButton());
        }
    }
}
