// Stands in for DragonBones' Unity armature (DragonBones.UnityArmatureComponent and the
// armature's DragonBones.Animation player): it keeps which animation was played last and how
// many times it was asked to play; there are no bones to draw here.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        private Animation _animation;

        public Animation animation
        {
            get
            {
                // A copy made by Instantiate gets a player of its own.
                if (_animation == null || !ReferenceEquals(_animation.armature, this))
                    _animation = new Animation(this);
                return _animation;
            }
        }
    }

    public class Animation
    {
        internal readonly UnityArmatureComponent armature;

        public string lastAnimationName;
        // -1 loops for ever, 0 uses the animation's own count, n plays n times.
        public int playTimes;
        public bool isPlaying;

        internal Animation(UnityArmatureComponent armature)
        {
            this.armature = armature;
        }

        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null) lastAnimationName = animationName;
            this.playTimes = playTimes;
            isPlaying = lastAnimationName != null;
        }
    }
}
