/*
 * Turns a short tap on the screen into a click on a car part. Each frame Update reads the shared
 * input info. While a touch is held it keeps the start position and the latest position. On the
 * first frame without a touch it compares the two in screen-normalized units, and if the finger
 * moved little it casts a ray against the "NoCollide" layer. The hit GameObject is matched to a
 * Part by scanning the car's part groups, and that part goes to the repair state only if it passes
 * a visibility check. Init must run before the first release, because the raycast uses the camera,
 * car and state it stores.
 */
using UnityEngine;

namespace Mechanic
{
	public class PlayerInput : MonoBehaviour
	{
		/// <summary>
		/// Tap tolerance as a fraction of screen size; e.g. on a 1000x500 screen, moving 40 px
		/// right and 10 px up gives sqrt(0.04²+0.02²) ≈ 0.045, which is accepted.
		/// </summary>
		private const float MAXIMUM_SCREEN_DISTANCE_TO_ACCEPT_INPUT = 0.07f;

		private States.RepairCarOverviewState repairState;
		private Camera mainCam;

		private CarForAssembling car;
		/// <summary>
		/// Kept as a field because IsHitObjectVisible compares its point with the point of a
		/// second, unmasked ray.
		/// </summary>
		RaycastHit raycastHit;

		private CurrentInputInfo inputInfo;
		private Vector3 lastInput;

		private bool isTouching;

		private Vector2 startPosition;

		public void Init(States.RepairCarOverviewState repairCarState, Camera cam, CarForAssembling car)
		{
			repairState = repairCarState;
			mainCam = cam;
			this.car = car;
		}

		private void Update()
		{
			inputInfo = PlayerInputInfo.inputInfo;
			if(inputInfo.TouchDetected())
			{
				if(!isTouching)
				{
					// The start is captured only on the first frame of a touch, so the distance is
					// measured against where the finger first landed.
					startPosition = inputInfo.position.XY();
					isTouching = true;
				}
				lastInput = inputInfo.position;
				return;
			}

			if(isTouching)
			{
				var pos = lastInput.XY();
				var normalizedPos = new Vector2(pos.x/Screen.width, pos.y/Screen.height);
				var normalizedStart = new Vector2(startPosition.x/Screen.width, startPosition.y/Screen.height);
				float dist = Vector2.Distance(normalizedPos, normalizedStart);
				if(dist < MAXIMUM_SCREEN_DISTANCE_TO_ACCEPT_INPUT)
				{
                    CheckRaycast();
				}
				isTouching = false;
			}
		}

        private void CheckRaycast()
        {
            Ray ray = mainCam.ScreenPointToRay(lastInput);
            int mask = LayerMask.GetMask("NoCollide");
            if(Physics.Raycast(ray, out raycastHit, 100, mask))
            {
                GameObject hitObject = raycastHit.collider.gameObject;
                if(IsHitObjectVisible(ray, hitObject))
                {
                    repairState.OnPartClicked(GetPart(hitObject));
                }
            }
        }

        private bool IsHitObjectVisible(Ray ray, GameObject hitObject)
        {
            if(!IsHitObjectAPart(hitObject))
            {
                return false;
            }

            if(IsHitObjectBodyPart(hitObject))
            {
                return true;
            }

            RaycastHit hit;
            // Body parts count as visible outright. For other parts, a second ray with no layer
            // mask must hit within 0.22 units of the masked hit, or the part is treated as hidden.
            // If that ray hits nothing, the part counts as visible.
            if(Physics.Raycast(ray, out hit) && Vector3.Distance(hit.point, raycastHit.point) > 0.22f)
            {
                return false;
            }
            return true;
        }

        private bool IsHitObjectAPart(GameObject hitObject)
        {
            // Colliders under the car that belong to no part group (a part's child, the root) are
            // not parts.
            return hitObject.transform.IsChildOf(car.transform) && GetPart(hitObject) != null;
        }

        private bool IsHitObjectBodyPart(GameObject hitObject)
        {
            return GetPart(hitObject).partType == Part.PartType.Body;
        }

		private Part GetPart(GameObject part)
		{
			for(int i = 0; i < car.PartGroups.Length; i++)
			{
				for(int j = 0; j < car.PartGroups[i].Parts.Length; j++)
				{
					if(car.PartGroups[i].Parts[j].gameobject == part)
					{
						return car.PartGroups[i].Parts[j];
					}
				}
			}
			Debug.LogWarning("Couldn't find part " + part.name);
			return null;
		}
	}
}
