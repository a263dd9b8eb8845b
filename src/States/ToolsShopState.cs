/*
 * Lists the tools from the upgrades config in order. A tool is owned if the player holds at least
 * one, and unlocked if it is first or the tool before it is owned. Clicking a tool pushes
 * OrderToolState for it, and the list is rebuilt on unfreeze so changes made there show on return.
 * UpdateState calls DeliveryData.Update every frame.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using GameUI;
using Mechanic;
using UnityEngine;

namespace States
{
	public class ToolsShopState : BaseUIState<ToolsShopStateConnector>
	{
		protected override bool hasBackground
		{
			get { return true; }
		}

		protected override TopBarController.TopBarMode topBarMode
		{
			get { return TopBarController.TopBarMode.BackAndCoins; }
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get { return () =>
			{
					// Pops this state, then sets GarageState.
					Manager.Get<StateMachineManager>().PopState();
					Manager.Get<StateMachineManager>().SetState<GarageState>();
			}; }
		}

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			connector.onToolClick = OnToolClick;

			UpdateList();
		}

		private void UpdateList()
		{
			connector.ClearList();

			Tool[] tools = GameConfig.upgradesConfig.toolsDetails;

			for (int n = 0; n < tools.Length; ++n)
			{
				Tool tool = tools[n];

				bool owned = GlobalData.PartCount(tool.toolName) > 0;
				// Example: for tools A, B and C with only A owned, A is owned, B is unlocked and C
				// stays locked.
				bool unlocked = false;

				// First part is automatically unlocked, other need predecessor
				if (n == 0 || GlobalData.PartCount(tools[n - 1].toolName) > 0)
				{
					unlocked = true;
				}


				Sprite icon = tool.icon;
				string translatedName = StringTransformations.FirstLetterUpper(Misc.GetCustomNameFromTranslations(tool.toolName));

				connector.AddTool(tool, translatedName, icon, owned, unlocked);
			}
		}

		public override void UpdateState()
		{
			base.UpdateState();
			DeliveryData.Update();
		}

		public override void UnfreezeState()
		{
			base.UnfreezeState();
			// The list is rebuilt after a pushed state closes, so ownership made there shows up.
			UpdateList();
		}

		private void OnToolClick(Tool tool)
		{
			Manager.Get<StateMachineManager>().PushState<OrderToolState>(new OrderToolStateStartParameter { tool = tool });
		}
	}
}
