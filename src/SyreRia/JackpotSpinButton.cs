/*
 * Wraps a UI button so that clicks raise SpinEvent. It can also pulse a highlight image back and
 * forth between two colors until stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SyreRia 
{
	public class JackpotSpinButton : BaseMonoBehaviour
	{
		public delegate void SpinDelegate ();
        public event SpinDelegate SpinEvent;

        [SerializeField]
        private Button button;

		[SerializeField]
		private Image highlightImage;

		[SerializeField]
		private Color from;

		[SerializeField]
		private Color to;

		private Coroutine animationCoroutine;

		private IEnumerator animate ( ) 
		{
			int dir = 1;
			
			float t = 0;
			while (true) {
				// The direction flag reverses the lerp, so the colour runs from one end to the
				// other, then back.
				highlightImage.color = Color.Lerp (from, to, dir == 1 ? t : 1 - t); 
				yield return new WaitForEndOfFrame ();
				// At 0.025 per frame, each sweep takes 40 frames.
				t += 0.025f;
				if (t >= 1) {
					t = 0;
					dir *= -1;
				}
			}
		}

		private void onClick ()
		{
			if (SpinEvent != null) {
				SpinEvent ();
			}
		}
		
		public void SetEnabled (bool value)
		{
			button.interactable = value;
		}
		
		public void Animate ()
		{
			// Stops any running pulse first so two coroutines never write the colour.
			if(animationCoroutine != null) {
				StopCoroutine (animationCoroutine);
			}
			
			highlightImage.enabled = true;
			animationCoroutine = StartCoroutine (animate ());
		}
		
		public void StopAnimation ()
		{
			// The highlight is hidden only when an animation was running. Otherwise it stays as it
			// is.
			if(animationCoroutine != null) {
				StopCoroutine (animationCoroutine);
				animationCoroutine = null;
				
				highlightImage.enabled = false;
		  }
		}

		private void Awake() {
			button.onClick.AddListener (onClick);
			highlightImage.enabled = false;
		}
	}
}
