/*
 * Fills the job details panel and forwards accept clicks to onAccept. That field is read at click
 * time, so the state can set it after Awake.
 */
using Common.Managers.States.UI;
using GameUI;
using Gameplay;
using Mechanic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class JobDetailsStateConnector : UIConnector
    {
        public Image customerPhoto;
        public Text timeLimit;
        public Text reward;
        public Text description;
        public Text areaText;
        public Button acceptButton;

        public Action onAccept;

        private void Awake()
        {
            acceptButton.onClick.AddListener(() => onAccept());
        }

        /// <summary>
        /// preserveAspect keeps the photo's proportions; the time goes through Misc.TimeToString
        /// and the reward is printed as an integer.
        /// </summary>
        public void ApplyJob(Sprite photo, float time, int rew, string desc, string area)
        {
            customerPhoto.sprite = photo;
            customerPhoto.preserveAspect = true;

			timeLimit.text = Misc.TimeToString (time);
			reward.text = rew.ToString ();
            description.text = desc;
            areaText.text = area;
        }
    }
}
