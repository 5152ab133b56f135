/*
 * Plays a TransitionGroup's tweens forwards to animate in and backwards to animate out. Each is
 * exposed as a coroutine that finishes when the group reports completion. The group is fetched in
 * Awake, so Transitions and the animations need Awake to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia
{
	[RequireComponent(typeof(TransitionGroup))]
	public class FOSimpleTransitionAnimation : FOAnimation
	{
		protected TransitionGroup transitionGroup;
			
		public FOSimpleTransitionAnimation ()
		{
		}

		public BaseTween[] Transitions {
			get {
				return transitionGroup.transitions;
			}

			set {
				transitionGroup.transitions = value;
			}
		}

		public override Coroutine AnimateIn ()
		{
			return StartCoroutine (animate (true));
		}

		public override Coroutine AnimateOut ()
		{
			return StartCoroutine (animate (false));
		}

		protected virtual IEnumerator animate (bool forward)
		{
			bool completed = false;
			transitionGroup.play (forward, () => {
				completed = true;
			});
			// Polls once per frame until the completion callback sets the flag.
			while (!completed) {
				yield return null;
			}
		}
			
		protected virtual void Awake ()
		{
			transitionGroup = GetComponent<TransitionGroup> ();
		}

		protected virtual void Start ()
		{
		}
	}
}
