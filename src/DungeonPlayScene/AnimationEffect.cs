/*
 * Effect that drives every Animator under it: Play starts the configured state on each one, and
 * the effect counts as playing while it is enabled and any of those animators is still running.
 */
using Evlalin;
using UnityEngine;

namespace DungeonPlayScene
{
    public class AnimationEffect : EffectBase
    {
        public string _animationStateName;
        private Animator[] _animators;

        protected override void Awake()
        {
            // Animators are cached here, before base.Awake, so Play and IsPlaying use the set
            // found at wake-up.
            _animators = GetComponentsInChildren<Animator>();

            base.Awake();
        }

        protected override void Start()
        {
        }
               
        protected override void Play()
        {
            base.Play();

            foreach (Animator animator in _animators)
            {
                animator.Play(_animationStateName);
            }
        }

        public override bool IsPlaying()
        {
            if (!IsEnable())
            {
                return false;
            }

            foreach (Animator animator in _animators)
            {
                if (Evlalin.Utility.AnimatorIsPlaying(animator))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
