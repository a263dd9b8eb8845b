/*
 * Drives a four-wheeled car through Unity WheelColliders, one physics step at a time. Awake
 * gathers the four wheels into AllWheels and disables the component if any collider or the
 * Rigidbody is missing. Each FixedUpdate sets Speed and applies brake torque from the Braking
 * flag. While Driving, it also reads the pedals and steering wheel, adds anti-roll and drag
 * forces, and updates the center of mass. The wheel meshes are posed every step. MotorTorque,
 * steeringWheel and the pedals are assigned from outside, and ActivateMyself and DeactivateMyself
 * switch Driving.
 */
using UnityEngine;

/// <summary>
/// Wheel.
/// </summary>
[System.Serializable]
public class Wheel
{
	public WheelCollider wheelCollider;
	public GameObject WheelDummy;
	/// <summary>
	/// Only wheels with this flag set receive motor torque in Drive; braking reaches all four.
	/// </summary>
	public bool Driving = false;

	[HideInInspector]
	public float Travel;
	[HideInInspector]
	public WheelHit wheelHit;
	[HideInInspector]
	public bool Grounded = false;
	[HideInInspector]
	public WheelFrictionCurve DefaultSidewaysFriction;
}

/// <summary>
/// Car controller.
/// </summary>
public class CarController : MonoBehaviour
{
	public Wheel WheelFL;
	public Wheel WheelFR;
	public Wheel WheelRL;
	public Wheel WheelRR;

	[Space(10)]
	public float BrakeTorque = 1000f;
	public float SteeringAngle = 30;
	public float AntirollBarForce = 1000f;
	public float AirResistance = 10f;
	[Space(10)]
	public Transform CenterOfMass;

	[HideInInspector]
	public float MotorTorque;
	[HideInInspector]
	public int Speed;
	[HideInInspector]
	public bool Driving = false;
	[HideInInspector]
	public Mechanic.SteeringWheel180 steeringWheel;
	[HideInInspector]
	public GameUI.SimpleRepeatButton gasPedal;
	[HideInInspector]
	public GameUI.SimpleRepeatButton brakePedal;

	private Wheel[] AllWheels;
	private Rigidbody rigidBody;
	private Vector3 WCWorldPose;
	private Quaternion WCWorldRotation;
	/// <summary>
	/// Read by Brake at the start of each step; set by Drive and DeactivateMyself.
	/// </summary>
	private bool Braking;
	private float AntirollforceFront;
	private float AntirollforceRear;
	
	private void Awake()
	{
		// The order is FL, FR, RL, RR, and Drive's last driving wheel in this order decides
		// Braking.
		AllWheels = new Wheel[4];
		AllWheels[0] = WheelFL;
		AllWheels[1] = WheelFR;
		AllWheels[2] = WheelRL;
		AllWheels[3] = WheelRR;

		foreach (Wheel Wheel in AllWheels)
		{
			if (Wheel.wheelCollider == null)
			{
				Error("Assign wheel colliders to wheels");
				continue;
			}

			// Speed threshold 50, with 50 substeps both below and above it.
			Wheel.wheelCollider.ConfigureVehicleSubsteps(50, 50, 50);
			Wheel.DefaultSidewaysFriction = Wheel.wheelCollider.sidewaysFriction;
		}

		rigidBody = GetComponent<Rigidbody>();

		if (rigidBody == null)
		{
			Error("Assign rigidbody to the car");
		}
	}

	public void DeactivateMyself()
	{
		Driving = false;
		Braking = true;
		// Drive no longer runs, so a held gas pedal's torque is dropped here.
		foreach (Wheel Wheel in AllWheels)
		{
			Wheel.wheelCollider.motorTorque = 0;
		}
	}

	/// <summary>
	/// Logs the message and disables the component so FixedUpdate stops running. It does not throw.
	/// </summary>
	private void Error(string msg)
	{
		Debug.Log(msg);
		this.enabled = false;
	}

	public void ActivateMyself()
	{
		Driving = true;
	}

	// Forces and torques go in at the physics step, so handling does not depend on the frame rate.
	private void FixedUpdate()
	{
		// Velocity magnitude in m/s times 3.6 gives km/h, e.g. 10 m/s becomes 36.
		Speed = (int)(rigidBody.velocity.magnitude * 3.6f);

		// Brake runs before Drive, so a Braking value set by Drive takes effect on the next step.
		// While parked, Braking keeps its last value, which DeactivateMyself sets to true.
		Brake();
		
		if (Driving)
		{
			Drive();
			Steer();
			AntiRoll();
			AirResist();
			// The comparison avoids reassigning the center of mass when it already matches.
			if (CenterOfMass != null && !rigidBody.centerOfMass.Equals(CenterOfMass.localPosition))
			{
				SetCenterOfMass();
			}
		}

		// Wheel meshes follow the colliders every step, including while parked.
		PoseWheels();
	}

	//Control steering wheels
	private void Steer()
	{
		float SteerFactor = steeringWheel.CalculateSteeringFactor();
		// For example, a factor of 0.5 with SteeringAngle 30 gives 15 degrees on both front
		// wheels.
		WheelFL.wheelCollider.steerAngle = SteeringAngle * SteerFactor;
		WheelFR.wheelCollider.steerAngle = SteeringAngle * SteerFactor;
	}

