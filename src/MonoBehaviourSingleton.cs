using UnityEngine;

/// <summary>
/// The one T: the one already loaded, or else a new one on its own persistent object. Looked up
/// on first use, so subclasses are free to declare their own Awake.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                var holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<T>();
            }
            return _instance;
        }
    }

    public static T get
    {
        get { return instance; }
    }
}
