/*
 * Start parameter that carries the Tool to be ordered.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;

namespace States
{
	public class OrderToolStateStartParameter : StartParameter
	{
		public Tool tool;
	}
}
