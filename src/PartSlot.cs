using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Part slot.
/// </summary>
public class PartSlot : MonoBehaviour
{
	[HideInInspector]
	public Part part;
	public Image image;
}
