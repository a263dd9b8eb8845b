using UnityEngine;

/// <summary>
/// Shop category button.
/// </summary>
public class ShopCategoryButton : MonoBehaviour
{
	public Part.PartType partType;
}
