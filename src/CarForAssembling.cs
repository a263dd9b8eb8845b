using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Car part.
/// </summary>
[System.Serializable]
public class Part
{
	public enum PartType
	{
		None,
		Body,
		WheelFL,
		WheelFR,
		WheelRL,
		WheelRR,
		Engine,
		ExhaustSystem,
		SteeringWheel,
		Rear,
	}

	public string Name;
	public GameObject gameobject;
	public int Price = 100;
	public int Mass = 1;
	public int Health = 100;
	public InteractionMenu interactionMenu;

	/// <summary>
	/// Derived in PreparePartGroups from which carPartTypes parent the object sits under.
	/// </summary>
	[HideInInspector]
	public PartType partType;

	/// <summary>
	/// Not serialized, because Part holds PartGroup and PartGroup holds Part[], which Unity's
	/// serializer would recurse through.
	/// </summary>
	[System.NonSerialized]
	public PartGroup partGroup;

	public Sprite Icon;

	public bool HealthKnown;

	/// <summary>
	/// Snapshot of the local pose taken before any reparenting. Opening and closing animate
	/// relative to DefaultRotation.
	/// </summary>
	[HideInInspector]
	public Quaternion DefaultRotation;
	[HideInInspector]
	public Vector3 DefaultPosition;
	[HideInInspector]
	public MeshCollider collider;
	[HideInInspector]
	public Transform DefaultParent;
	[HideInInspector]
	public Material[] materials;
	[HideInInspector]
	public CarPart carPartScript;
}

/// <summary>
/// Interaction menu of the part.
/// </summary>
[System.Serializable]
public class InteractionMenu
{
	public enum InteractionType
	{
		None,
		Opening,
		ChangeSuspensionSpring,
		WheelOffset,
		AddMotorPower,
	}

	public InteractionType interactionType;
	[Space(5)]
	public Vector3 OpeningAngle;
	[Space(5)]
	public float MotorPowerAddingValue;
	[HideInInspector]
	public bool Opened;
	[HideInInspector]
	public bool Opening;
	[HideInInspector]
	public bool Closing;
}

/// <summary>
/// Part group.
/// </summary>
[System.Serializable]
public class PartGroup
{
	public string GroupName;
	public Part[] Parts;
	/// <summary>
	/// Name of another group. This group's active part is parented to that group's first active
	/// part.
	/// </summary>
	public string Dependency;
	public Part.PartType partType;
	public float deliveryMultiplier = 1;
}

/// <summary>
/// Maps a parent object in the hierarchy to the part type of everything beneath it.
/// </summary>
[System.Serializable]
public class CarPartTypes
{
	public Part.PartType partType;
	public GameObject parent;
}

[System.Serializable]
public class CarColorVariation
{
	public Color color = Color.black;
	public Material materialToChange;
	public Texture textureToChange;
	public Sprite icon;
}

/// <summary>
/// Car for assembling.
/// </summary>
public class CarForAssembling : MonoBehaviour
{
	public CarPartTypes[] carPartTypes;

	[Space(10)]
	public PartGroup[] PartGroups;
	public CarColorVariation[] colorVariations;
	public Sprite graphicSpriteForStates;

	public GameObject CarChassis;
	public GameObject CarCollider;
	[Space(10)]
	public int BaseCarMass;

	[Header("Sounds")]
	public AudioSource DoorOpenSound;
	public AudioSource DoorCloseSound;
	public AudioSource ScrewDriverSound;

	[HideInInspector]
	public List<Part> PartsList = new List<Part>();
	[HideInInspector]
	public Stack<Part> unmountedPartsStack = new Stack<Part>();
	[HideInInspector]
	public Vector3 DefaultCarPosition;
	[HideInInspector]
	public Quaternion DefaultCarRotation;
	[HideInInspector]
	public Part CarBodyPart;
	[HideInInspector]
	public Rigidbody rigidBody;
	[HideInInspector]
	public float MotorPower;

	private void Awake()
	{
		DefaultCarPosition = transform.position;
		DefaultCarRotation = transform.rotation;
		rigidBody = GetComponent<Rigidbody>();
		// Default parents are recorded before any reparenting. CalculateMass needs PartsList
		// filled and only one part per group active.
		FindDefaultParents();
		PreparePartGroups();
		CalculateMass();
	}

	#region Initializing parts

	private void FindDefaultParents()
	{
		//All parts will be parented to the car at the station
		//So there is a need to memorize the default parents of the parts
		foreach (PartGroup group in PartGroups)
		{
			foreach (Part part in group.Parts)
			{
				// Entries with no object are skipped, as PreparePartGroups skips them.
				if (part.gameobject == null)
				{
					continue;
				}

				part.DefaultParent = part.gameobject.transform.parent;
				part.DefaultRotation = part.gameobject.transform.localRotation;
				part.DefaultPosition = part.gameobject.transform.localPosition;
			}
		}
	}

