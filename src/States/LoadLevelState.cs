/*
 * A loading screen that subscribes to level events, runs the caller's load action and pops itself
 * when a level END event arrives.
 */
using Common.Managers;
using Common.Managers.States;

using Gameplay;

using UnityEngine.UI;
using System;

namespace States
{	
	public class LoadLevelStateStartParameter : StartParameter 
	{
		public Action onLoadAction;
	}

	public class LoadLevelState : BaseUIState<LoadLevelStateConnector>
	{
		protected override bool hasBackground
		{
			get 
			{
				return false;
			}
		}
		
		public override void StartState(Common.Managers.States.StartParameter parameter) 
		{
			base.StartState(parameter);
			// Subscribes before running the action, so an END raised during the action is still
			// handled.
			Gameplay.LevelLoader.LevelEvent += OnLevelLoad;
			(parameter as LoadLevelStateStartParameter).onLoadAction();
		}

		private void OnLevelLoad(LevelEvents levelEvent)
		{
			if(levelEvent == LevelEvents.END)
			{
				Manager.Get<StateMachineManager>().PopState();
			}
		}
	}
	
	public class LoadLevelStateConnector : Common.Managers.States.UI.UIConnector{}
}
