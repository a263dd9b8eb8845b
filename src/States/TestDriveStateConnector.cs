/*
 * Exposes the test drive controls and a translated, capitalised "Distance x/max" label.
 * SetMaxDistance stores the maximum and shows zero. SetDistance redraws the label only after more
 * than one unit of progress since it was last drawn.
 */
using Common.Managers;
using Common.Managers.States.UI;
using GameUI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class TestDriveStateConnector : UIConnector
	{
		public SimpleRepeatButton	gasPedal;
		public SimpleRepeatButton	brakePedal;
		public AnimatedRepeatButton	steeringWheel;
		public Image				steeringWheelImage;
		public Text					distanceText;

		private float				lastDistance;

		private float				maxDistance;

		private void	Awake()
		{
		}

		public void SetMaxDistance(float distance)
		{
			maxDistance = distance;
			SetDistanceText (0f, maxDistance);
		}

		public void		SetDistance(float distance)
		{
			// Example: last shown 10, a new 10.8 leaves the label alone, while 11.2 shows 11 and
			// becomes the new reference.
			if (distance - lastDistance > 1f)
			{
				SetDistanceText (distance, maxDistance);
				lastDistance = distance;
			}
		}

		private void	SetDistanceText(float distance, float maxDistance)
		{
			string	output = Manager.Get<TranslationsManager>().GetText ("testdrive.distance", "Distance");

			output = StringTransformations.FirstLetterUpper(output);

			// The distance is rounded to a whole number and the maximum uses the float's default
			// text, so 250.4 of 500 reads "Distance 250/500".
			output += " " + Mathf.RoundToInt(distance) + "/" + maxDistance;

			distanceText.text = output;
		}
	}
}
