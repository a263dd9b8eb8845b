/*
 * Holds a shop entry's UI: its Part, image, check mark and price text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop slot.
/// </summary>
public class ShopSlot : MonoBehaviour
{
	[HideInInspector]
	public Part part;
	public Image image;
	public GameObject CheckMark;
	public Text Price;
}
