using UnityEngine;

/// <summary>
/// Car tuning camera.
/// </summary>
public class CarTuningCamera : MonoBehaviour
{
	public float MouseSpeed = 4.0f;						//Speed of the mouse camera controls
	public float MouseScrollSpeed = 2.0f;				//Speed of the zoom in/out
	public enum CameraType {Free, Follow};				
	public CameraType cameraType;
	private Transform Target;							//Current target of the camera
	private Transform MainTarget;
	private Vector3 SmoothMovingTarget;
	private float CurrentDistanceCam;				
	public float MinDistance = 3f;						//Minimal distance to the target
	public float MaxDistance = 4;						//Maximal distance to the target
	private float DistanceCam;							//Distance to the target
	private float rotX;									//Horizontal rotation degree
	private float rotY;									//Vertical rotation degree

	private float VelY,VelZ,RotAngle;
	public float FollowDistance = 5;
	public float FollowHeight = 2;

	private void Start()
	{
		// Target must already be set through ChangeMainTarget or ChangeTarget before Start runs.
		SmoothMovingTarget = Target.position;
		DistanceCam = CurrentDistanceCam = MaxDistance;
		rotX = -150;
		rotY = 10;
	}

	/// <summary>
	/// Each mode method also sets cameraType, so calling one directly switches the mode.
	/// </summary>
	private void FixedUpdate()
	{
		if (cameraType == CameraType.Follow)
		{
			DoFollowCamera ();
		}

		if (cameraType == CameraType.Free)
		{
			DoFreeCamera ();
		}
	}

	//Change the target of the camera to the particular part of the car
	public void ChangeTarget(Transform target)
	{
		Target = target;
		// Keeps the current distance so a target change does not jump the zoom. It is still
		// clamped to MinDistance–MaxDistance.
		DistanceCam = Vector3.Distance(transform.position, target.position);
	}

	//Change main target of the camera
	public void ChangeMainTarget(Transform target)
	{
		Target = target;
		// Only this method sets MainTarget, so the follow camera ignores ChangeTarget.
		MainTarget = Target;
	}

	//Realization of the free camera
	public void DoFreeCamera()
	{
		if (Target == null) {
			return;
		}

		cameraType = CameraType.Free;
		
		if (Input.GetButton("Fire2"))
		{
			rotX += Input.GetAxis("Mouse X") * MouseSpeed;
			rotY -= Input.GetAxis("Mouse Y") * MouseSpeed;
		}
		
		// Pitch is held between 5 and 70 degrees.
		rotY = Mathf.Clamp(rotY, 5, 70);
		
		SmoothMovingTarget = Vector3.Lerp(SmoothMovingTarget, Target.position, Time.deltaTime * 10);
		DistanceCam -= Input.GetAxis("Mouse ScrollWheel") * MouseScrollSpeed;
		DistanceCam = Mathf.Clamp(DistanceCam, MinDistance, MaxDistance);
		// DistanceCam is the goal distance and CurrentDistanceCam eases toward it.
		CurrentDistanceCam = Mathf.Lerp(CurrentDistanceCam, DistanceCam, 7f * Time.deltaTime);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotY, rotX, 0), Time.deltaTime * 20);
		transform.position = SmoothMovingTarget + transform.rotation * new Vector3(0, 0, -CurrentDistanceCam);
	}

	//Realization of the following camera
	public void DoFollowCamera()
	{
		if (MainTarget == null) {
			return;
		}

		cameraType = CameraType.Follow;

		// Yaw trails the car's heading with 0.3 s smoothing.
		RotAngle = Mathf.SmoothDampAngle(RotAngle, MainTarget.eulerAngles.y, ref VelY, .3f);
		CurrentDistanceCam = Mathf.SmoothDampAngle(CurrentDistanceCam, FollowDistance, ref VelZ, 0);
		
		transform.LookAt (MainTarget.position);
		
		transform.position = MainTarget.position + Quaternion.Euler(0, RotAngle, 0) * new Vector3(0, FollowHeight, -CurrentDistanceCam);
	}
}
