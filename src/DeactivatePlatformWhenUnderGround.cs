using UnityEngine;
using Common.Utils;

/// <summary>
/// Hides the platform once this object drops below a point between the bottom and the centre of the
/// platform's bounds.
/// </summary>
public class DeactivatePlatformWhenUnderGround : MonoBehaviour {

	private MeshRenderer	platformRenderer;
	private float			point;

	public void	Init(GameObject platform)
	{
		this.platformRenderer = platform.GetComponent<MeshRenderer>();

		Bounds		bounds = RenderersBounds.MaximumBounds(platform);

		// The point sits halfway between the bottom of the bounds and their centre, which are
		// offsets from the platform's position. For example, with min.y = 0, center.y = 2 and the
		// platform at y = 5, point = 6.
		point = platform.transform.position.y + ((bounds.min.y + bounds.center.y) / 2f);
	}

	private void	Update()
	{
		this.platformRenderer.enabled = (this.transform.position.y > point);
	}
}
