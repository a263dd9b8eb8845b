/*
 * A reusable two-button popup whose content comes entirely from the start parameter. The caller
 * supplies three callbacks, which receive the left button, the right button and the message
 * together with their text components. StartState invokes them in that order, then refreshes all
 * three texts. If any callback is null, or the parameter is of another type, StartState throws.
 */
using Common.Managers;
using Common.Managers.States;

using UnityEngine;
using UnityEngine.UI;

namespace States
{	
	public class GenericPopupStateStartParameter : StartParameter 
	{
		public delegate void ButtonConfiguration(Button button, TranslateText text);
		public delegate void TextConfiguration(TranslateText text);
		
		public ButtonConfiguration configureLeftButton;
		public ButtonConfiguration configureRightButton;
		public TextConfiguration configureMessage;
	}
	
	public class GenericPopupState : BaseUIState<GenericPopupStateConnector> 
	{
		private GenericPopupStateStartParameter startParameter;
		
		protected override bool hasBackground
		{
			get
			{
				return false;
			}
		}
		
		protected override bool hasBackgroundOverlay
		{
			get
			{
				return true;
			}
		}
		
		public override void StartState(Common.Managers.States.StartParameter parameter) 
		{
			base.StartState(parameter);
			
			startParameter = parameter as GenericPopupStateStartParameter;
			
			startParameter.configureLeftButton(connector.leftButton, connector.leftButtonText);
			startParameter.configureRightButton(connector.rightButton, connector.rightButtonText);
			startParameter.configureMessage(connector.message);

			// Refreshes after configuration so text set by the callbacks is shown.
			connector.leftButtonText.ForceRefresh();
			connector.rightButtonText.ForceRefresh();
			connector.message.ForceRefresh();
		}
	}
	
	public class GenericPopupStateConnector : Common.Managers.States.UI.UIConnector 
	{	
		public Button rightButton;
		public Button leftButton;
		
		public TranslateText rightButtonText;
		public TranslateText leftButtonText;
		
		public TranslateText message;
	}
}
