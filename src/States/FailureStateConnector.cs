/*
 * Holds the failure screen's photo, text and OK button; a click runs whatever onOkButton holds at
 * that moment.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.UI;

namespace States
{
    public class FailureStateConnector : UIConnector
    {
        public Image customerPhoto;
        public Text description;
        public Button okButton;

        public Action onOkButton;

        private void Awake()
        {
            okButton.onClick.AddListener(() => onOkButton());
        }
    }
}
