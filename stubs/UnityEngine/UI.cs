// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, Text, Selectable, Button).
// Nothing is drawn; the state is kept for the scripts and the host.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color graphicColor = Color.white;
        public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string content = "";
        public virtual string text { get { return content; } set { content = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // The host clicks a button through onClick.Invoke, after checking it is shown and interactable.
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } }
    }
}
