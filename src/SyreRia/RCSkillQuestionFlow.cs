/*
 * Runs the skill question for a reward through the reward center: first the accept popup, then the
 * answer popup, reporting Success only for a correct answer. Declining, cancelling the answer or
 * failing it ends in Cancel. A failure first reports SkillQuestionFail for the reward and shows an
 * alert with both answers, and Cancel is sent when that alert is dismissed. Start begins the
 * sequence, and the handler is optional.
 */
using UnityEngine;

namespace SyreRia {
    public class RCSkillQuestionFlow : RCAbstractFlow {

        public delegate void Handler(Result result);

        public enum Result {
            Success,
            Cancel
        }

        private RewardCenterPopup rewardCenter;

        private Reward reward;

        private Handler handler;

        public RCSkillQuestionFlow(RewardCenterPopup rewardCenter, Reward reward, Handler handler = null) {
            this.rewardCenter = rewardCenter;
            this.reward = reward;
            this.handler = handler;
        }

        public override void Start() {
            this.showSkillQuestionAcceptPopup ();
        }

        private void showSkillQuestionAcceptPopup() {
            rewardCenter.ShowSkillQuestionAcceptPopup ((popup, result) => {
                switch (result) {
                    case RCSkillQuestionAcceptPopup.Result.Cancel:
                        setResult (Result.Cancel);
                        break;

                    case RCSkillQuestionAcceptPopup.Result.Continue:
                        showQuestionPopup ();
                        break;
                }
            });
        }

        private void showQuestionPopup() {
            rewardCenter.ShowSkillQuestionAnswerPopup ((result, answer, realAnswer) => {
                switch (result) {
                    case RCSkillQuestionAnswerPopup.Result.Success:
                        setResult (Result.Success);
                        break;

                    case RCSkillQuestionAnswerPopup.Result.Cancel:
                        setResult (Result.Cancel);
                        break;

                    case RCSkillQuestionAnswerPopup.Result.Fail:
                        // Reported to the rewards service before the alert, with no callback.
                        GALROREL.I.Rewards.SkillQuestionFail(reward.Id, null);
                        this.showIncorrectAnswerPopup (answer, realAnswer);
                        break;
                }
            });
        }

        private void showIncorrectAnswerPopup(int answer, int realAnswer) {
            string format = "We are sorry, {0} is incorrect. The correct answer is {1}. You are not a winner and forfeit the amount of Reward Points equal to the cost of this prize.";
            // A timeout's -1 shows as 0 in the message.
            string text = string.Format(format, answer == -1 ? 0 : answer, realAnswer);
            rewardCenter.ShowAlertPopup(text, () => {
                setResult (Result.Cancel);
            }, "Incorrect Answer", "Continue");
        }

        private void setResult(Result result) {
            if (handler != null) {
                handler (result);
            }
        }

    }

}
