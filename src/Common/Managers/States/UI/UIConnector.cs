using UnityEngine;

namespace Common.Managers.States.UI
{
    /// <summary>
    /// The root component of a screen's UI prefab; a state reaches the screen's widgets through it.
    /// </summary>
    public class UIConnector : MonoBehaviour
    {
    }
}
