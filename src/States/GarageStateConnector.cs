/*
 * Holds the garage screen's buttons and camera settings and exposes one Action per button. Awake
 * attaches listeners that read each Action field when clicked, so the state can assign them later
 * in StartState.
 */
using Common.Managers.States.UI;
using GameUI;
using Mechanic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// Each listener invokes whatever delegate the matching field holds at click time.
    /// </summary>
    public class GarageStateConnector : UIConnector
    {
        public GarageCamera.GarageCameraConfig garageCameraConfig;
        public Vector3 garageCameraPosition;
        public Vector3 garageCameraRotation;
        public Button jobsButton;
        public Button shopButton;
        public Button toolsButton;
        public Button leaderboardsButton;
        public Button changeGarageButton;
		public SimpleRepeatButton rotateButton;

        public Action onJobsButton;
        public Action onShopButton;
        public Action onToolsButton;
        public Action onLeaderboardsButton;
        public Action onChangeGarageButton;

        private void Awake()
        {
            jobsButton.onClick.AddListener(() => { onJobsButton(); });
            shopButton.onClick.AddListener(() => onShopButton());
            toolsButton.onClick.AddListener(() => onToolsButton());
            leaderboardsButton.onClick.AddListener(() => onLeaderboardsButton());
            changeGarageButton.onClick.AddListener(() => onChangeGarageButton());
        }
    }
}
