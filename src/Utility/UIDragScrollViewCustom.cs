/*
 * Releases the scroll view's press state and drops the reference when this drag handle is
 * disabled, but only if the scroll view has no UIWrapContent below it.
 */
using UnityEngine;

namespace Game.Utility {
    public class UIDragScrollViewCustom : UIDragScrollView {
        /// <summary>
        /// disable event
        /// </summary>
        override protected void OnDisable() {
            if (mScroll == null) {
                return;
            }

            UIScrollViewCustom scrollView = mScroll as UIScrollViewCustom;
            bool release = false;
            // Passing false reuses the cached lookup instead of searching the children again.
            if (scrollView != null && scrollView.GetWrapContentInChildren(false) == null) {
                release = true;
            }
            else if (mScroll.GetComponentInChildren<UIWrapContent>() == null) {
                release = true;
            }

            if (release) {
                // do call press
                mScroll.Press(false);
                mScroll = null;
            }
        }

    }
}
