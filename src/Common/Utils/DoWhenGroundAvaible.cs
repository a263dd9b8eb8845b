using System;
using UnityEngine;

namespace Common.Utils
{
    public static class DoWhenGroundAvaible
    {
        /// <summary>
        /// Runs action once, in the first frame where a collider lies below go.
        /// </summary>
        public static void Add(GameObject go, Action action)
        {
            go.AddComponent<GroundWaiter>().action = action;
        }

        private class GroundWaiter : MonoBehaviour
        {
            [NonSerialized]
            public Action action;

            private void Update()
            {
                if (GroundBelow())
                {
                    Destroy(this);
                    action();
                }
            }

            private bool GroundBelow()
            {
                Vector3 origin = transform.position;
                RaycastHit hit;
                // The object's own colliders are not ground: the ray starts again below them.
                for (int i = 0; i < 8 && Physics.Raycast(new Ray(origin, Vector3.down), out hit); i++)
                {
                    if (!hit.collider.transform.IsChildOf(transform))
                    {
                        return true;
                    }
                    origin.y = hit.collider.bounds.min.y - 0.01f;
                }
                return false;
            }
        }
    }
}
