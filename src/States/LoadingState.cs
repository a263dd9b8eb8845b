/*
 * A loading screen that shows the current car's state graphic, set up once per instance on its
 * first start.
 */
using Common.Managers;
using Common.Managers.States;

using Gameplay;

using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class LoadingState : BaseUIState<LoadingStateConnector>
	{
		public float maxAlpha;

		private bool inited = false;

		protected override bool hasBackground
		{
			get
			{
				return false;
			}
		}
		
		public override void StartState(StartParameter parameter) 
		{
			base.StartState(parameter);

			if(!inited){
				// Scales the logo relative to the default width; e.g. a screen 1080 wide against a
				// default of 720 gives 1.5.
				float multiplier = (float) Screen.width/ Common.Managers.ResolutionManager.defaultResolutionWidth;

				connector.logoImage.sprite = GlobalData.repairCarScene.car.graphicSpriteForStates;
				Color logoImageColor = connector.logoImage.color;
				// The logo starts fully transparent.
				logoImageColor.a = 0;
				connector.logoImage.color = logoImageColor;
				connector.logoImage.transform.localScale = new Vector3 (multiplier, multiplier, 1);

				// Later starts skip the sprite, alpha and scale setup.
				inited = true;
			}
		}

		public override void UpdateMachineState()
		{
			base.UpdateMachineState();
		}
	}
	
	public class LoadingStateConnector : Common.Managers.States.UI.UIConnector
	{
		public Image logoImage;
	}
}
