/*
 * Abstract MonoBehaviour base for in and out animations. SetInfo stores the data object, which
 * stays null until called, and subclasses return a Coroutine that callers can yield on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public abstract class FOAnimation : MonoBehaviour {

        protected FOAnimationInfo info;

        public void SetInfo(FOAnimationInfo info) {
            this.info = info;
        }

        public abstract Coroutine AnimateIn();

        public abstract Coroutine AnimateOut();
    }
}
