/*
 * Lets the player wipe a part's mesh clean by touching it: each frame with a touch that raycasts
 * onto the part, vertices whose screen positions lie within a pixel radius of the touch fade
 * toward transparent black in the mesh's vertex colors. Init must run first, because it sets the
 * part, the camera and the radius, and it caches each vertex's screen position once. Vertices that
 * are nearly clean are gathered into a set that other code can read.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Utils;

namespace Mechanic
{    
    public class CleanInput : MonoBehaviour {
        /// <summary>
        /// Multiplier on the blend amount; at 1 the blend equals the radius falloff.
        /// </summary>
        const float PAINT_SPEED = 1f;

        MeshFilter partFilter;

        /// <summary>
        /// Screen positions are computed once in Init, so they match the camera and the part
        /// transform at that moment only.
        /// </summary>
        Dictionary<int, Vector2> vertexToScreenSpace = new Dictionary<int, Vector2>();
        Camera cam;

        CurrentInputInfo inputInfo;

        /// <summary>
        /// Only grows: a vertex index that is added is never removed, and adding the same index
        /// again changes nothing.
        /// </summary>
        public HashSet<int> cleanVerticesIndices { get; private set; }

        /// <summary>
        /// Brush radius in screen pixels, compared against distances between screen positions.
        /// </summary>
        float hitDist;

        public void Init(GameObject part, Camera partcamera, float hitDist) {
            partFilter = part.GetComponent<MeshFilter>();                   
            cam = partcamera;
            this.hitDist = hitDist;
            cleanVerticesIndices = new HashSet<int>();                      
            // Must come after partFilter and cam are set, because it reads both.
            CreateVertexToScreenSpaceDictionary();
        }

        void CreateVertexToScreenSpaceDictionary() {                        
            Vector3[] vertices = partFilter.sharedMesh.vertices;
            
            for(int i=0; i < vertices.Length; i++) {
                Vector3 worldPos = this.partFilter.transform.TransformPoint(vertices[i]);
                Vector3 screenPos = cam.WorldToScreenPoint(worldPos);
                vertexToScreenSpace.Add(i, screenPos.XY());
            }            
        }
        
        void Update() {
            // Input is read again every frame from the shared player input state.
            inputInfo = PlayerInputInfo.inputInfo;

            if(inputInfo.TouchDetected()) {
                RaycastHit hit;
                Ray ray = cam.ScreenPointToRay(inputInfo.position);
                // Only hits on this part's own object count; a hit on any other collider in front
                // of it blocks the brush.
                if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == partFilter.gameObject)
                    ApplyHit(hit);
            }
        }

        void ApplyHit(RaycastHit hit)
        {
            // The brush is centred on the touch position, not on the raycast hit point.
            Vector2 hitPointOnScreen = inputInfo.position.XY();

            var mesh = partFilter.sharedMesh;
            Vector3[] vertices = mesh.vertices;
            Color clean = new Color(0, 0, 0, 0);
            // The mesh must already have a colors array at least as long as its vertex array,
            // because it is indexed by vertex index.
            Color[] colors = mesh.colors;         
            
            for(int i=0; i < vertices.Length; i++) {
                Color c = colors[i];
                Vector2 vertexOnScreen = vertexToScreenSpace[i];

                float dist = Vector2.Distance(vertexOnScreen, hitPointOnScreen);                                

                if (dist < hitDist) {
                    // Linear falloff: the blend is 1 at the touch centre and 0 at the radius. With
                    // hitDist 50 and dist 20, t = 1 - 20/50 = 0.6.
                    float t = (1 - (dist / hitDist));                  
                    t *= PAINT_SPEED;
                    colors[i] = Easing.EaseColor(EaseType.InSine, c, clean, t, true, 1f, 1f);
                }

                else
                    colors[i] = c;

                // Any vertex whose alpha is within 0.1 of zero counts as clean, whether or not it
                // was brushed this frame.
                if(Mathf.Abs(colors[i].a-clean.a) < 0.1f)
                    cleanVerticesIndices.Add(i);
            }
            
            // The array is assigned back, because changes to the copy returned by mesh.colors do
            // not reach the mesh on their own.
            mesh.colors = colors;           
        }        
    }
}
