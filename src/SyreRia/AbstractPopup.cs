/*
 * Base for popups. It plays optional in and out transitions as coroutines, closes the popup
 * through GALROREL.I.Popups, and exposes empty lifecycle hooks for subclasses. AnimateIn and
 * AnimateOut return null when no transition group is set, so a caller that yields on them just
 * continues.
 */
namespace SyreRia {
	using System.Collections;
	using UnityEngine;

	public class AbstractPopup : BaseMonoBehaviour {

		public virtual bool RequiresBackDrop {
			get {
				return true;
			}
		}

		[SerializeField] protected TransitionGroup transitionGroup;
		[SerializeField] protected TransitionGroup outTransitionGroup;		

		public Coroutine AnimateIn() {
			if (transitionGroup != null) {
				return StartCoroutine(animate(transitionGroup, true));
			}
			return null;
		}

		/// <summary>
		/// Prefers the dedicated out group; otherwise it plays the in group in reverse.
		/// </summary>
		public Coroutine AnimateOut() {
			if (outTransitionGroup != null) {
				return StartCoroutine (animate (outTransitionGroup, false));
			} else if (transitionGroup != null) {
				return StartCoroutine (animate (transitionGroup, false));
			}
			return null;
		}

		/// <summary>
		/// Waits one frame at a time until the group's completion callback sets the flag.
		/// </summary>
		protected virtual IEnumerator animate(TransitionGroup transitionGroup, bool forward) {
			bool completed = false;
			transitionGroup.play(forward, () => { completed = true; });

			while (!completed) {
				yield return null;
			}
		}

		/// <summary>
		/// After the popup is handed back, frees assets that are no longer referenced.
		/// </summary>
		protected virtual void Hide() {
			GALROREL.I.Popups.Hide(this);
			Resources.UnloadUnusedAssets ();
		}

		public virtual void BeforeHide() {
		}

		public virtual void AfterHide() {
		}

		public virtual void BeforeShow() {
		}

		public virtual void AfterShow() {
		}
	}
}
