using System;
using System.Collections;
using UnityEngine;

namespace SyreRia
{
    /// <summary>Plays a set of transitions together and calls back when the last one ends.</summary>
    public class TransitionGroup : MonoBehaviour
    {
        public BaseTween[] transitions = new BaseTween[0];

        public void play(bool forward, Action handler)
        {
            StartCoroutine(playTransitions(forward, handler));
        }

        private IEnumerator playTransitions(bool forward, Action handler)
        {
            int running = 0;

            foreach (BaseTween transition in transitions)
            {
                if (transition != null)
                {
                    running++;
                    transition.play(forward, () => running--);
                }
            }

            while (running > 0)
            {
                yield return null;
            }

            if (handler != null)
            {
                handler();
            }
        }
    }
}