	private void PreparePartGroups()
	{
		InitCarBodyPart();
		foreach (PartGroup group in PartGroups)
		{
			bool activated = false;
			foreach (Part part in group.Parts)
			{
				if (part.gameobject == null)
				{
					continue;
				}
				
				// First throws if the object is under none of the listed parents. The earliest
				// matching entry wins, so order matters for nested parents.
				part.partType = carPartTypes.First(carPartType => part.gameobject.transform.IsChildOf(carPartType.parent.transform)).partType;
				part.partGroup = group;
				// Renderer.materials returns per-renderer instances, so edits to these leave the
				// shared assets unchanged.
				part.materials = part.gameobject.GetComponent<MeshRenderer>().materials;
				
				PartsList.Add(part);
				AddPartCollider(part);
				AddCarPartScript(part, group);

				//Activate the first gameobject in the group
				part.gameobject.SetActive(!activated);
				if (part.gameobject.activeSelf)
				{
					activated = true;
				}
			}
		}
	}

	private void InitCarBodyPart()
	{
		// The body belongs to no group, so its partGroup stays null and dependency parenting skips
		// it.
		CarBodyPart.gameobject = CarChassis;
		CarBodyPart.materials = CarBodyPart.gameobject.GetComponent<MeshRenderer>().materials;
		CarBodyPart.collider = CarCollider.GetComponent<MeshCollider>();
		if (CarBodyPart.collider == null)
		{
			// A collider added here is convex and starts disabled.
			CarBodyPart.collider = CarCollider.AddComponent<MeshCollider>();
			CarBodyPart.collider.convex = true;
			CarBodyPart.collider.enabled = false;
		}
		CarBodyPart.carPartScript = CarCollider.GetComponent<CarPart>();
		if (CarBodyPart.carPartScript == null)
		{
			// The Part link is set only when the component is newly added. An existing CarPart
			// keeps its own reference.
			CarBodyPart.carPartScript = CarCollider.AddComponent<CarPart>();
			CarBodyPart.carPartScript.part = CarBodyPart;
		}
		PartsList.Add (CarBodyPart);
	}

	private void AddPartCollider(Part part)
	{
		part.collider = part.gameobject.GetComponent<MeshCollider>();
		if (part.collider == null)
		{
			part.collider = part.gameobject.AddComponent<MeshCollider>();
			part.collider.inflateMesh = true;
			// Convex so the collider can work under the car's Rigidbody.
			part.collider.convex = true;
		}
	}

	private void AddCarPartScript(Part part, PartGroup group)
	{
		part.carPartScript = part.gameobject.GetComponent<CarPart>();
		if (part.carPartScript == null)
		{
			part.carPartScript = part.gameobject.AddComponent<CarPart>();
			part.carPartScript.partGroup = group;
			part.carPartScript.part = part;
		}
	}

	#endregion

	#region Parenting of the parts

	public void SetupParenting()
	{
		//Check dependencies for each part
		PartsList.ForEach(part => 
		{
			if (part.gameobject.activeSelf && part.partGroup != null && !string.IsNullOrEmpty(part.partGroup.Dependency))
			{
				SetParenting(part, part.partGroup.Dependency);
			}
		});
	}

	private void SetParenting(Part part, string dependency)
	{
		//If this part has dependency on other group of parts then find this group
		PartGroup dependGroup = PartGroups.First(partGroup => partGroup.GroupName.Equals(dependency));
		//Find first active part in this group
		Transform parent = dependGroup.Parts.First(p => p.gameobject.activeSelf).gameobject.transform;
		//Set parent of current part to the new parent
		part.gameobject.transform.parent = parent;
	}
	#endregion

	#region Car's parameters calculation

	//Recalculate motor power of the car
	public void CalculateMotorPower()
	{
		// Sums active AddMotorPower parts. For example, an engine at 300 and an exhaust at 50 give
		// 350.
		MotorPower = PartsList.Sum(part => part.gameobject.activeSelf && part.interactionMenu.interactionType == InteractionMenu.InteractionType.AddMotorPower ? part.interactionMenu.MotorPowerAddingValue : 0);
	}

	//Recalculate mass of the car
	public void CalculateMass()
	{
		// Example: BaseCarMass 1000 plus active parts of 200 and 40 gives 1240.
		int currentCarMass = PartsList.Sum(part => part.gameobject.activeSelf ? part.Mass : 0);
		rigidBody.mass = BaseCarMass + currentCarMass;
	}
	#endregion

