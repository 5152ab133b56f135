using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace SyreRia
{
    /// <summary>A transition between two states of its object (the subclass says which), played forward (from -> to) or
    /// in reverse over <see cref="duration"/> seconds after <see cref="delay"/>.</summary>
    public abstract class BaseTween : MonoBehaviour
    {
        public float duration;
        public float delay;
        public EaseType easing;
        /// <summary>Plays once only; later plays just call back.</summary>
        public bool oneTime;
        public bool runOnStart;
        public UnityEvent CompleteEvent = new UnityEvent();

        private Coroutine routine;
        private Action completeHandler;
        private bool playing;
        private bool played;

        public void playForward()
        {
            play(true, null);
        }

        public void playReverse()
        {
            play(false, null);
        }

        public void start(bool forward)
        {
            play(forward, null);
        }

        /// <summary>Plays the transition and calls <paramref name="handler"/> when it ends. A play that is still running
        /// is ended first (its handler is called), so whoever waits on it is not left waiting; a one-time tween's play
        /// runs on to its end.</summary>
        public void play(bool forward, Action handler)
        {
            if (playing && !oneTime)
            {
                StopCoroutine(routine);
                complete();
            }

            if (oneTime && played)
            {
                if (handler != null)
                {
                    handler();
                }
                return;
            }

            played = true;
            playing = true;
            completeHandler = handler;
            routine = StartCoroutine(run(forward));
        }

        /// <summary>Sets the object to the state at <paramref name="t"/> (0: from, 1: to).</summary>
        protected abstract void apply(float t);

        private IEnumerator run(bool forward)
        {
            apply(forward ? 0f : 1f);

            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            float t = 0f;
            while (t < duration)
            {
                apply(ease(forward ? t / duration : 1f - t / duration));

                yield return null;

                t += Time.deltaTime;
            }

            apply(forward ? 1f : 0f);

            complete();
        }

        private void complete()
        {
            playing = false;
            Action handler = completeHandler;
            completeHandler = null;

            CompleteEvent.Invoke();

            if (handler != null)
            {
                handler();
            }
        }

        private float ease(float t)
        {
            switch (easing)
            {
                case EaseType.EaseInQuad:
                    return t * t;
                default:
                    return t;
            }
        }

        protected virtual void Start()
        {
            if (runOnStart)
            {
                playForward();
            }
        }
    }
}
