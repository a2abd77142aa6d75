// Stand-in for Spine's runtime (Spine.Unity.SkeletonAnimation, its state and skeleton): it records
// the animation playing and keeps the skeleton's color; nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public string animationName;
        public bool loop;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }

    public class Skeleton
    {
        Color color = Color.white;

        public Color GetColor() => color;

        public void SetColor(Color color) => this.color = color;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [System.NonSerialized] public AnimationState state = new AnimationState();
        [System.NonSerialized] public Skeleton skeleton = new Skeleton();
    }
}
