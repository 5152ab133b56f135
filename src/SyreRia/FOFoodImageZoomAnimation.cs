/*
 * Zooms a page in from a tapped food image, scaling it from a tenth of its size to full size while
 * fading it in. AnimateIn builds the scale and alpha tweens from the position stored in the
 * animation info and hands them to the base transition group. AnimateOut plays the same tweens
 * backwards, so it relies on an earlier AnimateIn having created them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOFoodImageZoomAnimation : FOSimpleTransitionAnimation
	{
		public FOFoodImageZoomAnimation ()
		{
		}

		/// <summary>
		/// Null when the assigned info is not a FOFoodImageZoomAnimationInfo, and createTransitions
		/// needs its FromPosition.
		/// </summary>
		private FOFoodImageZoomAnimationInfo AnimInfo {
			get {
				return info as FOFoodImageZoomAnimationInfo;
			}
		}

		public override Coroutine AnimateIn ()
		{
			return StartCoroutine (start (true));
		}

		public override Coroutine AnimateOut ()
		{
			return StartCoroutine (start (false));
		}

		private IEnumerator start (bool forward)
		{			
			if (forward) {
				createTransitions ();
			}
			Coroutine routine = forward ? base.AnimateIn () : base.AnimateOut ();
			yield return routine;
		}

		private void createTransitions ()
		{
			Transitions = new BaseTween[2];
			// Unit vector from this page toward the tapped image.
			Vector3 dir = (AnimInfo.FromPosition - transform.position).normalized;
			float pivotMultiplier = 0.15f;
			Vector2 pivot = Vector2.zero;
			// Pivot x stays 0 and pivot y follows the image direction, pushed past the edge when
			// the image is above: dir.y 1 gives 1.15, 0 gives 0.5 and -1 gives 0.
			if (dir.y > 0) {
				pivot = new Vector2 (0f, dir.y * (0.5f + pivotMultiplier) + 0.5f);
			} else {
				pivot = new Vector2 (0f, dir.y * 0.5f + 0.5f);
			}
			(transform as RectTransform).pivot = pivot;
			Transition3DScale scaleTransition = TweenScale (Vector3.one*0.1f, Vector3.one);
			TransitionAlpha alphaTransition = TweenAlpha (0f, 1f);
			Transitions [0] = scaleTransition;
			Transitions [1] = alphaTransition;
		}

		private TransitionAlpha TweenAlpha (float from, float to, float duration = 0.35f, UnityAction handler = null)
		{
			// Both tween helpers reuse components already on the object, so repeated animations
			// reconfigure them instead of adding duplicates; a CanvasGroup is added first if
			// absent.
			if (transform.gameObject.GetComponent<CanvasGroup> () == null) {
				transform.gameObject.AddComponent<CanvasGroup> ();
			}
			TransitionAlpha alphaTransition = transform.gameObject.GetComponent<TransitionAlpha> ();
			if (alphaTransition == null) {
				alphaTransition = transform.gameObject.AddComponent<TransitionAlpha> ();
			}
			alphaTransition.from = from;
			alphaTransition.to = to;
			alphaTransition.duration = duration;
			alphaTransition.delay = 0f;
			alphaTransition.easing = EaseType.EaseInQuad;
			alphaTransition.oneTime = false;
			alphaTransition.runOnStart = false;
			if (handler != null) {
				alphaTransition.CompleteEvent.AddListener (handler);
			}
			return alphaTransition;
		}

		private Transition3DScale TweenScale (Vector3 from, Vector3 to, float duration = 0.35f, UnityAction handler = null)
		{
			Transition3DScale scaleTransition = transform.gameObject.GetComponent<Transition3DScale> ();
			if (scaleTransition == null) {
				scaleTransition = transform.gameObject.AddComponent<Transition3DScale> ();
			}
			scaleTransition.from = from;
			scaleTransition.to = to;
			scaleTransition.duration = duration;
			scaleTransition.delay = 0f;
			scaleTransition.easing = EaseType.EaseInQuad;
			scaleTransition.oneTime = false;
			scaleTransition.runOnStart = false;
			if (handler != null) {
				scaleTransition.CompleteEvent.AddListener (handler);
			}
			return scaleTransition;
		}

		private void loadImage (Image image, string url)
		{			
			if (string.IsNullOrEmpty (url)) {
				return;
			}
			GALROREL.I.Assets.LoadSprite (url, (sprite) => {
				// Skips the assignment if this component was destroyed before the sprite arrived.
				if (this != null && sprite != null) {
					image.sprite = sprite;
				}
			}, false, true);
		}

		protected override void Start ()
		{
			base.Start ();
		}
	}
}
