using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    /// <summary>
    /// An area that stays pressed while at least one pointer is down on it. fingerIds holds the
    /// pointers in the order they went down, so [0] is the first one still down.
    /// </summary>
    public class SimpleRepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private readonly List<int> pointers = new List<int>();
        private RectTransform cachedRectTransform;

        public bool pressed
        {
            get { return pointers.Count > 0; }
        }

        public List<int> fingerIds
        {
            get { return pointers; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (cachedRectTransform == null)
                {
                    cachedRectTransform = GetComponent<RectTransform>();
                }
                return cachedRectTransform;
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!pointers.Contains(eventData.pointerId))
            {
                pointers.Add(eventData.pointerId);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            pointers.Remove(eventData.pointerId);
        }

        /// <summary>
        /// A hidden area gets no pointer up, so it lets go of its pointers here.
        /// </summary>
        protected virtual void OnDisable()
        {
            pointers.Clear();
        }
    }
}
