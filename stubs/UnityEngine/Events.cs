// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent, UnityAction) and
// UnityEngine.EventSystems (pointer handlers, PointerEventData, EventSystem, UIBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// This property is never set here, so it is always null; Unity returns the current
        /// EventSystem instead.
        /// </summary>
        public static EventSystem current { get; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }
}
