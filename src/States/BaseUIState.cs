using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using GameUI;
using UnityEngine;

namespace States
{
    /// <summary>
    /// A screen: its connector comes from the UI prefab named after the connector type and lives
    /// under the UI root while the state runs.
    /// </summary>
    public abstract class BaseUIState<T> : BaseState where T : UIConnector
    {
        public T connector;

        protected virtual bool hasBackground { get { return true; } }
        protected virtual bool hasBackgroundOverlay { get { return false; } }
        protected virtual TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.None; } }

        protected virtual TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get { return () => Manager.Get<StateMachineManager>().PopState(); }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            var ui = Manager.Get<CommonUIManager>();
            var prefab = Resources.Load<GameObject>("UI/" + typeof(T).Name);
            GameObject connectorObject = Instantiate(prefab, ui.uiRoot, false);
            connector = connectorObject.GetComponent<T>();

            ApplyScreenSettings();
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            ApplyScreenSettings();
        }

        public override void FinishState()
        {
            base.FinishState();
            if (connector != null)
            {
                // Hidden at once; the object itself goes at the end of the frame.
                connector.gameObject.SetActive(false);
                Destroy(connector.gameObject);
            }
        }

        private void ApplyScreenSettings()
        {
            var ui = Manager.Get<CommonUIManager>();
            // The transition is asked for when Back is clicked, so states may set what it reads
            // after this call.
            ui.SetTopBar(topBarMode, () => topBarOnReturnTransition);
        }

        protected virtual bool CanShowAd(string contextId)
        {
            return false;
        }

        protected void TryToShowAd()
        {
            if (CanShowAd(AdsContext.ContextTypeToStringId(AdsContext.ContextType.GARAGE)))
            {
                Services.Ads.ShowInterstitial();
            }
        }
    }
}
