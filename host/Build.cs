// The host's helpers for making objects as the engine's editor would have laid them out.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Every object these helpers make goes through Go, so it is placed in its parent's local space
    /// at z 0, and a null parent leaves it at the scene root.
    /// </summary>
    public static class Build
    {
        public const float UiScale = 1f / 24f;

        /// <summary>
        /// SetParent with worldPositionStays false keeps the local transform as given, so x and y
        /// are offsets from the parent. The types are added as components when the object is
        /// created.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types)
        {
            var go = new GameObject(name, types);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

        /// <summary>
        /// Creating the object with a RectTransform makes its transform a RectTransform from the
        /// start, which the cast below relies on. The size defaults to 40 by 20.
        /// </summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 40, float h = 20)
        {
            GameObject go = Go(name, parent, x, y, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        /// <summary>
        /// Only a text that starts with {{ gets a TextLocallize, and only then does upper take
        /// effect. For example, Button passes upper true, so "{{PLAY}}" is localized in upper case,
        /// while "OK" or "Facebook" stays plain.
        /// </summary>
        public static Text Text(string name, Transform parent, float x, float y, string text = "", bool upper = false)
        {
            var t = Ui(name, parent, x, y).AddComponent<Text>();
            t.text = text;
            if (text.StartsWith("{{")) t.gameObject.AddComponent<TextLocallize>().upper = upper;
            return t;
        }

        public static Image Image(string name, Transform parent, float x = 0, float y = 0) => Ui(name, parent, x, y).AddComponent<Image>();

        /// <summary>A button with its Image, BaseButton and a label.</summary>
        public static Button Button(string name, Transform parent, float x, float y, string label = null)
        {
            GameObject go = Ui(name, parent, x, y);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            go.AddComponent<BaseButton>();
            // A null label adds no child. The label sits at the button's own centre.
            if (label != null) Text("label", go.transform, 0, 0, label, true);
            return button;
        }

        /// <summary>An inspector binding: the button calls a public method of a script.</summary>
        public static void Bind(Button button, MonoBehaviour target, string method)
        {
            // Only the target and the method name are stored here. InspectorCall attaches the
            // listener that uses them.
            var binding = button.gameObject.AddComponent<InspectorCall>();
            binding.target = target;
            binding.method = method;
        }

        /// <summary>
        /// Always makes three stars centred on x, at x - gap, x and x + gap. With gap 16 they sit
        /// at -16, 0 and 16. Each star's Star and Image share one object.
        /// </summary>
        public static Star[] Stars(Transform parent, float x, float y, float gap)
        {
            var stars = new Star[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Ui("star" + (i + 1), parent, x + (i - 1) * gap, y);
                stars[i] = go.AddComponent<Star>();
                stars[i].icon = go.AddComponent<Image>();
            }
            return stars;
        }

        public static ThreeStar ThreeStar(Transform parent, float x, float y)
        {
            var threeStar = Ui("threeStar", parent, x, y).AddComponent<ThreeStar>();
            // The stars are children of the ThreeStar object, at its centre with a gap of 16.
            threeStar.stars = Stars(threeStar.transform, 0, 0, 16);
            return threeStar;
        }

        public static TextBesideIcon TextBesideIcon(string name, Transform parent, float x, float y)
        {
            var view = Ui(name, parent, x, y).AddComponent<TextBesideIcon>();
            view.textContent = Text("textContent", view.transform, 0, 0);
            // The text is at the view's centre and the icon is 20 units to its right.
            view.icon = Image("icon", view.transform, 20, 0).gameObject;
            return view;
        }
    }

    /// <summary>A button's persistent onClick entry, as the engine's inspector stores it.</summary>
    public class InspectorCall : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;

        /// <summary>
        /// The Button must already be on the object, which Bind ensures. Target and method are read
        /// inside the listener at click time, so setting them after AddComponent still takes
        /// effect. The method must be public, instance and parameterless, and it is looked up by
        /// name on every click.
        /// </summary>
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance).Invoke(target, null));
        }
    }
}
