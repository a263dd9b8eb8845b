using Common.Managers;
using Common.Managers.States;
using Gameplay;
using States;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Waits for scene loads and screen switches over frames rather than scaled time: popups may
/// leave the time scale at 0.
/// </summary>
public class LoadAsync : MonoBehaviourSingleton<LoadAsync>
{
    private const string GARAGE_SCENE_PREFIX = "Garage";

    /// <summary>
    /// When every operation is done, the garage just loaded becomes the active scene (so objects
    /// spawned later go away with it), the level END is raised, and doAfter runs.
    /// </summary>
    public void Load(Action doAfter, params AsyncOperation[] operations)
    {
        StartCoroutine(WaitForOperations(doAfter, operations));
    }

    /// <summary>
    /// Shows the loading screen over the current one, then replaces it with T.
    /// </summary>
    public void Load<T>() where T : BaseState
    {
        Manager.Get<StateMachineManager>().PushState<LoadingState>();
        StartCoroutine(ReplaceLoadingState<T>());
    }

    private IEnumerator WaitForOperations(Action doAfter, AsyncOperation[] operations)
    {
        // At least one frame passes, so the END never comes inside the caller's own start.
        do
        {
            yield return null;
        }
        while (operations.Any(o => o != null && !o.isDone));

        ActivateLastGarageScene();
        LevelLoader.Raise(LevelEvents.END);

        if (doAfter != null)
        {
            doAfter();
        }
    }

    private static void ActivateLastGarageScene()
    {
        for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
        {
            Scene scene = SceneManager.GetSceneAt(i);
            if (scene.name.StartsWith(GARAGE_SCENE_PREFIX))
            {
                SceneManager.SetActiveScene(scene);
                return;
            }
        }
    }

    private IEnumerator ReplaceLoadingState<T>() where T : BaseState
    {
        // Two frames: the loading screen is drawn before T builds its world.
        yield return null;
        yield return null;

        var stateMachine = Manager.Get<StateMachineManager>();
        if (stateMachine.TopState is LoadingState)
        {
            stateMachine.PopState();
            stateMachine.PushState<T>();
        }
    }
}
