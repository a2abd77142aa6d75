// The host: the console program that does the engine's part. It builds the scenes and prefabs,
// runs the frames and turns the commands on standard input into touches and clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        static bool started;

        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(Run(line));
            }
        }

        /// <summary>Registers the scenes and prefabs and loads the first scene, once a process.</summary>
        public static void Start()
        {
            if (started) return;
            started = true;
            Prefabs.Register();
            Scenes.Register();
            Engine.LoadFirstScene("SPLASH");
        }

        public static string Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "wait":
                    Engine.RunSeconds(Number(1));
                    return "scene " + Engine.sceneName;
                case "click":
                    return Click(line.Substring(6).Trim());
                case "touch":
                    return Finger(new Vector2(Number(1), Number(2)), true, false, false);
                case "drag":
                    return Finger(new Vector2(Number(1), Number(2)), false, true, false);
                case "release":
                    return Finger(lastFinger, false, false, true);
                case "show":
                    return Screen.Show();
                default:
                    return "unknown command: " + words[0];
            }
        }

        static Vector2 lastFinger;

        static string Finger(Vector2 at, bool down, bool held, bool up)
        {
            lastFinger = at;
            Engine.SetInput(at, down, held, up);
            Engine.RunFrame();
            var under = Physics2D.OverlapPointAll(at).Select(c => c.gameObject.name).Distinct();
            return "finger at " + at + " over: " + string.Join(", ", under);
        }

        /// <summary>
        /// Finds the newest active object named NAME (A/B for a child B of A); NAME#N takes the N-th
        /// match, oldest first.
        /// </summary>
        public static GameObject Find(string name)
        {
            int index = 0;
            int hash = name.LastIndexOf('#');
            if (hash > 0)
            {
                index = int.Parse(name.Substring(hash + 1));
                name = name.Substring(0, hash);
            }
            string[] path = name.Split('/');
            var matches = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => Matches(t, path)).Select(t => t.gameObject).ToList();
            if (matches.Count == 0) return null;
            if (index == 0) return matches.Last();
            return index <= matches.Count ? matches[index - 1] : null;
        }

        static bool Matches(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != path[i]) return false;
            return true;
        }

        /// <summary>Presses and releases the object, as the engine's event system would, then runs a frame.</summary>
        public static string Click(string name)
        {
            GameObject target = Find(name);
            if (target == null) return "click " + name + ": no such active object";
            // An open dialog's full-screen panel takes every touch outside it.
            MonoBehaviour dialog = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().LastOrDefault(Screen.IsDialog);
            if (dialog != null && !Inside(target.transform, dialog.transform)) return "click " + name + ": behind the open dialog " + dialog.name;
            Engine.SetInput(target.transform.position);
            var data = new PointerEventData { position = target.transform.position };
            Handler<IPointerDownHandler>(target)?.OnPointerDown(data);
            Handler<IPointerUpHandler>(target)?.OnPointerUp(data);
            var button = target.GetComponent<Button>();
            string result = "click " + name;
            if (button != null)
            {
                if (button.interactable && button.enabled) button.onClick.Invoke();
                else result += ": not interactable";
            }
            Engine.RunFrame();
            return result;
        }

        static bool Inside(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        /// <summary>The handler on the object or its nearest parent, as the event system bubbles.</summary>
        static T Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T handler = t.GetComponents<T>().FirstOrDefault();
                if (handler != null) return handler;
            }
            return null;
        }
    }
}
