/*
 * Drives an on-screen steering wheel image from a touch and returns a steering factor from -1 to
 * 1. CalculateSteeringFactor is polled each frame. While the wheel area is pressed, it turns the
 * finger's angular movement around the area center into a target angle and eases the image toward
 * it. After release, it eases the image back to upright from the last target over
 * wheelReturnDuration seconds. The factor is read from the image's own z rotation, so the drawn
 * wheel and the returned value match. It returns 0 while either UI reference is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Common.Utils;

namespace Mechanic
{
	[System.Serializable]
	public class SteeringWheel180
	{
		public EaseType wheelReturnEaseType = EaseType.OutBack;
		public float wheelReturnDuration = 1.0f;

		private float lastTouchAngle;
		private bool rotating;
		private float rotationEndTime;
		private float currentTargetWheelAngle;

		[HideInInspector]
		public Image steeringWheelImage;
		[HideInInspector]
		public SimpleRepeatButton steeringWheelArea;
		private Vector3 lastTouchScreenPos;

		public float CalculateSteeringFactor()
		{
			if(steeringWheelArea == null || steeringWheelImage == null)
				return 0;

			if(steeringWheelArea.pressed)
			{
				if(!rotating) StartRotation();
				UpdateRotating();
			}
			else
			{
				if(rotating) EndRotation();
				UpdateNotRotating();
			}
			return GetCurrentSteerFactor();
		}

		private void StartRotation()
		{
			rotating = true;
			ApplyTouchStartToWheelAngle();
		}

		private void UpdateRotating()
		{
			ApplyTouchToWheelAngle();
			// Covers half the remaining gap each frame, so the wheel smooths toward the finger
			// instead of snapping.
			float newAngle = Mathf.LerpAngle(steeringWheelImage.transform.eulerAngles.z, currentTargetWheelAngle, 0.5f);
			steeringWheelImage.transform.eulerAngles = Vector3.forward * newAngle;

		}

		private void EndRotation()
		{
			rotating = false;
			rotationEndTime = Time.realtimeSinceStartup;
		}

		private void UpdateNotRotating()
		{
			// Returns to 0 or 360 depending on which half the wheel ended in. Progress is elapsed
			// time over duration; e.g. 0.5 s after release with a duration of 1 gives 0.5.
			float targetAngle = currentTargetWheelAngle < 180 ? 0 : 360;
			float returnProgress = (Time.realtimeSinceStartup - rotationEndTime)/wheelReturnDuration;
			steeringWheelImage.transform.eulerAngles = Vector3.forward * Easing.Ease(wheelReturnEaseType, currentTargetWheelAngle, targetAngle, returnProgress);
		}

		private void ApplyTouchStartToWheelAngle()
		{
			lastTouchAngle = GetCurrentTouchAngle();
			currentTargetWheelAngle = steeringWheelImage.transform.eulerAngles.z;
		}

		private void ApplyTouchToWheelAngle()
		{
			float currentTouchAngle = GetCurrentTouchAngle();
			float deltaAngle = Mathf.DeltaAngle(lastTouchAngle, currentTouchAngle);
			float newAngle = currentTargetWheelAngle + deltaAngle;

			// Stops a drag from crossing 180 from either side: a wheel at 170 turned by +20 stops
			// at 179 instead of passing into the other half.
			if(currentTargetWheelAngle > 90 && currentTargetWheelAngle < 180 && newAngle > 179 && deltaAngle > 0)
			{
				newAngle = 179;
			}
			if(currentTargetWheelAngle > 180 && currentTargetWheelAngle < 270 && newAngle < 181 && deltaAngle < 0)
			{
				newAngle = 181;
			}

			currentTargetWheelAngle = Mathf.Repeat(newAngle, 360);
			lastTouchAngle = currentTouchAngle;
		}

		private float GetCurrentTouchAngle()
		{
			Vector3 touchScreenPos = GetTouchScreenPos();
			Vector2 localCursor;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(steeringWheelArea.rectTransform, touchScreenPos, null, out localCursor);

			// Angle from the area's up direction, counterclockwise, in 0..360; a touch straight
			// right of center gives 0-90 = -90, wrapped to 270.
			float angle = Mathf.Atan2(localCursor.y, localCursor.x) * Mathf.Rad2Deg;
			angle -= 90;
			if(angle < 0) angle += 360;
			return angle;
		}

		private Vector3 GetTouchScreenPos()
		{
			foreach(Touch touch in Input.touches)
			{
				// Follows only the first finger on the area; if that finger isn't found this
				// frame, the last known position is reused.
				if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && touch.fingerId == steeringWheelArea.fingerIds[0])
				{
					lastTouchScreenPos = touch.position;
					break;
				}
			}
			return lastTouchScreenPos;
		}

		private float GetCurrentSteerFactor()
		{
			float angle = steeringWheelImage.transform.eulerAngles.z;
			if(angle > 180)
			{
				angle -= 360;
			}
			// Maps 0..180 to 0..-1 and 180..360 to 1..0; e.g. 90 gives -0.5, and 270 becomes -90
			// and gives 0.5.
			return -angle/180;
		}
	}
}
