/*
 * Shows at most one of three card-reader prompts, a spinner, a swipe message or an error message,
 * by setting which child object is active. It also turns the spinner every frame while pending.
 * Initialize hides all three.
 */
using UnityEngine;

namespace SyreRia {

	public class FOCardSwipeView : MonoBehaviour {

		public enum State {
			Pending,
			Swipe,
			Error,
			None
		}

		[SerializeField]
		private GameObject spinner;
		[SerializeField]
		private GameObject swipeMessage;
		[SerializeField]
		private GameObject errorMessage;

		private State state;

		public void Initialize() {
			SetState(State.None);
		}

		public void SetState(State state) {
			this.state = state;
			switch(state) {
				case State.Swipe:
					spinner.gameObject.SetActive(false);
					errorMessage.gameObject.SetActive(false);
					swipeMessage.gameObject.SetActive(true);
					break;
				case State.Pending:
					errorMessage.gameObject.SetActive(false);
					swipeMessage.gameObject.SetActive(false);
					spinner.gameObject.SetActive(true);
					break;
				case State.Error:
					swipeMessage.gameObject.SetActive(false);
					spinner.gameObject.SetActive(false);
					errorMessage.gameObject.SetActive(true);
					break;
				case State.None:
					swipeMessage.gameObject.SetActive(false);
					spinner.gameObject.SetActive(false);
					errorMessage.gameObject.SetActive(false);
					break;
			}
		}

		private void Update() {
			if(state == State.Pending) {
				// The angle comes from elapsed time rather than being added to each frame: at
				// Time.time 0.5 the spinner sits at 200 degrees about z.
				spinner.transform.eulerAngles = Vector3.forward * Time.time * 400;
			}
		}
	}
}
