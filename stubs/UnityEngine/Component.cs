// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awakened, started, pendingAwake;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tf; } }
        public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awakened && !destroyed && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only the IEnumerator overload exists here; Unity also has StartCoroutine by method name,
        /// StopCoroutine, and other overloads.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }
}
