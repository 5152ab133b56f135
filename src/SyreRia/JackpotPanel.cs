/*
 * Shows the jackpot progress and prize on a UI panel, counting the displayed prize up by one each
 * second toward a target amount. SetInitialPrize sets the target and starts counting from a value
 * a little below it. SetPrize only moves the target, which the count-up reaches when the panel is
 * next enabled. SetGameActive switches the dimmer, click blocker, message bubble and start button
 * together. The panel hides itself while the Foods open event reports true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace SyreRia
{
	public class JackpotPanel : MonoBehaviour
	{
		const string PROGRESS_TEXT_FORMAT_NON_ZERO = "Play {0} More!";
		const string PROGRESS_TEXT_FORMAT_ZERO = "Play {0} More Games To Spin!";
		const string PROGRESS_TEXT_JACKPOT = "Spin For Jackpot!";
		const string JACKPOT_READY_TEXT = "Jackpot Spin Ready!";
		const float JACKPOT_COUNTUP_TICK = 1f;
		const int JACKPOT_MIN = 250000;

		public Text prizeText;
		public Text progressText;
		public ProgressBar bonusProgressBar;
		public JackpotButton jackpotStartButton;
		public JackpotGameController jackpotGameController;
		public Transform messageBubble;
		public TransitionAlpha dimmer;
		
		int jackpotAmount;
		int currentAmount;
		Image clickBlocker;
	    
		public void SetProgress (int progress, int step, int max)
		{
			// A step below 1 becomes 1 so the division below can't be by zero.
			if (step <= 0) { step = 1; }

			// Games left, rounded up: progress 3, step 2, max 10 gives ceil(7 / 2) = 4, shown as
			// "Play 4 More!".
			int numToNextStep = Mathf.CeilToInt ((float)(max - progress) / (float)step);
			
			if(progress == 0) {
				progressText.text = string.Format (PROGRESS_TEXT_FORMAT_ZERO, numToNextStep);
			} else if (progress == max) {
				progressText.text = JACKPOT_READY_TEXT;
			} else {
				progressText.text = string.Format (PROGRESS_TEXT_FORMAT_NON_ZERO, numToNextStep);
			}
			
			bonusProgressBar.setValue ((float)progress / max, true);
		}

		public void SetPrize (int amount)
		{
			jackpotAmount = amount;
		}

		public void SetInitialPrize (int amount)
		{
			jackpotAmount = amount;
			startCountUpJackpot (amount);
		}

		public void SetGameActive (bool active)
		{
			// Acts only when the requested state differs from the button's current state, so
			// repeated calls don't restart the dimmer transition.
			if (active != jackpotStartButton.IsEnabled) {
				setDimmerActive (active);
				setMessageBubbleActive (active);
				setButtonActive (active);
				progressText.text = PROGRESS_TEXT_JACKPOT;
			}
		}
		
		public void OnGameStartButtonClicked ()
		{
			jackpotGameController.StartGame ();
		}
		
		private void setPrizeText (int amount)
		{
			prizeText.text = string.Format ("{0:n0}", amount);
		}

		private void startCountUpJackpot (int amount)
		{
			currentAmount = getCountupValue (amount);
			countUpJackpotPrize ();
		}

		private void countUpJackpotPrize ()
		{
			// Stopping every coroutine first keeps a single count-up running when this is called
			// again.
			StopAllCoroutines ();
			StartCoroutine (jackpotCountUp (JACKPOT_COUNTUP_TICK));
		}
		
		/// <summary>
		/// Start value for the count-up: 300000 has six digits and becomes 299500, while 250200
		/// drops to 249700 and is raised to JACKPOT_MIN. Values of two digits or fewer return 0 and
		/// skip the clamp.
		/// </summary>
		private int getCountupValue (int target)
		{
			string val = target.ToString ();
			
			if (val.Length <= 2) {
				return 0;
			} else if (val.Length == 3) {
				target -= 100;
			} else {
				target -= 500;
			}
			
			if (target < JACKPOT_MIN) { target = JACKPOT_MIN; }
			
			return target;
		}
		
		private void setDimmerActive (bool active)
		{
			dimmer.start (active);
			clickBlocker.raycastTarget = active;
		}
		
		private void setMessageBubbleActive (bool active)
		{
			messageBubble.gameObject.SetActive (active);
		}
		
		private void setButtonActive (bool active)
		{
			jackpotStartButton.SetButtonActive (active);
		}
		
		private IEnumerator jackpotCountUp (float tick)
		{
			// The start value is shown once even when it already meets the target and the loop
			// never runs.
			setPrizeText (currentAmount);
			while (currentAmount < jackpotAmount) {
				setPrizeText (currentAmount);
				currentAmount++;
				yield return new WaitForSeconds (tick);
			}
		}
		
		private void onFoodsOpened (bool value)
		{
			gameObject.SetActive(!value);
		}
		
		private void Awake ()
		{
			// Cached here because setDimmerActive toggles its raycastTarget to block clicks, so
			// the dimmer object must carry an Image.
			clickBlocker = dimmer.GetComponent<Image> ();
		}
		
		void Start ()
		{
			setPrizeText (JACKPOT_MIN);
			GALROREL.I.Foods.FoodsOpenEvent += onFoodsOpened;
		}

		void OnDestroy ()
		{
			// Unsubscribes so the event source doesn't call into a destroyed panel.
			GALROREL.I.Foods.FoodsOpenEvent -= onFoodsOpened;
		}

		void OnEnable ()
		{
			// Deactivating the object stops its coroutines, so the count-up resumes from
			// currentAmount when the panel is shown again.
			if (jackpotAmount != 0) {
				countUpJackpotPrize ();
			}
		}
	}
}
