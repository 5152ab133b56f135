using System;
using System.Collections;
using UnityEngine;

namespace SyreRia
{
    public class BaseMonoBehaviour : MonoBehaviour
    {
        /// <summary>The tool bar of the current screen (null while there is none).</summary>
        protected TopToolBar TopToolBar
        {
            get
            {
                AbstractScreen screen = GALROREL.I.Screens.CurrentScreen;
                return screen != null ? screen.TopToolBar : null;
            }
        }

        /// <summary>Moves a value from <paramref name="from"/> to <paramref name="to"/> over <paramref name="duration"/>
        /// seconds, handing each step to <paramref name="handler"/>; the last step is <paramref name="to"/>, then
        /// <paramref name="completeHandler"/> is called.</summary>
        protected void ValueChange(float from, float to, float duration, Action<float> handler, Action completeHandler = null)
        {
            StartCoroutine(valueChange(from, to, duration, handler, completeHandler));
        }

        private IEnumerator valueChange(float from, float to, float duration, Action<float> handler, Action completeHandler)
        {
            float t = 0f;

            while (t < duration)
            {
                handler(Mathf.Lerp(from, to, t / duration));

                yield return null;

                t += Time.deltaTime;
            }

            handler(to);

            if (completeHandler != null)
            {
                completeHandler();
            }
        }

        #region MonoBehaviour

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        #endregion
    }
}
