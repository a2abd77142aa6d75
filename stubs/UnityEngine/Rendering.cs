// Stand-in for the engine's components that only draw or sound: they keep their state and nothing
// more (SpriteRenderer, LineRenderer, Material, Animator, AudioSource, Canvas, text measuring).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Animator : Behaviour
    {
        public string playing;

        public void Play(string stateName) => playing = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, even without loop, unlike Unity, where a clip
        /// that is not looping ends on its own.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct TextGenerationSettings
    {
        internal int fontSize;
        internal Vector2 generationExtents;
    }

    public class TextGenerator
    {
        /// <summary>The text's length times half the font size.</summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => (str ?? "").Length * settings.fontSize / 2f;
    }
}
