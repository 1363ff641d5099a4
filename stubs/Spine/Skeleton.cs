// Stand-in for the Spine runtime's skeleton data: SkeletonData with its named animations (only a name and a duration; no bones, slots or timelines) and the Skeleton posed from it.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; set; }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in Animations)
                if (animation.Name == animationName)
                    return animation;
            return null;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) => Data = data;

        public SkeletonData Data { get; }
    }
}
