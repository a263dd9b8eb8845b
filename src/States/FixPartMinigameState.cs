/*
 * Runs a cleaning minigame on one car part. StartState records the part's transform, layer and
 * collider flag, places the connector's camera relative to the garage camera, and moves the part
 * under a new empty parent. It then swaps every material to a damage shader with red and green
 * overlay textures and gives each vertex a color. Each frame it divides the count of vertex
 * indices gathered by a CleanInput component on the camera by the part's vertex count. Above 80% a
 * coroutine fades the materials in, restores the part, marks it healthy and shows a popup.
 * ReturnToStartPosition undoes the setup, and the back button calls it as well.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Common.Utils;
using Gameplay;

namespace States
{
	public class FixPartMinigameState : GameplayState<FixPartMinigameStateConnector>
	{
		/// <summary>
		/// Result of an "as" cast, so it is null when the state is started with another parameter
		/// type.
		/// </summary>
		private FixPartMinigameStateStartParameter startParameter;
		/// <summary>
		/// Holds one original shader per material slot, in the same order as sharedMaterials, so
		/// RevertShaders can put them back by index.
		/// </summary>
		private List<Shader> startShaders = new List<Shader>();
		/// <summary>
		/// Width and height in pixels of each square overlay texture, so each one holds 32 x 32 =
		/// 1024 pixels.
		/// </summary>
		private const int DAMAGE_TEXTURE_SIZE = 32;
		/// <summary>
		/// Alpha used both for the two overlay textures and for every vertex color.
		/// </summary>
		private const float INITIAL_ALPHA = 0.5f;
		/// <summary>
		/// Maximum distance handed to CleanInput.Init along with the part and camera.
		/// </summary>
		private const float HIT_DIST = 1000f;
		/// <summary>
		/// Length in seconds of the alpha fade in OnFixed.
		/// </summary>
		private const float CLEAN_WAIT_TIME = 1.75f;

		protected override TopBarController.TopBarMode topBarMode
		{
			get { return TopBarController.TopBarMode.BackAndTimer; }
		}

		/// <summary>
		/// The part is put back before the stack is unwound to RepairCarOverviewState, so its
		/// shaders, transform and layer are restored before the overview shows.
		/// </summary>
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get
			{
				return () =>
				{
					ReturnToStartPosition();
					Manager.Get<StateMachineManager>().PopStatesUntil<RepairCarOverviewState>();
				};
			}
		}

		protected override bool hasBackground
		{
			get { return false; }
		}

		protected override bool hasBackgroundOverlay
		{
			get { return false; }
		}

		/// <summary>
		/// Set at the start of OnFixed, so the 80% check in UpdateState starts the coroutine only
		/// once.
		/// </summary>
		private bool isEnding;
		/// <summary>
		/// These start values are captured in StartState before InitPart changes anything, and
		/// ReturnToStartPosition reapplies them; rotation is kept as Euler angles and rebuilt with
		/// Quaternion.Euler.
		/// </summary>
		private Vector3 startPosition;
		private Vector3 startRotation;
		private Vector3 startScale;
		private Transform startParent;
		private int startLayer;
		/// <summary>
		/// The MeshCollider's convex flag before InitPart forces it to true.
		/// </summary>
		private bool startConvex;
		private Camera partCamera;
		private GameObject partGO;
		private Mechanic.CleanInput cleanInput;
		/// <summary>
		/// Denominator of the clean ratio, set to the full vertex count of the mesh.
		/// </summary>
		private int visibleVertices;
		
		/// <summary>
		/// SpawnCamera runs before InitPart, so the camera is placed from the part's untouched
		/// transform and scale.
		/// </summary>
		public override void StartState (StartParameter parameter)
		{
			base.StartState (parameter);
			startParameter = parameter as FixPartMinigameStateStartParameter;
			// Directs player drag input to the connector's drag button for the length of the
			// minigame.
			PlayerInputInfo.inputArea = connector.dragButton;
			isEnding = false;
			partGO = startParameter.part.gameobject;
			startPosition = partGO.transform.position;
			startRotation = partGO.transform.rotation.eulerAngles;
			startScale = partGO.transform.localScale;
			startParent = partGO.transform.parent;
			startLayer = partGO.layer;
			SpawnCamera ();
			InitPart ();
		}
		
		private void InitPart()
		{
			// The part sits at the origin of a new parent placed where the part is, so its world
			// position stays the same while its local scale can be set freely.
			GameObject fakeParent = new GameObject ("fake");
			fakeParent.transform.position = partGO.transform.position;
			partGO.transform.parent = fakeParent.transform;
			partGO.transform.localPosition = Vector3.zero;
			partGO.transform.localScale = Vector3.one;
			partCamera.transform.LookAt(partGO.transform.position);

			var collider = partGO.GetComponent<Collider>();
			// Resizes the part from its largest world bounds axis, measured after the scale was
			// reset to one, using 2 minus that size clamped to 0..2; a 0.5 axis gives scale 1.5
			// and a 1.2 axis gives 0.8.
			if(collider)
				partGO.transform.localScale = Vector3.one * (2 - Mathf.Clamp(collider.bounds.size.BiggestAxis(), 0f, 2f));


            // ReturnToStartPosition resets the part and its children to startLayer.
            partGO.SetLayerRecursively(LayerMask.NameToLayer("Render"));

            // Uses an existing MeshCollider or adds one, saves its convex flag, and then gives it
            // the render mesh as a convex shape.
            var meshCollider = partGO.GetOrCreateNew<MeshCollider>();
            startConvex = meshCollider.convex;
            meshCollider.sharedMesh = partGO.GetComponent<MeshFilter>().sharedMesh;
            meshCollider.convex = true;

			// The children are hidden during the minigame, and ReturnToStartPosition activates
			// every child again.
			for(int i=0; i<partGO.transform.childCount; i++)
			{
				partGO.transform.GetChild(i).gameObject.SetActive(false);
			}

			InitPartColoringShader ();
			InitVerticesColors ();
			StateDependentBehaviour.Add(fakeParent, this);
			// Hides the car; ReturnToStartPosition turns the scene back on with EnableAll(true).
			GlobalData.repairCarScene.EnableCar (false);
		}

		/// <summary>
		/// For each shared material, it saves the shader and picks the cutoff damage shader when
		/// the name contains "CutOff". It sets new red and green 32x32 textures as _ColorTex and
		/// _FixedTex and sets _Color alpha to 0, which OnFixed later raises to 1. Since these are
		/// shared materials, the changes reach every renderer that uses them.
		/// </summary>
		private void InitPartColoringShader()
		{
			var meshRenderer = partGO.GetComponent<MeshRenderer>();
			// The state is reused, so the shaders of an earlier part are dropped first.
			startShaders.Clear();
			foreach(var material in meshRenderer.sharedMaterials)
			{
				startShaders.Add(material.shader);

				if(material.shader.name.Contains("CutOff"))
				{
					material.shader = Shader.Find ("_X/Diffuse + CutOff + Damage");
				}
				else
				{
					material.shader = Shader.Find ("_X/Diffuse + Damage");
				}

				Texture2D colorTexture = new Texture2D(DAMAGE_TEXTURE_SIZE, DAMAGE_TEXTURE_SIZE);
				colorTexture = FillTextureWithColor(colorTexture, new Color(1f, 0f, 0f, INITIAL_ALPHA));

				Texture2D fixedTexture = new Texture2D(DAMAGE_TEXTURE_SIZE, DAMAGE_TEXTURE_SIZE);
				fixedTexture = FillTextureWithColor(fixedTexture, new Color(0f, 1f, 0f, INITIAL_ALPHA));

				material.SetTexture("_ColorTex", colorTexture);
				material.SetTexture("_FixedTex", fixedTexture);

				// Alpha blending
				Color color = material.GetColor("_Color");
				color.a = 0;
				material.SetColor("_Color", color);
			}
		}

		/// <summary>
		/// Sets every pixel and then calls Apply to upload the change. It returns the same texture
		/// instance it was given.
		/// </summary>
		private Texture2D FillTextureWithColor(Texture2D texture, Color color)
		{
			for(int x=0; x<texture.width; x++)
			{
				for(int y=0; y<texture.height; y++)
				{
					texture.SetPixel(x, y, color);
				}
			}

			texture.Apply();
			return texture;
		}

		/// <summary>
		/// Gives every vertex of the shared mesh black at alpha 0.5 and counts all vertices as
		/// visible, so the ratio is measured over the whole mesh.
		/// </summary>
		private void InitVerticesColors()
		{
			Mesh mesh = partGO.GetComponent<MeshFilter>().sharedMesh;
			Color[] colors = new Color[mesh.vertices.Length];

			for(int i=0; i<colors.Length; i++)
			{
				colors[i] = new Color(0f, 0f, 0f, INITIAL_ALPHA);
			}

			mesh.colors = colors;
			visibleVertices = mesh.vertices.Length;

			Debug.LogWarning("Vertices count: " + mesh.vertices.Length + " visible: " + visibleVertices);
		}

		/// <summary>
		/// Uses the connector's camera with a near clip of 0.01. It finds the car's part-type entry
		/// matching this part, where First throws if there is none. The offset from that entry
		/// parent's middle point to the part's middle point is added to the garage camera's
		/// position, with the same rotation, so the camera keeps the garage view shifted onto the
		/// part.
		/// </summary>
		private void SpawnCamera()
		{
			partCamera = connector.cam;
			partCamera.nearClipPlane = 0.01f;

			var partType = partGO.GetComponent<CarPart>().partGroup.partType;

			Vector3 relativeCameraPosition = Vector3.zero;
			CarForAssembling car = GlobalData.repairCarScene.car;

			var originalCarPartType = car.carPartTypes.First(cpt => cpt.partType == partType);
			var parent = originalCarPartType.parent;

			Vector3 originalCarPartMiddlePoint = car.transform.position + parent.MiddlePoint();
			relativeCameraPosition = partGO.transform.position + partGO.MiddlePoint() - originalCarPartMiddlePoint;
			var cameraRotation = GlobalData.repairCarScene.garageCamera.cameraController.rotation;

			partCamera.transform.position = GlobalData.repairCarScene.garageCamera.cameraController.position + relativeCameraPosition;
			partCamera.transform.rotation = cameraRotation;

			cleanInput = connector.cam.gameObject.AddComponent<Mechanic.CleanInput>();
			cleanInput.Init(partGO, partCamera, HIT_DIST);
		}

		/// <summary>
		/// The base update runs the job timer first; with 1000 vertices, 801 clean indices are
		/// needed to pass 0.8.
		/// </summary>
		public override void UpdateState ()
		{
			base.UpdateState ();

			float percent = CalculateCleanVerticesPercent();

			if(!isEnding && percent > 0.8f)
			{
				StartCoroutine(OnFixed());
			}
		}

		private float CalculateCleanVerticesPercent()
		{
			// The float cast avoids integer division; 400 clean of 1000 gives 0.4.
			return (float)cleanInput.cleanVerticesIndices.Count / visibleVertices;
		}

		/// <summary>
		/// Alpha follows an InCubic curve from 0 to 1 over the elapsed fraction of 1.75 s, for
		/// example 0.5 after 0.875 s elapsed. The loop stops once waitTime reaches zero, then waits
		/// one more second before FinishFixing.
		/// </summary>
		private IEnumerator OnFixed()
		{
			float waitTime = CLEAN_WAIT_TIME;
			isEnding = true;
			var meshRenderer = partGO.GetComponent<MeshRenderer>();

			while(waitTime > 0)
			{
				// Alpha blending
				for(int i=0; i<meshRenderer.sharedMaterials.Length; i++)
				{
					Color color = meshRenderer.sharedMaterials[i].GetColor("_Color");
					color.a = Easing.Ease(EaseType.InCubic, 0f, 1f, (CLEAN_WAIT_TIME - waitTime) / CLEAN_WAIT_TIME);
					meshRenderer.sharedMaterials[i].SetColor("_Color", color);
				}

				waitTime -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForSeconds(1);

			FinishFixing();
		}

		/// <summary>
		/// Restores the part, sets full health and marks it known, then shows a popup with only the
		/// right "OK" button, which unwinds to RepairCarOverviewState.
		/// </summary>
		private void FinishFixing()
		{
			ReturnToStartPosition();
			startParameter.part.Health = 100;
			startParameter.part.HealthKnown = true;

			Manager.Get<StateMachineManager>().PushState<GenericPopupState>(new GenericPopupStateStartParameter()
			{
				configureRightButton = (b, t) =>
				{
					t.translationKey = "ok";
					t.defaultText = "OK";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
					b.onClick.AddListener(() =>
					{					
						Manager.Get<StateMachineManager>().PopStatesUntil<RepairCarOverviewState>();
					});
				},
				configureLeftButton = (b, t) =>
				{
					b.gameObject.SetActive(false);
				},
				configureMessage = (t) =>
				{
					t.translationKey = "replace.part.fixed";
					t.defaultText = "Part fixed!";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
				}
			});
		}

		/// <summary>
		/// Runs on success and on back. It reverts the shaders first, then the parent, then the
		/// world position, rotation and scale, so the saved world values apply under the original
		/// parent.
		/// </summary>
		private void ReturnToStartPosition()
		{
			RevertShaders();
			partGO.transform.parent = startParent;
			partGO.transform.position = startPosition;
			partGO.transform.rotation = Quaternion.Euler(startRotation);
			partGO.transform.localScale = startScale;
			partGO.GetComponent<MeshCollider>().convex = startConvex;
			partGO.SetLayerRecursively(startLayer);
			GlobalData.repairCarScene.EnableAll (true);
			
			for(int i=0; i<partGO.transform.childCount; i++)
			{
				partGO.transform.GetChild(i).gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Puts each saved shader back by slot index and destroys the two overlay textures that
		/// InitPartColoringShader made for this run.
		/// </summary>
		private void RevertShaders()
		{
			var meshRenderer = partGO.GetComponent<MeshRenderer>();

			for(int i=0; i<meshRenderer.sharedMaterials.Length; i++)
			{
				meshRenderer.sharedMaterials[i].shader = startShaders[i];
				// The damage textures made for this run go with it.
				Destroy(meshRenderer.sharedMaterials[i].GetTexture("_ColorTex"));
				Destroy(meshRenderer.sharedMaterials[i].GetTexture("_FixedTex"));
			}
		}
	}
}