	//Add air resistance to the car
	private void AirResist()
	{
		// Speed is a magnitude, so the force always points along -forward; 36 km/h with
		// AirResistance 10 gives 360.
		rigidBody.AddForceAtPosition(-transform.forward * Speed * AirResistance, transform.position);
	}

	//Stabilize the car
	private void AntiRoll()
	{
		// Travel is how far the wheel hangs below the collider, as a fraction of
		// suspensionDistance: 0 is fully compressed, 1 is fully extended, as a wheel off the ground.
		WheelFL.Grounded = WheelFL.wheelCollider.GetGroundHit(out WheelFL.wheelHit);
		// Example: hit 0.6 below the collider, radius 0.4 and suspensionDistance 0.3 give
		// (0.6-0.4)/0.3 ≈ 0.67.
		WheelFL.Travel = WheelFL.Grounded ? (-WheelFL.wheelCollider.transform.InverseTransformPoint(WheelFL.wheelHit.point).y - WheelFL.wheelCollider.radius) / WheelFL.wheelCollider.suspensionDistance : 1f;

		WheelFR.Grounded = WheelFR.wheelCollider.GetGroundHit(out WheelFR.wheelHit);
		WheelFR.Travel = WheelFR.Grounded ? (-WheelFR.wheelCollider.transform.InverseTransformPoint(WheelFR.wheelHit.point).y - WheelFR.wheelCollider.radius) / WheelFR.wheelCollider.suspensionDistance : 1f;

		WheelRL.Grounded = WheelRL.wheelCollider.GetGroundHit(out WheelRL.wheelHit);
		WheelRL.Travel = WheelRL.Grounded ? (-WheelRL.wheelCollider.transform.InverseTransformPoint(WheelRL.wheelHit.point).y - WheelRL.wheelCollider.radius) / WheelRL.wheelCollider.suspensionDistance : 1f;

		WheelRR.Grounded = WheelRR.wheelCollider.GetGroundHit(out WheelRR.wheelHit);
		WheelRR.Travel = WheelRR.Grounded ? (-WheelRR.wheelCollider.transform.InverseTransformPoint(WheelRR.wheelHit.point).y - WheelRR.wheelCollider.radius) / WheelRR.wheelCollider.suspensionDistance : 1f;

		// Example: FL 0.8, FR 0.2 and force 1000 give 600, so FL is pushed down 600 and FR up 600.
		AntirollforceFront = (WheelFL.Travel - WheelFR.Travel) * AntirollBarForce;
		AntirollforceRear = (WheelRL.Travel - WheelRR.Travel) * AntirollBarForce;
			
		// Airborne wheels count as Travel 1 in the difference but receive no force.
		if (WheelFL.Grounded)
		{
			rigidBody.AddForceAtPosition(WheelFL.wheelCollider.transform.up * -AntirollforceFront, WheelFL.wheelCollider.transform.position);
		}

		if (WheelFR.Grounded)
		{
			rigidBody.AddForceAtPosition(WheelFR.wheelCollider.transform.up * AntirollforceFront, WheelFR.wheelCollider.transform.position);
		}

		if (WheelRL.Grounded)
		{
			rigidBody.AddForceAtPosition(WheelRL.wheelCollider.transform.up * -AntirollforceRear, WheelRL.wheelCollider.transform.position);
		}

		if (WheelRR.Grounded)
		{
			rigidBody.AddForceAtPosition(WheelRR.wheelCollider.transform.up * AntirollforceRear, WheelRR.wheelCollider.transform.position);
		}
	}

	private void SetCenterOfMass()
	{
		if (CenterOfMass == null)
		{
			return;
		}
		
		rigidBody.centerOfMass = CenterOfMass.localPosition;
	}

	private void PoseWheels()
	{
		foreach (Wheel Wheel in AllWheels)
		{
			// WheelDummy must be assigned, as it is used without a null check.
			Wheel.wheelCollider.GetWorldPose(out WCWorldPose, out WCWorldRotation);

			Wheel.WheelDummy.transform.rotation = WCWorldRotation;
			Wheel.WheelDummy.transform.position = WCWorldPose;
		}
	}

	private void Brake()
	{
		foreach (Wheel Wheel in AllWheels)
		{
			Wheel.wheelCollider.brakeTorque = Braking ? BrakeTorque : 0;
		}
	}

	private void Drive()
	{
		bool gasPressed = gasPedal.pressed;
		bool brakePressed = brakePedal.pressed;
		// Starts from the pedal state, then each driving wheel may overwrite it.
		Braking = brakePressed;

		foreach (Wheel Wheel in AllWheels)
		{
			if (!Wheel.Driving)
			{
				continue;
			}

			if (brakePressed)
			{
				// Below 1 rpm the brake pedal acts as reverse and releases the brakes; e.g.
				// MotorTorque 500 gives -100.
				if (Wheel.wheelCollider.rpm < 1)
				{
					Wheel.wheelCollider.motorTorque = -MotorTorque * 0.2f;
					Braking = false;
				}
				else
				{
					Braking = true;
				}
			}
			else if (gasPressed)
			{
				// Gas is reached only when brake is not pressed, so brake wins when both are held.
				Wheel.wheelCollider.motorTorque = MotorTorque;
			}
			else
			{
				Wheel.wheelCollider.motorTorque = 0;
			}
		}
	}
}
