using UnityEngine;

/// <summary>
/// Car part.
/// </summary>
public class CarPart : MonoBehaviour
{
	public PartGroup partGroup;
	public Part part;
}
