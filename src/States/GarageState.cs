/*
 * Main garage screen. StartState binds the connector's five button callbacks to push the job,
 * parts shop, tools shop and garage-choice states or show the leaderboard. It builds a
 * GarageCamera once and drives it on every update after the ad check. Garage upgrades are
 * refreshed on start and on unfreeze. Back switches to TitleState and destroys the garages and
 * initial scene.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using Mechanic;
using UnityEngine;

namespace States
{
    public class GarageState : BaseUIState<GarageStateConnector>
    {
        /// <summary>
        /// Kept across StartState calls and rebuilt only when it or its controller is gone.
        /// </summary>
        private Mechanic.GarageCamera garageCamera;

        protected override TopBarController.TopBarMode topBarMode
        {
            get { return TopBarController.TopBarMode.BackAndCoins; }
        }

        protected override TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get
            {
                return () =>
                {
                    Manager.Get<StateMachineManager>().SetState<TitleState>();
                    EndGameplay.DestroyAllGarages();
                    EndGameplay.ClearInitialScene();
                };
            }
        }

        protected override bool hasBackground
        {
            get { return false; }
        }

        protected override bool hasBackgroundOverlay
        {
            get { return false; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onJobsButton = OnJobs;
            connector.onLeaderboardsButton = OnLeaderboards;
            connector.onShopButton = OnShop;
            connector.onChangeGarageButton = OnChangeGarage;
            connector.onToolsButton = OnTools;

            InitGarage();
            GameObject.FindObjectOfType<GarageConfig>().UpdateGarageUpgrades();
        }

        private void InitGarage()
        {
            // Instantiates the camera prefab, builds the GarageCamera from the scene's
            // GarageConfig, and adds a checker given the object of the first MeshRenderer found
            // from the car pivot upward.
            if (garageCamera == null || garageCamera.cameraController == null)
            {
                GarageConfig garageConfig = GameObject.FindObjectOfType<GarageConfig>();
                var camera = GameObject.Instantiate(GameConfig.instance.cameraPrefab);
                garageCamera = new Mechanic.GarageCamera(garageConfig.cameraConfig, garageConfig.carPivot, camera.transform, connector.rotateButton);

                var checker = camera.AddComponent<DeactivatePlatformWhenUnderGround>();
                checker.Init(garageConfig.carPivot.GetComponentInParent<MeshRenderer>().gameObject);
            }
            else
            {
                // Otherwise the existing camera is kept and only its drag input is rebound to this
                // connector's rotate button.
                garageCamera.dragButton = connector.rotateButton;
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            TryToShowAd();

            garageCamera.Update();
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            GameObject.FindObjectOfType<GarageConfig>().UpdateGarageUpgrades();

            // UnfreezeState can run with either missing, so the rebind is skipped then.
            if (garageCamera != null && connector != null)
            {
                garageCamera.dragButton = connector.rotateButton;
            }
        }

        /// <summary>
        /// Decides from total playtime, truncated to an int, and the time-based ad rules for the
        /// given context.
        /// </summary>
        protected override bool CanShowAd(string contextId)
        {
            var time = Manager.Get<TotalPlaytimeManager>().GetTotalPlaytime();
            return Manager.Get<ModelManager>().timeBasedAdRequirements.HasToShowAdForContext(contextId, (int)time);
        }

        private void OnJobs()
        {
            Manager.Get<StateMachineManager>().PushState<ChooseJobState>();
        }

        private void OnShop()
        {
            Manager.Get<StateMachineManager>().PushState<PartsShopState>();
        }

        private void OnTools()
        {
            Manager.Get<StateMachineManager>().PushState<ToolsShopState>();
        }

        private void OnLeaderboards()
        {
            // Looks up the leaderboard ID by key and opens that ranking.
            Manager.Get<SocialPlatformManager>().social.ShowRanking(Singleton<GooglePlayConstants>.@get.GetIDFor("leaderboard_motor_mechanic"));
        }

        private void OnChangeGarage()
        {
            Manager.Get<StateMachineManager>().PushState<ChooseGarageState>();
        }
    }
}
