/*
 * Holds the drag button and camera that the fix-part minigame uses.
 */
using Common.Managers.States.UI;
using GameUI;
using UnityEngine;

namespace States
{
	public class FixPartMinigameStateConnector : UIConnector
	{
		public SimpleRepeatButton dragButton;
		public Camera cam;

		private void Awake()
		{
		}
	}
}
