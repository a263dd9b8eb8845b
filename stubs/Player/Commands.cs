// Player program standing in for the Unity host: the typed commands (show, click, tap, hold,
// drag, wait, quit) that play the game as a player's touches would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Commands
    {
        public bool Quit { get; private set; }
        int errorsSeen;

        public string Run(string line)
        {
            var o = new StringBuilder();
            var w = (line ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (errorsSeen > Host.Errors.Count) errorsSeen = 0;
            try
            {
                switch (w.Length == 0 ? string.Empty : w[0].ToLowerInvariant())
                {
                    case "": break;
                    case "show": Show(o); break;
                    case "click": Click(w, o); break;
                    case "tap": Tap(string.Join(" ", w.Skip(1)), o); break;
                    case "hold": Press(w, o, false); break;
                    case "drag": Press(w, o, true); break;
                    case "wait":
                        float s = Number(w, 1);
                        Game.Frames(Mathf.RoundToInt(s / Game.FrameTime));
                        o.AppendLine("waited " + s + " s" + Now());
                        break;
                    case "quit": Quit = true; o.AppendLine("bye"); break;
                    default: o.AppendLine("unknown command " + w[0] + " (show, click NAME [N], tap NAME, hold NAME SECONDS, drag NAME DX DY SECONDS, wait SECONDS, quit)"); break;
                }
            }
            catch (FormatException e)
            {
                o.AppendLine(e.Message);
            }
            catch (Exception e)
            {
                o.AppendLine("error: " + e.GetType().Name + ": " + e.Message);
                o.AppendLine(string.Join(Environment.NewLine, (e.StackTrace ?? string.Empty).Split('\n').Take(4)));
            }
            while (errorsSeen < Host.Errors.Count)
                o.AppendLine("game error: " + string.Join(Environment.NewLine, Host.Errors[errorsSeen++].Split('\n').Take(6)));
            return o.ToString();
        }

        static float Number(string[] w, int i)
        {
            float v;
            if (w.Length <= i || !float.TryParse(w[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
                throw new FormatException("expected a number after " + string.Join(" ", w.Take(i)));
            return v;
        }

        static StateMachineManager Machine { get { return Manager.Get<StateMachineManager>(); } }

        static string Now()
        {
            var top = Machine.TopState;
            return " (now " + (top == null ? "no screen" : top.GetType().Name) + ")";
        }

        public static Component Connector()
        {
            var top = Machine.TopState;
            var f = top == null ? null : top.GetType().GetField("connector");
            var c = f == null ? null : f.GetValue(top) as Component;
            return c != null ? c : null; // a destroyed connector reads as none
        }

        static IEnumerable<Component> Items(Component connector)
        {
            return connector.GetComponentsInChildren<MonoBehaviour>().Where(m => UiPrefabs.ItemTypes.Contains(m.GetType()));
        }

        static bool Matches(string field, string name)
        {
            return string.Equals(field, name, StringComparison.OrdinalIgnoreCase) || string.Equals(field, name + "Button", StringComparison.OrdinalIgnoreCase);
        }

        static T Field<T>(Component owner, string name) where T : class
        {
            var f = UiPrefabs.Fields(owner.GetType()).FirstOrDefault(x => typeof(T).IsAssignableFrom(x.FieldType) && Matches(x.Name, name));
            return f == null ? null : f.GetValue(owner) as T;
        }

        void Show(StringBuilder o)
        {
            o.AppendLine("screens: " + string.Join(" > ", Machine.Stack.Select(s => s.GetType().Name)));
            var bar = Manager.Get<CommonUIManager>().topBar;
            var shown = new List<string>();
            if (bar.backButton.gameObject.activeInHierarchy) shown.Add("back");
            if (bar.coinsText.gameObject.activeInHierarchy) shown.Add("coins " + bar.coinsText.text);
            if (bar.timerText.gameObject.activeInHierarchy) shown.Add("timer " + bar.timerText.text);
            if (shown.Count > 0) o.AppendLine("top bar: " + string.Join(", ", shown));
            var connector = Connector();
            if (connector == null) return;
            foreach (var line in Describe(connector)) o.AppendLine("  " + line);
            int n = 0;
            foreach (var item in Items(connector))
                o.AppendLine("  " + ++n + ". " + string.Join(" | ", Describe(item)));
            var scene = GlobalData.repairCarScene;
            if (Machine.TopState is States.RepairCarOverviewState && scene != null && scene.car != null)
                o.AppendLine("  parts: " + string.Join(", ", scene.car.PartGroups.SelectMany(g => g.Parts).Where(p => p.gameobject.activeInHierarchy).Select(p => p.gameobject.name)));
        }

        // The shown buttons and texts of a screen or row, in field order.
        static IEnumerable<string> Describe(Component owner)
        {
            foreach (var f in UiPrefabs.Fields(owner.GetType()))
            {
                var c = f.GetValue(owner) as Component;
                var go = f.GetValue(owner) as GameObject;
                if (c != null && !c.gameObject.activeInHierarchy) continue;
                if (c is Button)
                {
                    var b = (Button)c;
                    var label = b.GetComponentInChildren<Text>();
                    yield return f.Name + ": " + (label != null ? label.text : string.Empty) + (b.interactable ? string.Empty : " [disabled]");
                }
                else if ((c is Text || c is TranslateText || c is AnimatedTextCounter) && c.GetComponentInParent<Button>() == null)
                    yield return f.Name + ": " + c.GetComponent<Text>().text;
                else if (go != null && go.activeInHierarchy && go.transform.childCount == 0 && go.scene.IsValid())
                    yield return "[" + f.Name + "]";
            }
        }

        void Click(string[] w, StringBuilder o)
        {
            if (w.Length < 2) { o.AppendLine("click what?"); return; }
            string name = w[1];
            Button button;
            var connector = Connector();
            if (name.Equals("back", StringComparison.OrdinalIgnoreCase)) button = Manager.Get<CommonUIManager>().topBar.backButton;
            else if (connector == null) { o.AppendLine("no screen to click on"); return; }
            else if (w.Length > 2)
            {
                int n = (int)Number(w, 2);
                var items = Items(connector).ToList();
                if (n < 1 || n > items.Count) { o.AppendLine("no item " + n + " (the list has " + items.Count + ")"); return; }
                button = Field<Button>(items[n - 1], name);
            }
            else button = Field<Button>(connector, name);
            if (button == null) { o.AppendLine("no button " + name + " here"); return; }
            if (!button.gameObject.activeInHierarchy) { o.AppendLine(name + " is not shown"); return; }
            if (!button.interactable) { o.AppendLine(name + " is disabled"); return; }
            // Invoke runs the listeners directly, with no EventSystem raycast or button press in
            // between; unlike a real Unity click it would fire even on a hidden or disabled
            // button, which is why those cases are turned away on the two lines above.
            button.onClick.Invoke();
            Game.Frames(3);
            o.AppendLine("clicked " + string.Join(" ", w.Skip(1)) + Now());
        }

        static void Pointer(SimpleRepeatButton area, int id, Vector2 pos, bool down)
        {
            var e = new PointerEventData(EventSystem.current) { pointerId = id, position = pos };
            // The pointer event goes straight to the area's handler, with no raycast choosing the
            // object under the point as Unity's EventSystem would, so anything covering the area
            // does not catch it.
            if (down) ((IPointerDownHandler)area).OnPointerDown(e);
            else ((IPointerUpHandler)area).OnPointerUp(e);
        }

        // A finger put down on the area at where(0), following where(t) over the frames, lifted.
        static void Gesture(SimpleRepeatButton area, int id, Func<float, Vector2> where, int frames)
        {
            Pointer(area, id, where(0f), true);
            Host.SetTouches(new Touch { fingerId = id, position = where(0f), phase = TouchPhase.Began });
            Game.Frames(1);
            for (int i = 1; i <= frames + 1; i++)
            {
                var p = where(Mathf.Min(1f, (float)i / frames));
                Host.SetTouches(new Touch { fingerId = id, position = p, phase = i > frames ? TouchPhase.Ended : p == where(0f) ? TouchPhase.Stationary : TouchPhase.Moved });
                if (i > frames) Pointer(area, id, p, false);
                Game.Frames(1);
            }
            Host.SetTouches();
            Game.Frames(2);
        }

        // A player taps what stands still: while the view still moves (a camera settling on a
        // part group) the tap waits, up to a second; the finger then stays on the object.
        void Tap(string name, StringBuilder o)
        {
            var go = Host.AllLiveObjects().LastOrDefault(g => g.activeInHierarchy && string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
            var collider = go == null ? null : go.GetComponent<Collider>() ?? go.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
            var renderer = go == null ? null : go.GetComponent<Renderer>() ?? go.GetComponentInChildren<Renderer>();
            if (collider == null && renderer == null) { o.AppendLine("nothing named " + name + " to tap on"); return; }
            Func<float, Vector2> point = t =>
            {
                var q = Camera.main == null ? -Vector3.one : Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : renderer.bounds.center);
                return q.z > 0f ? new Vector2(q.x, q.y) : -Vector2.one;
            };
            var p = point(0f);
            for (int i = 0; i < 60; i++)
            {
                Game.Frames(1);
                var moved = (point(0f) - p).magnitude;
                p = point(0f);
                if (moved < 4f) break;
            }
            if (p.x < 0f || p.y < 0f || p.x > Screen.width || p.y > Screen.height) { o.AppendLine(name + " is off screen"); return; }
            var area = PlayerInputInfo.inputArea;
            if ((area == null || !area.isActiveAndEnabled) && Connector() != null) area = Connector().GetComponentInChildren<SimpleRepeatButton>();
            if (area == null) { o.AppendLine("this screen takes no taps"); return; }
            RaycastHit hit;
            bool hidden = Physics.Raycast(Camera.main.ScreenPointToRay(p), out hit, 100f, LayerMask.GetMask("NoCollide")) && hit.collider.gameObject != go;
            Gesture(area, 0, point, 1);
            o.AppendLine("tapped " + name + " at " + (int)p.x + "," + (int)p.y + (hidden ? " (" + hit.collider.name + " is in front)" : string.Empty) + Now());
        }

        // hold NAME SECONDS, drag NAME DX DY SECONDS: a finger on the middle of the area.
        void Press(string[] w, StringBuilder o, bool drag)
        {
            var area = Connector() == null || w.Length < 2 ? null : Field<SimpleRepeatButton>(Connector(), w[1]);
            var delta = drag ? new Vector2(Number(w, 2), Number(w, 3)) : Vector2.zero;
            float s = Number(w, drag ? 4 : 2);
            if (area == null || !area.isActiveAndEnabled) { o.AppendLine("no area " + (w.Length > 1 ? w[1] : string.Empty) + " here"); return; }
            var rt = (RectTransform)area.transform;
            var centre = new Vector2(rt.position.x + (0.5f - rt.pivot.x) * rt.sizeDelta.x, rt.position.y + (0.5f - rt.pivot.y) * rt.sizeDelta.y);
            Gesture(area, drag ? 0 : 1, t => centre + delta * t, Mathf.Max(1, Mathf.RoundToInt(s / Game.FrameTime)));
            o.AppendLine((drag ? "dragged " + w[1] + " by " + delta.x + "," + delta.y : "held " + w[1] + " " + s + " s") + Now());
        }
    }
}
