// Stand-in for the Spine runtime and its Unity component: attachments, and a skeleton animation
// that remembers the animation set and its time scale.
namespace Spine
{
    public class Attachment
    {
        public string Name;

        public Attachment(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public string Animation;
    }

    public class AnimationState
    {
        public TrackEntry Current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Current = new TrackEntry { Animation = animationName };
            return Current;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.Behaviour
    {
        public float timeScale = 1f;
        [System.NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
    }
}
