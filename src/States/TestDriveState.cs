/*
 * Runs the test drive. On start it hides the repair scene, spawns the test world, places the
 * current car on the world's pivot and adds a follow camera. It then links a new steering wheel
 * and the connector's pedals to the car and motor controllers. Each update adds the distance moved
 * since the last update, and once the target from jobsBalance is reached it pushes the analysis
 * results. Back asks for confirmation before returning to the repair overview; FinishState
 * destroys the car, world and camera.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using GameUI;
using Mechanic;
using Common.Utils;
using UnityEngine;

namespace States
{
	public class TestDriveState : GameplayState<TestDriveStateConnector>
	{
		protected override bool hasBackground
		{
			get { return false; }
		}

		protected override bool hasBackgroundOverlay
		{
			get { return false; }
		}

		protected override TopBarController.TopBarMode topBarMode
		{
			get { return TopBarController.TopBarMode.BackAndTimer; }
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			// The top bar's back action opens the leave confirmation.
			get { return () => { OnBack (); }; }
		}

		/// <summary>
		/// This is optional; when null, a plain camera with a 60° field of view is created.
		/// </summary>
		public GameObject		cameraPrefab;

		public Sprite			steeringWheelImage;

		private GameObject		testWorld;
		private GameObject		car;
		private GameObject		cam;

		/// <summary>
		/// Total path length driven, in world units, which is checked against maxDistance.
		/// </summary>
		private float			distance;
		private float			maxDistance;

		/// <summary>
		/// The car's position at the previous update, used to measure each step.
		/// </summary>
		private Vector3			lastCarPosition;

		public override void	StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			// Hide repair car scene
			GlobalData.repairCarScene.EnableAll(false);

			// Spawn world and car
			SpawnTerrain ();
			// The order matters: SpawnCar reads the pivot from testWorld, and SpawnCamera targets
			// car.
			SpawnCar ();

			// Spawn camera
			SpawnCamera ();

			// Create steering wheel
			SteeringWheel180	wheel = new SteeringWheel180 ();

			// Give it references to UI
			wheel.steeringWheelArea = connector.steeringWheel;
			wheel.steeringWheelImage = connector.steeringWheelImage;

			// Link car with steeringwheel
			CarController	carController = car.GetComponent<CarController> ();

			// Each controller is optional; a car without one simply skips that linking.
			if (carController)
			{
				carController.steeringWheel = wheel;

				// Give references of pedals to car
				carController.gasPedal = connector.gasPedal;
				carController.brakePedal = connector.brakePedal;
			}

			// Link motor with steeringwheel
			MotorController	motorController = car.GetComponent<MotorController> ();

			if (motorController)
			{
				motorController.Initialzie (wheel, connector.gasPedal, connector.brakePedal);
			}


			// Set references to distance
			distance = 0f;
			maxDistance = Manager.Get<ModelManager>().jobsBalance.TestDriveDistance();
			// Starting from the spawn position means the first update adds only real movement.
			lastCarPosition = car.transform.position;

			// SetMaxDistance comes first because the label built by SetDistance uses the stored
			// maximum.
			connector.SetMaxDistance (maxDistance);
			connector.SetDistance (distance);

			connector.steeringWheelImage.sprite = steeringWheelImage;
		}

		private void	SpawnTerrain()
		{
			// Create terrain
			testWorld = Instantiate(GameConfig.instance.testWorldPrefab);

		}

		private void	SpawnCar()
		{
			// Place car on the terrain
			Transform pivot = testWorld.GetComponent<TestWorldConfig>().carPivot;

			// GlobalData.currentCar is used as the index into GameConfig's cars.
			car = Instantiate(GameConfig.instance.cars[GlobalData.currentCar]);

			// Parenting without keeping world position, then zeroing local position and rotation,
			// puts the car exactly on the pivot.
			car.transform.SetParent(pivot, false);

			car.transform.localPosition = Vector3.zero;
			car.transform.localRotation = Quaternion.identity;

			// Calculate car mass and motor power
			car.GetComponent<CarForAssembling>().CalculateMotorPower();
			car.GetComponent<CarForAssembling>().CalculateMass();

			// Enable driving
			if (car.GetComponent<CarController>())
			{
				car.GetComponent<CarController>().Driving = true;
			}

			// Disable gravity
			car.GetComponent<Rigidbody>().useGravity = false;

			// Enable gravity when terrain will be loaded
			DoWhenGroundAvaible.Add(car, () => car.GetComponent<Rigidbody>().useGravity = true);

			// Set car color
			Misc.ApplyColorToCar(car, GlobalData.currentJob.colorVariation);
		}

		private void	SpawnCamera()
		{
			// Spawn and set camera
			if (cameraPrefab != null)
			{
				cam = Instantiate(cameraPrefab);
			}
			else
			{
				cam = new GameObject("Camera");
				
				Camera	camera = cam.AddComponent<Camera>();
				
				camera.fieldOfView = 60;
			}

			// Set camera controller
			CarTuningCamera	camCarTuning = cam.GetComponent<CarTuningCamera>();

			// A camera without CarTuningCamera gets one added, so the target and follow calls
			// below always have a controller.
			if (camCarTuning == null)
			{
				camCarTuning = cam.AddComponent<CarTuningCamera>();
			}

			// Set car as camera target and start camera
			camCarTuning.ChangeMainTarget(car.transform);
			camCarTuning.DoFollowCamera();
		}

		public override void	UpdateState()
		{
			base.UpdateState();

			// Straight-line steps are summed each update, so curves count their full length and
			// backing up counts as well.
			distance += Vector3.Distance(car.transform.position, lastCarPosition);

			connector.SetDistance (distance);

			lastCarPosition = car.transform.position;

			// Example: with maxDistance 500, a distance of 499.7 plus a 0.5 step gives 500.2,
			// which finishes the drive.
			if (distance >= maxDistance)
			{
				OnFinish ();
			}
		}
		
		public override void	FinishState()
		{
			base.FinishState();

			// clear world and camera
			Destroy(car);
			Destroy (testWorld);
			Destroy (cam);
		}
		
		private void	OnBack()
		{
			Manager.Get<StateMachineManager>().PushState<GenericPopupState>(new GenericPopupStateStartParameter
			{
				configureMessage = (TranslateText t) =>
				{
					// The key is looked up for translation, and defaultText is the fallback.
					t.translationKey = "testdrive.leave";
					t.defaultText = "Are you sure you want to leave?";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
				},
				configureLeftButton = (UnityEngine.UI.Button b, TranslateText t) => {
					t.translationKey = "cancel";
					t.defaultText = "Cancel";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
					
					b.onClick.AddListener(() =>
					{
						// Cancel only pops the popup, so the test drive carries on.
						Manager.Get<StateMachineManager>().PopState();
					});
				},
				configureRightButton = (UnityEngine.UI.Button b, TranslateText t) => {
					t.translationKey = "ok";
					t.defaultText = "Ok";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;

					b.onClick.AddListener(() =>
					{
						// Show repair car scene
						GlobalData.repairCarScene.EnableAll(true);

						Manager.Get<StateMachineManager>().PopStatesUntil<RepairCarOverviewState>();
					});
				}
			});
		}
		
		private void 	OnFinish()
		{
			Manager.Get<StateMachineManager>().PushState<AnalysisResultsState>();
		}
	}
}
