/*
 * Each frame, copies the car's MotorPower scaled by Multiplier into CarController.MotorTorque.
 */
using UnityEngine;

/// <summary>
/// Transfer motor power to car controller.
/// </summary>
public class TransferMotorPowerToCarController : MonoBehaviour
{
	private CarForAssembling Car;
	private CarController carController;
	public float Multiplier = 1.0f;

	private void Start()
	{
		Car = GetComponent<CarForAssembling>();
		carController = GetComponent<CarController>();
	}

	private void Update()
	{
		// Example: MotorPower 200 with Multiplier 1.5 gives torque 300.
		if (carController.MotorTorque != Car.MotorPower * Multiplier)
		{
			carController.MotorTorque = Car.MotorPower * Multiplier;
		}
	}
}
