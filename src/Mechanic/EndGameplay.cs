/*
 * Returns from gameplay to the garage. It clears the generated jobs, destroys the root objects of
 * the "Initial" scene, starts unloading every loaded scene whose name contains "Garage", and
 * starts an additive load of the current garage scene. It then switches to the loading state,
 * whose load action passes all of these async operations and a completion callback to LoadAsync.
 */
using Common.Managers;
using Gameplay;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace Mechanic {
    public static class EndGameplay {

        public static void GoBackToGarage(System.Action doAfter=null) {
            List<AsyncOperation> async;
            GlobalData.generatedJobs = null;
            ClearInitialScene();
            // The unload list is built before the new garage load starts, so only scenes that are
            // already present are queued for unloading.
            DestroyAllGarages(out async);

            async.Add(SceneManager.LoadSceneAsync("Garage"+GlobalData.currentGarage, LoadSceneMode.Additive));            
                        
            // With no callback given, the default enters the garage state once loading finishes.
            if(doAfter == null) {
                doAfter = delegate {
                    Manager.Get<StateMachineManager> ().SetState<GarageState> (null);
                };
            }
            
 
            Manager.Get<StateMachineManager> ().SetState<LoadLevelState> (new LoadLevelStateStartParameter () {
                onLoadAction = delegate {
                    // Runs only when the loading state fires its action; async still holds both
                    // the unload operations and the new load.
                    LoadAsync.get.Load(doAfter, async.ToArray());
                }
            });
        }

        public static void DestroyAllGarages(out List<AsyncOperation> async) {
            List<AsyncOperation> toUnload = new List<AsyncOperation>();
            for (int i = 0; i < SceneManager.sceneCount; i++) {
                Scene s = SceneManager.GetSceneAt(i);
                // Matching is by substring, so any scene with "Garage" anywhere in its name is
                // unloaded.
                if(s.name.Contains("Garage")) {
                    toUnload.Add(SceneManager.UnloadSceneAsync(s));
                }
            }
            async = toUnload;
        }

        /// <summary>
        /// Overload for callers that do not need to wait on the unload operations.
        /// </summary>
        public static void DestroyAllGarages() {
            List<AsyncOperation> async;
            DestroyAllGarages(out async);
        }

        public static void ClearInitialScene() {
            Scene initial = SceneManager.GetSceneByName("Initial");
            var objects = initial.GetRootGameObjects();
            foreach(var root in objects) {
                // Object.Destroy is deferred to the end of the frame, so the roots still exist for
                // the rest of this frame.
                Object.Destroy(root);
            }
        }
    }
}