	#region Mount/Unmount of the parts
	//Returns true if part has no depending parts and could be unmounted
	public bool CanUnmountPart(Part part, out Part dependentPart)
	{
		// Only direct children carrying a CarPart count as dependents.
		return !PartHasChildren(part, out dependentPart);
	}

	//Unmount the part from the car
	public void UnmountPart(Part part)
	{
		// An openable part only toggles open or closed here and stays active. Opening pushes it
		// onto the stack below; closing takes it off, as there is nothing left to undo.
		if (part.interactionMenu.interactionType == InteractionMenu.InteractionType.Opening)
		{
			//Closeable parts should be closed before they could be unmounted
			if (part.interactionMenu.Opened)
			{
				StartCoroutine(ClosePart(part));
				unmountedPartsStack = new Stack<Part>(unmountedPartsStack.Where(p => p != part).Reverse());
				return;
			}
			else
			{
				StartCoroutine(OpenPart(part));
			}
		}
		else
		{
			//Non-closeable part could be unmounted anytime
			part.gameobject.SetActive(false);
			// Returning the part to its saved parent removes it from the children of the part it
			// depended on.
			part.gameobject.transform.parent = part.DefaultParent;
			part.interactionMenu.Opened = false;
			if (ScrewDriverSound != null)
			{
				ScrewDriverSound.Play();
			}
		}
		//Add unmounted part to the special stack to allow to mount them later
		unmountedPartsStack.Push(part);
	}

	private bool PartHasChildren(Part part, out Part dependentPart)
	{
		//If our part has any objects on it then it has depending parts and can't be unmounted
		for (int i = 0; i < part.gameobject.transform.childCount; ++i)
		{
			CarPart carPart = part.gameobject.transform.GetChild(i).GetComponent<CarPart>();
			if (carPart != null)
			{
				dependentPart = carPart.part;
				return true;
			}
		}
		dependentPart = null;
		return false;
	}

	//mount back the last unmounted part
	public Part MountLastUnmountedPart()
	{
		// Pop throws InvalidOperationException when the stack is empty.
		Part part = unmountedPartsStack.Pop();
		if (part.interactionMenu.interactionType == InteractionMenu.InteractionType.Opening)
		{
			//If openable part was opened before then it should be closed automatically
			if (part.interactionMenu.Opened)
			{
				StartCoroutine(ClosePart(part));
			}
		}
		else
		{
			//Non-closeable part could set active anytime
			part.gameobject.SetActive(true);
			// Unmounting moved the part to DefaultParent, so it must be reparented onto its
			// dependency again.
			if (part.partGroup != null && !string.IsNullOrEmpty(part.partGroup.Dependency))
			{
				SetParenting(part, part.partGroup.Dependency);
			}
		}
		return part;
	}

	//Opening of the part
	IEnumerator OpenPart(Part part)
	{
		// Ignored while an animation runs, so the two coroutines never fight over the rotation.
		if (part.interactionMenu.Opening || part.interactionMenu.Closing)
		{
			yield break;
		}

		part.interactionMenu.Opening = true;

		if (DoorOpenSound != null)
		{
			DoorOpenSound.Play();
		}

		// Steps of 0.05 per frame give 20 frames regardless of frame rate, about 0.33 s at 60 fps.
		float lerp = 0;
		while (lerp < 1)
		{
			part.gameobject.transform.localRotation = Quaternion.Lerp(part.DefaultRotation, part.DefaultRotation * Quaternion.Euler(part.interactionMenu.OpeningAngle), lerp);
			yield return null;
			lerp += 0.05f;
		}
		// Snaps to the exact end pose, since the loop's last step stops short of 1.
		part.gameobject.transform.localRotation = part.DefaultRotation * Quaternion.Euler(part.interactionMenu.OpeningAngle);

		part.interactionMenu.Opened = true;
		part.interactionMenu.Opening = false;
	}

	//Closing of the part
	IEnumerator ClosePart(Part part)
	{
		if (part.interactionMenu.Opening || part.interactionMenu.Closing)
		{
			yield break;
		}

		part.interactionMenu.Closing = true;

		float lerp = 0;
		while (lerp < 1)
		{
			part.gameobject.transform.localRotation = Quaternion.Lerp(part.DefaultRotation * Quaternion.Euler(part.interactionMenu.OpeningAngle), part.DefaultRotation, lerp);
			yield return null;
			lerp += 0.05f;
		}
		part.gameobject.transform.localRotation = part.DefaultRotation;

		if (DoorCloseSound != null)
		{
			DoorCloseSound.Play();
		}

		part.interactionMenu.Opened = false;
		part.interactionMenu.Closing = false;
	}
	#endregion
}
