// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// Button, Image and Text keep their state; a click is the host's to make.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        internal int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { fontSize = fontSize, generationExtents = extents };
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the next frame the old scene goes and the host's builder makes the new one.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
    }
}
