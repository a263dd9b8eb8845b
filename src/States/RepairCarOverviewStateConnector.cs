/*
 * Holds the repair screen's UI references, forwards each button click to an Action that the owning
 * state assigns, and shows timed warnings that fade out. Every on-button action must be set before
 * a click arrives, because the listeners added in Awake call them without a null check.
 */
using Common.Managers.States.UI;
using GameUI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class RepairCarOverviewStateConnector : UIConnector
    {
        public Button analizeButton;
        public Button replaceButton;
        public Button fixButton;
        public Button unmountButton;
        public Button analizeElementButton;
        public Button jobDetailsButton;

        public GameObject partDataPanel;
        public Text partState;
        public Text warningText;
        public Text tutorialText;

        public SimpleRepeatButton dragButton;

        public Action onAnalizeButton;
        public Action onReplaceButton;
        public Action onFixButton;
        public Action onUnmountButton;
        public Action onAnalizeElementButton;
        public Action onJobDetailsButton;

        const float WARNING_DURATION = 3f;
        /// <summary>
        /// A negative value means no warning is showing. ShowWarning sets it to WARNING_DURATION
        /// and Update counts it down.
        /// </summary>
        float warningTimer = -1f;

        void Awake()
        {
            analizeButton.onClick.AddListener(()=> { onAnalizeButton(); });
            replaceButton.onClick.AddListener(()=> { onReplaceButton(); });
            fixButton.onClick.AddListener(()=> { onFixButton(); });
            unmountButton.onClick.AddListener(()=> { onUnmountButton(); });
            analizeElementButton.onClick.AddListener(()=> { onAnalizeElementButton(); });
            jobDetailsButton.onClick.AddListener(()=> { onJobDetailsButton(); });
        }

        public void ShowWarning(string text)
        {
            warningText.text = text;
            warningTimer = WARNING_DURATION;
        }

        /// <summary>
        /// Shows or hides only the four part-action buttons; analyse-car and job details stay as
        /// they are.
        /// </summary>
        public void SetButtonsVisible(bool enable)
        {
            analizeElementButton.gameObject.SetActive(enable);
            unmountButton.gameObject.SetActive(enable);
            fixButton.gameObject.SetActive(enable);
            replaceButton.gameObject.SetActive(enable);
        }

        /// <summary>
        /// A disabled button stays visible but is drawn at 0.3 alpha and ignores clicks.
        /// </summary>
        public void EnableButton(Button button, bool enable)
        {
            button.gameObject.GetComponent<Image>().color = enable ? new Color (1, 1, 1) : new Color(1, 1, 1, 0.3f);
            button.interactable = enable;
        }

        /// <summary>
        /// Alpha follows OutExpo easing over the remaining fraction of the timer. Example: with 1.5
        /// of 3 seconds left the easing input is 0.5. Once the timer drops below zero the warning
        /// is hidden.
        /// </summary>
        void Update()
        {
            if (warningTimer >= 0f)
            {
                warningText.gameObject.SetActive(true);
                warningTimer -= Time.deltaTime;
                
                Color color = warningText.color;
                color.a = Common.Utils.Easing.Ease(Common.Utils.EaseType.OutExpo, 0f, 1f, warningTimer / WARNING_DURATION);
                warningText.color = color;
            }
            else
            {
                warningText.gameObject.SetActive(false);
            }
        }
    }
}
