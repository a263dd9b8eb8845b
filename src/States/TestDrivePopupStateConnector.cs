/*
 * Holds the popup's analysis button text and its two buttons, and relays clicks to
 * onAnalysisButton and onTestDriveButton, which TestDrivePopupState assigns in StartState.
 */
using Common.Managers.States.UI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace States
{
	public class TestDrivePopupStateConnector : UIConnector {

		public TranslateText	analysisButtonText;
		public Button			analysisButton;
		public Button			testDriveButton;

		public System.Action	onAnalysisButton;
		public System.Action	onTestDriveButton;

		private void	Awake()
		{
			analysisButton.onClick.AddListener(()=> {
				onAnalysisButton();
			});
			
			testDriveButton.onClick.AddListener(()=> {
				onTestDriveButton();
			});
		}
	}
}
