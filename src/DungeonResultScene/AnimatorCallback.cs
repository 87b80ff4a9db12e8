using UnityEngine;
using Evlalin;

namespace DungeonResultScene {
    /// <summary>
    /// Relays an animation-finished event to _objCallbackFor via SendMessage, so the target needs
    /// an AnimationFinishReaction method.
    /// </summary>
    public class AnimatorCallback : MonoBehaviour {
        public GameObject _objCallbackFor;

        // Use this for initialization
        void Start () {
	
        }
	
        // Update is called once per frame
        void Update () {
	
        }

        //callback
        private void AnimationFinish() {
            _objCallbackFor.SendMessage ("AnimationFinishReaction");
        }
    }
}
