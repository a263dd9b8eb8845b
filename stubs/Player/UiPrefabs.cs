// Player program standing in for the Unity host: builds the UI prefabs (one per screen connector,
// the top bar, and the list items) from the fields of their components, by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Managers.States.UI;
using GameUI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class UiPrefabs
    {
        public static readonly Assembly GameAssembly = typeof(Mechanic.GameConfig).Assembly;
        public static readonly List<Type> ItemTypes = new List<Type>();
        static readonly Dictionary<Type, GameObject> items = new Dictionary<Type, GameObject>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static int row;

        public static void Register()
        {
            items.Clear();
            ItemTypes.Clear();
            ItemTypes.AddRange(GameAssembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && t.Name.EndsWith("Item")));
            foreach (var t in ItemTypes)
            {
                var prefab = Host.BuildAsset(() => Build(t, new Vector2(680f, 120f), Vector3.zero));
                items[t] = prefab;
                Host.RegisterResource("UI/" + t.Name, prefab);
            }
            foreach (var t in GameAssembly.GetTypes().Where(t => t.IsSubclassOf(typeof(UIConnector)) && !t.IsAbstract).Concat(new[] { typeof(TopBarController) }))
                Host.RegisterResource("UI/" + t.Name, Host.BuildAsset(() =>
                {
                    var go = Build(t, new Vector2(Screen.width, Screen.height), new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
                    var bar = go.GetComponent<TopBarController>();
                    if (bar != null) bar.coinsText.gameObject.AddComponent<AnimatedTextCounter>();
                    // The tutorial's pages: Ok stands on the first, Buy tools on the second.
                    var pages = go.GetComponent<States.TutorialSuccessStateConnector>();
                    if (pages != null) { pages.okButton.transform.parent = pages.firstPage.transform; pages.buyToolsButton.transform.parent = pages.secondPage.transform; }
                    return go;
                }));
        }

        // Labels whose visitors fill in a number.
        static readonly Dictionary<string, string> templates = new Dictionary<string, string>
        {
            { "analysisButtonText", "analysis (${0})" }, { "getInstantlyText", "get it now! (${0})" }, { "owned", "owned: {0}" },
        };

        // The fields Unity would serialize: public or [SerializeField], not [NonSerialized], of the
        // game's own classes (base classes first).
        public static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b.Assembly == GameAssembly; b = b.BaseType) chain.Insert(0, b);
            return chain.SelectMany(b => b.GetFields(All | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
        }

        static GameObject Build(Type t, Vector2 size, Vector3 pos)
        {
            row = 0;
            var go = Ui(t.Name, null, size, pos);
            Fill(go.AddComponent(t), go);
            return go;
        }

        static GameObject Ui(string name, Transform parent, Vector2 size, Vector3 pos)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = size;
            rt.localPosition = pos;
            return go;
        }

        // Buttons first, so that a text field named after a button ("rightButtonText") is its label.
        static void Fill(Component c, GameObject go)
        {
            var buttons = new Dictionary<string, Button>();
            var panels = new Dictionary<string, GameObject>();
            foreach (var f in Fields(c.GetType()).OrderBy(f => f.FieldType == typeof(Button) ? 0 : 1))
            {
                var ft = f.FieldType;
                object value = null;
                Button button;
                if (f.GetValue(c) != null) continue;
                var stem = f.Name.EndsWith("Text") ? f.Name.Substring(0, f.Name.Length - 4) : null;
                if (stem != null && (ft == typeof(Text) || ft == typeof(TranslateText)) && (buttons.TryGetValue(stem, out button) || buttons.TryGetValue(stem + "Button", out button)))
                    value = button.gameObject.GetComponentInChildren(ft);
                else if (ItemTypes.Contains(ft)) value = items[ft].GetComponent(ft);
                else if (ft == typeof(GameObject))
                {
                    var item = f.Name.EndsWith("Prefab") || f.Name.EndsWith("Item") ? ItemFor(c.GetType(), f.Name) : null;
                    value = item != null ? items[item] : Child(go, f.Name, new Vector2(600f, 400f));
                    if (f.Name.EndsWith("Panel")) panels[FirstWord(f.Name)] = (GameObject)value;
                }
                else if (ft == typeof(Sprite)) value = Scenes.BlankSprite(f.Name);
                else if (typeof(Component).IsAssignableFrom(ft) && (ft.Assembly != GameAssembly || ft.Namespace == "GameUI" || ft == typeof(TranslateText)))
                {
                    // A text named like a panel ("partState", "partDataPanel") shows on that panel.
                    GameObject panel;
                    value = Widget(ft == typeof(Text) && panels.TryGetValue(FirstWord(f.Name), out panel) ? panel : go, f.Name, ft);
                }
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == GameAssembly && !typeof(Delegate).IsAssignableFrom(ft)) value = Activator.CreateInstance(ft);
                if (value == null) continue;
                f.SetValue(c, value);
                if (value is Button) buttons[f.Name] = (Button)value;
                string template;
                if (value is Component && templates.TryGetValue(f.Name, out template)) ((Component)value).GetComponent<TranslateText>().defaultText = template;
            }
        }

        // The row type a prefab field stands for: the element type of the connector's list of
        // rows, or the row type named like the field ("partItemPrefab" -> PartShopItem).
        static Type ItemFor(Type owner, string field)
        {
            foreach (var f in Fields(owner))
            {
                var e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
                if (e != null && ItemTypes.Contains(e)) return e;
            }
            var word = FirstWord(field);
            return ItemTypes.FirstOrDefault(t => t.Name.StartsWith(word, StringComparison.OrdinalIgnoreCase));
        }

        static string FirstWord(string name)
        {
            return new string(name.TakeWhile(char.IsLower).ToArray());
        }

        // A child laid out in a column from the top of the screen.
        static GameObject Child(GameObject parent, string name, Vector2 size)
        {
            float y = ((RectTransform)parent.transform).sizeDelta.y / 2f - 60f - 100f * row++;
            return Ui(name, parent.transform, size, new Vector3(0f, y, 0f));
        }

        static Component Widget(GameObject go, string name, Type ft)
        {
            if (ft != typeof(Transform) && ft != typeof(RectTransform) && go.GetComponent(ft) != null) return go.GetComponent(ft);
            if (typeof(SimpleRepeatButton).IsAssignableFrom(ft)) return Area(go, name, ft);
            var child = Child(go, name, new Vector2(ft == typeof(Image) ? 200f : 600f, 80f));
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) return child.transform;
            if (ft == typeof(Button))
            {
                child.AddComponent<Image>();
                var button = child.AddComponent<Button>();
                // "changeGarageButton" reads "Change garage".
                var words = System.Text.RegularExpressions.Regex.Replace(name.EndsWith("Button") ? name.Substring(0, name.Length - 6) : name, "([a-z0-9])([A-Z])", "$1 $2").ToLowerInvariant();
                Label(Ui("Label", child.transform, new Vector2(600f, 80f), Vector3.zero), char.ToUpperInvariant(words[0]) + words.Substring(1));
                return button;
            }
            if (ft == typeof(Text) || ft == typeof(TranslateText) || ft.Name.Contains("Text"))
            {
                Label(child, name);
                return child.GetComponent(ft) ?? Fill(child, ft);
            }
            return Fill(child, ft);
        }

        static Component Fill(GameObject go, Type ft)
        {
            var c = go.AddComponent(ft);
            if (ft.Assembly == GameAssembly) Fill(c, go);
            return c;
        }

        // A Text with a TranslateText that has nothing to translate until the game sets it.
        static void Label(GameObject go, string name)
        {
            go.AddComponent<Text>().text = name;
            go.AddComponent<TranslateText>();
        }

        // Input areas: pedals and the steering wheel at the bottom, the rest the whole screen.
        static Component Area(GameObject go, string name, Type ft)
        {
            var size = new Vector2(Screen.width, Screen.height);
            var pos = Vector3.zero;
            if (name.StartsWith("gas")) { size = new Vector2(200f, 250f); pos = new Vector3(240f, -490f, 0f); }
            else if (name.StartsWith("brake")) { size = new Vector2(200f, 250f); pos = new Vector3(-240f, -490f, 0f); }
            // The wheel turns about its pivot (the hub) at the bottom: a finger at the area's centre
            // holds the rim's top, so a sideways drag steers.
            else if (name.StartsWith("steering")) { size = new Vector2(300f, 300f); pos = new Vector3(0f, -560f, 0f); }
            var area = Ui(name, go.transform, size, pos);
            if (name.StartsWith("steering")) ((RectTransform)area.transform).pivot = new Vector2(0.5f, 0f);
            area.transform.SetAsFirstSibling();
            return Fill(area, ft);
        }
    }
}
