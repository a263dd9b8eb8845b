/*
 * Start parameter carrying a callback to invoke on return and a noEmailMode flag.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace States {
	public class SupportStateStartParameter:StartParameter
	{
		public OnReturn onReturn;
		public bool noEmailMode;
		public delegate void OnReturn();
	}
}
