/*
 * Renders given prefabs offscreen into 256x256 textures, each through its own camera, with the
 * cameras spread along the x axis by the areas they reserve. CreateNewRenderingSet builds a
 * camera, a container 0.25 units in front of it and a copy of the prefab on the "Render" layer,
 * places the set, records it and returns its texture. On each frame, Update calls every set's
 * death condition and destroys the texture and camera of those that return true, then drops them
 * from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Utils;

public class	CameraRendererSingleton : MonoBehaviourSingleton<CameraRendererSingleton>
{
	/// <summary>
	/// One offscreen render: its camera and target texture, the container and instance under the
	/// camera, the x-axis area it reserves, and the callback that decides when it ends.
	/// </summary>
	public class	RenderSet
	{
		public Camera									cam;
		public RenderTexture							renderedTexture;

		public GameObject								container;
		public GameObject								renderedObject;

		public Bounds									takenArea;

		public CheckAction								deathCondition;
	}

	private List<RenderSet>								renderSets = new List<RenderSet>();

	/// <summary>
	/// The returned texture stays valid until deathCondition returns true on some later frame.
	/// </summary>
	public RenderTexture	CreateNewRenderingSet(GameObject obj, CheckAction deathCondition)
	{
		RenderSet	set = new RenderSet ();

		set.cam = this.InitCam ();
		set.container = this.InitContainer (set.cam.transform);

		set.renderedTexture = InitRenderTexture (set.cam);
		set.renderedObject = this.InitRenderedObject (obj, set.container.transform);

		set.deathCondition = deathCondition;

		// Every set reserves a unit cube. FindFreePosition uses only its size, and the centre is
		// set once the camera is placed.
		set.takenArea = new Bounds(Vector3.zero, Vector3.one);

		set.cam.transform.position = new Vector3 (FindFreePosition (set.takenArea), 0f, 0f);

		// Moving the reserved area onto the camera makes later calls to FindFreePosition treat
		// that stretch of x as taken.
		set.takenArea.center = set.cam.transform.position;

		renderSets.Add (set);

		return (set.renderedTexture);
	}

	private Camera	InitCam()
	{
		GameObject		camGo = (new GameObject ("Camera"));
		Camera			cam = camGo.AddComponent<Camera> ();

		cam.clearFlags = CameraClearFlags.Depth;
		// The culling mask shows only the "Render" layer, which InitRenderedObject puts the
		// instance on.
		cam.cullingMask = LayerMask.GetMask ("Render");
		cam.nearClipPlane = 0.01f;
		cam.farClipPlane = 100f;
		cam.fieldOfView = 60f;

		camGo.transform.SetParent (this.transform, false);

		return (cam);
	}

	private GameObject	InitContainer(Transform parent)
	{
		GameObject	container = new GameObject ("Container");

		container.transform.SetParent (parent, false);

		container.transform.localScale = Vector3.one;
		container.transform.localPosition = new Vector3 (0f, 0f, 0.25f);

		return (container);
	}

	private GameObject	InitRenderedObject(GameObject prefab, Transform parent)
	{
		GameObject	obj = Instantiate (prefab, parent, false);

		obj.SetLayerRecursively (LayerMask.NameToLayer ("Render"));
		Bounds		bounds = RenderersBounds.MaximumBounds (obj);

		// The instance is shifted by the negated centre reported by MaximumBounds, so that centre
		// lines up with the container's origin.
		obj.transform.localPosition = -bounds.center;

		return (obj);
	}

	private RenderTexture	InitRenderTexture(Camera cam)
	{
		// Assigning the texture as the camera's target makes the camera draw into it instead of
		// the screen.
		return (cam.targetTexture = new RenderTexture (256, 256, 0));
	}

	private void 	Update()
	{
		// The index advances only when nothing is removed, because RemoveAt shifts the next set
		// into slot n.
		for (int n = 0; n < renderSets.Count;)
		{
			if (renderSets [n].deathCondition ())
			{
				Destroy (renderSets [n].renderedTexture);
				renderSets [n].renderedTexture = null;
				// Destroying the camera's GameObject also destroys the container and instance,
				// which are its children.
				Destroy (renderSets [n].cam.gameObject);
				renderSets.RemoveAt (n);
			}
			else
			{
				++n;
			}
		}
	}

	/// <summary>
	/// Returns a centre x for the new area. With no sets, min and max are 0, and 0 &gt; 1 fails, so
	/// the result is 0.5. With one set spanning 0..1, the result is 1 + 0.5 = 1.5. If the only set
	/// spans 2..3, minX = 2 &gt; 1, so the result is 2 - 0.5 = 1.5, filling the gap to its left.
	/// </summary>
	private float	FindFreePosition(Bounds bounds)
	{
		float	minX = renderSets.Count == 0 ? 0 : float.MaxValue;
		float	maxX = renderSets.Count == 0 ? 0 : float.MinValue;

		for (int n = 0; n < renderSets.Count; ++n)
		{
			minX = Mathf.Min (minX, renderSets [n].takenArea.min.x);
			maxX = Mathf.Max (maxX, renderSets [n].takenArea.max.x);
		}

		if (minX > bounds.size.x)
		{
			return (minX - bounds.extents.x);
		}
		else
		{
			return (maxX + bounds.extents.x);
		}
	}

	public delegate bool	CheckAction ();
}
