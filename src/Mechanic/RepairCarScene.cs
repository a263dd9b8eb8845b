/*
 * Holds the garage scene used during a repair: the garage, its camera and an instance of the job's
 * car. Init takes the current job, finds the GarageConfig in the scene and spawns the car under
 * the garage's car pivot. It then copies each broken group's health onto that group's active part,
 * recolors the car and freezes its rigidbody except for vertical movement. Job.car is then pointed
 * at the spawned instance, so later states reach the scene car through the job. The other methods
 * toggle objects or focus the camera on one part group.
 */
using UnityEngine;
using System.Linq;

namespace Mechanic
{
	public class RepairCarScene
	{
		public GarageCamera garageCamera;
		public CarForAssembling car {get; private set;}
		public GarageConfig garage {get; private set;}

		private Job job;
		
		public void EnableAll(bool enable)
		{
			car.gameObject.SetActive(enable);
			garage.gameObject.SetActive(enable);
			garageCamera.cameraController.gameObject.SetActive(enable);
		}

		public void EnableCar(bool enable)
		{
			car.gameObject.SetActive(enable);
		}

		public void EnableCamera(bool enable)
		{
			garageCamera.cameraController.gameObject.SetActive(enable);
		}

		public void ShowOnlyPartGroupOf(Part part)
		{
			// Activates only the part-type parent that matches the given part's type and hides
			// every other one.
			System.Array.ForEach(car.carPartTypes, cpt => cpt.parent.SetActive(cpt.partType == part.partType));
		}

		public void ConfigureOnPartCamera(PartTypesGroup partGroup)
		{
			Transform parent = car.carPartTypes.First(cpt => cpt.partType == partGroup.groupType).parent.transform;
			Transform pivot = parent.FindChild("pivot");
			// The pivot is created once per group at the center of its renderers' bounds, and
			// later calls find and reuse it.
			if(pivot == null)
			{
				GameObject pivotHolder = new GameObject("pivot");

				pivot = pivotHolder.transform;
				pivot.SetParent(parent, false);
				pivot.localPosition = Common.Utils.RenderersBounds.MiddlePoint(parent.gameObject);
				pivot.rotation = Quaternion.identity;
			}
			garageCamera.ChangePivot(pivot);
			garageCamera.ChangeConfig(partGroup.cameraConfig, true);
			garageCamera.autoRotationEnabled = false;
		}

		public void Init()
		{
			job = Gameplay.GlobalData.currentJob;
			garage = Object.FindObjectOfType<GarageConfig>();
			
			SpawnCar();
		}

		private void SpawnCar()
		{
			GameObject carPrefab = job.car.gameObject;
			GameObject carInstance = Object.Instantiate(carPrefab);
			carInstance.transform.SetParent(garage.carPivot, false);
			carInstance.transform.localPosition = Vector3.zero;
			carInstance.transform.localRotation = Quaternion.identity;	

			car = carInstance.GetComponent<CarForAssembling>();
			car.SetupParenting();

			for(int i = 0; i < car.PartGroups.Length; i++)
			{
				BrokenPart bp;
				if(IsPartBroken(car.PartGroups[i], out bp))
				{
					// First throws if no part in the group is active.
					Part active = car.PartGroups[i].Parts.First(p => p.gameobject.activeSelf);
					active.Health = bp.health;
				}
			}

			job.car = car.gameObject;

			Misc.ApplyColorToCar(car.gameObject, Gameplay.GlobalData.currentJob.colorVariation);

			// Only vertical position stays free.
			car.rigidBody.constraints = RigidbodyConstraints.FreezePositionX | 
										RigidbodyConstraints.FreezePositionZ | 
										RigidbodyConstraints.FreezeRotationX | 
										RigidbodyConstraints.FreezeRotationY | 
										RigidbodyConstraints.FreezeRotationZ;
		}

		private bool IsPartBroken(PartGroup partGroup, out BrokenPart part)
		{
			// Matches by group name; if names repeat, the first broken entry wins.
			part = job.brokenCarParts.FirstOrDefault(brokenPart => brokenPart.groupName.Equals(partGroup.GroupName));
			return part != null;
		}
	}
}
