/*
 * Shows a four-step arithmetic question with a five-minute countdown and reports Success, Fail or
 * Cancel to the handler, along with the typed and correct answers. Initialize generates the
 * question, starts the countdown and disables session idle; setResult re-enables it after calling
 * the handler and hiding. Timeout and cancel pass -1 as the typed answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

namespace SyreRia {

    public class RCSkillQuestionAnswerPopup : RCAbstractPopup {

        public delegate void Handler(Result result, int answer, int realAnswer);

        public enum Result {
            Cancel,
            Fail,
            Success
        }

        [SerializeField]
        private Button submitButton;

        [SerializeField]
        private Button cancelButton;

        [SerializeField]
        private InputField answerInputField;

        [SerializeField]
        private Text timeTextField;

        [SerializeField]
        private Text questionTextField;

        private Handler handler;

        private Coroutine countDownCoroutine;

        private int answer;

        public void Initialize(Handler handler = null) {
			this.handler = handler;
			this.generateQuestion ();
			StartCoroutine (countDown());

            GALROREL.I.Session.SetIdleEnabled(false);
        }

        private void generateQuestion() {
            // divisor is 2 to 5, since the int Range excludes its max. multiplicand is a multiple
            // of divisor, so the division below is exact: divisor 3 gives Range(2, 6), so
            // multiplicand is 6 to 15.
            int divisor = UnityEngine.Random.Range(2, 6);
            int multiplicand = UnityEngine.Random.Range(2, 2 + 10 / divisor + 1) * divisor;
            int multiplier = UnityEngine.Random.Range(2, 11);

            int add = UnityEngine.Random.Range(20, 51);
            // sub never exceeds add, so the answer is at least 4, the smallest product 4*divisor
            // divided by divisor.
            int sub = UnityEngine.Random.Range(1, add + 1);

            StringBuilder builder = new StringBuilder();

            builder.AppendLine("Multiply " + multiplicand + " and " + multiplier);
            builder.AppendLine("Divide by " + divisor);
            builder.AppendLine("Add " + add);
            builder.AppendLine("Subtract " + sub);

            questionTextField.text = builder.ToString();

            // Multiplication runs before integer division, e.g. 12*4/3 + 30 - 7 = 39.
            answer = multiplicand * multiplier / divisor + add - sub;

            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "shown", "numbers", divisor + "," + multiplicand + "," + multiplier + "," + add + "," + sub);
		}

		private void onSubmitButtonClicked() {
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "submitted", "supplied_answer", answerInputField.text, "actual_answer", answer);
            int intAnswer;
            // Unparseable text leaves 0, which never equals the answer (at least 4), so it counts
            // as a Fail.
            int.TryParse(answerInputField.text, out intAnswer);
            setResult (intAnswer == answer ? Result.Success : Result.Fail, intAnswer, answer);
		}

		private void onCancelButtonClicked() {
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "cancelled");
			setResult (Result.Cancel, -1, answer);
		}

		private void timeExpired() {
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "time_expired");
            setResult (Result.Fail, -1, answer);
		}

        private void setResult(Result result, int answer, int realAnswer) {
			if (handler != null) {
				handler (result, answer, realAnswer);
			}
			Hide ();

            GALROREL.I.Session.SetIdleEnabled(true);
		}

		private IEnumerator countDown() {
			// 300 seconds, shown as e.g. 00:05:00 and updated once per second.
			int time = 5 * 60;
			while (time > 0) {
				timeTextField.text = "Time Remaining: " + System.TimeSpan.FromSeconds (time).ToString ();
				time--;
				yield return new WaitForSeconds (1);
			}

			timeExpired ();
		}

    	void Start() {
    	    submitButton.onClick.AddListener(onSubmitButtonClicked);
    	    cancelButton.onClick.AddListener(onCancelButtonClicked);
        }

    }

}
