/*
 * Lets wheel colliders be shifted by a 0–1 value and keeps rim meshes at the posed wheel height.
 * Awake records each collider's default local position, and UpdateWheelColliderOffset interpolates
 * from it toward MaximumWheelOffset. Every frame, Update copies each posed wheel's height onto its
 * SuspensionParent.
 */
using UnityEngine;

/// <summary>
/// Suspension wheel.
/// </summary>
[System.Serializable]
public class SuspensionWheel
{
	public WheelCollider wheelCollider;
	/// <summary>
	/// The collider's displacement at Value 1.
	/// </summary>
	public Vector3 MaximumWheelOffset;
	public GameObject SuspensionParent;
	[HideInInspector]
	public Vector3 WCDefaultLocalPosition;
}

public class SuspensionController : MonoBehaviour
{
	public SuspensionWheel[] suspensionWheels;

	private Vector3 WCWorldPose;

	private void Awake()
	{
		foreach (SuspensionWheel SuspWheel in suspensionWheels)
		{
			SuspWheel.WCDefaultLocalPosition = SuspWheel.wheelCollider.transform.localPosition;
		}
	}

	//Update position of the wheel collider for the particular wheel
	public void UpdateWheelColliderOffset(SuspensionWheel wheel, float Value)
	{
		// Vector3.Lerp clamps Value to 0–1; e.g. 0.5 with an offset of (0,0.1,0) raises the
		// collider 0.05.
		wheel.wheelCollider.transform.localPosition = Vector3.Lerp(wheel.WCDefaultLocalPosition, wheel.WCDefaultLocalPosition + wheel.MaximumWheelOffset, Value);
	}

	//Move the rim of the wheel depending on the offset of the wheel collider
	private void PoseSuspensionHeight()
	{
		foreach (SuspensionWheel SuspWheel in suspensionWheels)
		{
			if (SuspWheel.SuspensionParent == null || SuspWheel.wheelCollider == null)
			{
				continue;
			}

			Quaternion WCWorldRotation;
			SuspWheel.wheelCollider.GetWorldPose(out WCWorldPose, out WCWorldRotation);

			if (SuspWheel.SuspensionParent != null)
			{
				// Converts into the parent's space so only y changes, while the local x and z are
				// kept.
				Vector3 localPosInWheelParent = SuspWheel.SuspensionParent.transform.parent.InverseTransformPoint(WCWorldPose);
				Vector3 localPos = SuspWheel.SuspensionParent.transform.localPosition;
				localPos.y = localPosInWheelParent.y;
				SuspWheel.SuspensionParent.transform.localPosition = localPos;
			}
		}
	}

	private void Update()
	{
		PoseSuspensionHeight();
	}
}
