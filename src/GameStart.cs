using Common.Managers;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives in the first scene: brings in the title backdrop and shows the title.
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene("Initial", LoadSceneMode.Additive);
        // Playtime counts from launch.
        Manager.Get<TotalPlaytimeManager>();
        Manager.Get<StateMachineManager>().SetState<TitleState>();
    }
}
