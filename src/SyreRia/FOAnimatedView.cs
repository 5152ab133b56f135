/*
 * Passes show and hide animations on to an optional FOSimpleTransitionAnimation, and offers empty
 * virtual hooks around showing and hiding for subclasses to override.
 */
using UnityEngine;

namespace SyreRia
{
    public class FOAnimatedView : BaseMonoBehaviour
    {
        [SerializeField] protected FOSimpleTransitionAnimation animation;

        public Coroutine AnimateIn()
        {
            if (this.animation != null)
            {
                return this.animation.AnimateIn();
            }
            
            // With no animation assigned, callers get null instead of a coroutine, so anything
            // that yields on it does not wait for an animation.
            return null;
        }

        public Coroutine AnimateOut()
        {
            if (this.animation != null)
            {
                return this.animation.AnimateOut();
            }

            return null;
        }

        public void SetAnimationInfo(FOAnimationInfo info)
        {
            if (this.animation != null)
            {
                this.animation.SetInfo(info);
            }
        }

        public virtual void BeforeHide()
        {
        }

        public virtual void AfterHide()
        {
        }

        public virtual void BeforeShow()
        {
        }

        public virtual void AfterShow()
        {
        }
    }
}
