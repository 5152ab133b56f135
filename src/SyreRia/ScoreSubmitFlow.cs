/*
 * Submits or checks a game score after play and decides what the player sees next: a name-entry
 * leaderboard, the plain leaderboard, a placement toaster, or nothing. The constructor takes a
 * snapshot of the previous score and of the stored nickname and emoticon. Start picks a path that
 * ends by passing Success or Fail to the optional handler, and a successful server response
 * updates the stored entrances and score.
 */
using System.Collections.Generic;

namespace SyreRia {

public class ScoreSubmitFlow : AbstractFlow  {
	public enum Result {
		Success,
		Fail
	}
	
	public delegate void Handler(Result result);

	private Handler handler;

	private int score;
	private int lastScore;

	private string nickname;
	private string emoticon;

	private List<LeaderboardData> globalLeaders;
	private List<LeaderboardData> venueLeaders;
	private List<LeaderboardData> terminalLeaders;

	public ScoreSubmitFlow(int score, Handler handler = null) {
		this.handler = handler;

		this.score = score;
		this.lastScore = GALROREL.I.PremiumPass.Score;

		if (GALROREL.I.Games.PremiumPassGameInfo != null) {
			this.nickname = GALROREL.I.Games.PremiumPassGameInfo.Nickname;
			this.emoticon = GALROREL.I.Games.PremiumPassGameInfo.Emoticon;
		}
	}

	override public void Start(bool restore) {
		if (score > 0) {
			// Without both a nickname and an emoticon, the player is asked for a name first;
			// sweepstakes games only check the score, and other games submit it.
			if (string.IsNullOrEmpty(nickname) || string.IsNullOrEmpty(emoticon)) {
				showScoreSubmitPopup();
			} else if (GALROREL.I.Games.IsSweepstakes) {
				checkScore();
			} else {
				submitScore(score, nickname, emoticon);
			}
		} else {
		    // A zero or negative score sends nothing to the server: sweepstakes fails, and other
		    // games resolve Success and show the leaderboard.
		    if (GALROREL.I.Games.IsSweepstakes) {
				resolve (Result.Fail);
			} else {
				showLeaderboard(false);
			}
		}
	}
		
	override public void Terminate() {
	}
		
	private void showScoreSubmitPopup() {
		GALROREL.I.Popups.ShowSpinnerPopup("Loading...");
		GALROREL.I.PremiumPass.CheckScore(score, response => {
			GALROREL.I.Popups.HideSpinnerPopup();

			if (response.IsSuccess) {
				// The leaderboard in submit mode returns the chosen nickname; Submit sends it with
				// a fixed emoticon key, Skip shows the plain leaderboard, and any other result
				// resolves Success.
				showLeaderboard(true, score, response.Entrances, (result, nickname) => {
					switch(result) {
					case LeaderboardFlow.Result.Submit: submitScore(score, nickname, "ScoreSubmitEmoticons_0"); break;
					case LeaderboardFlow.Result.Skip: showLeaderboard(false); break;
					default: resolve(Result.Success); break;
					}
				});
			} else {
				resolve(Result.Fail);
			}
		});
	}

	private void showLeaderboardInfoPopup(LeaderboardEntrance entrance) {
		GALROREL.I.Popups.ShowLeaderboardToasterPopup(entrance.Position, entrance.Type, () => {
			resolve(Result.Success);
		});
	}

	private void showLeaderboard(bool submit, int score = 0, List<LeaderboardEntrance> entrances = null, LeaderboardFlow.Handler handler = null) {
		// Resolves Success before opening a non-submit leaderboard; in submit mode, the
		// leaderboard handler decides the outcome instead.
		if (!submit) {
			resolve(Result.Success);
		}
		GALROREL.I.Screens.CurrentScreen.ShowLeaderboard(submit, score, entrances, handler);
	}

	private void submitScore(int score, string nickname, string emoticon) {
		GALROREL.I.PremiumPass.SubmitScore(nickname, emoticon, score, response => {
			checkLeaderboard(response);
		});
	}

	private void checkScore() {
		GALROREL.I.PremiumPass.CheckScore(score, response => {
			checkLeaderboard(response);
		});
	}

	private void checkLeaderboard(LeaderboardEntranceResponse response) {
		if (response.IsSuccess) {
			// Orders entrances by Type, ascending, so Entrances[0] has the lowest type.
			response.Entrances.Sort((x, y) => {
				return (int)x.Type - (int)y.Type;
			});
			List<LeaderboardEntrance> lastEntrances = GALROREL.I.PremiumPass.Entrances;

			GALROREL.I.PremiumPass.Entrances = response.Entrances;

            if (GALROREL.I.Games.IsSweepstakes) {
			    // For sweepstakes with no earlier entrances, the leaderboard is shown. Otherwise a
			    // score above the snapshot, such as 150 over 100, shows a toaster for the first
			    // entrance, and an equal or lower score just resolves.
			    if (lastEntrances == null || lastEntrances.Count == 0) {
					showLeaderboard(false);
				} else if (score > this.lastScore) {
				    showLeaderboardInfoPopup(response.Entrances[0]);
				} else {
				    resolve(Result.Success);
				}
			} else {
				showLeaderboard(false);
			}

			GALROREL.I.PremiumPass.Score = score;
		} else {
			resolve(Result.Fail);
		}
	}

	private void resolve(Result result) {
		if (handler != null) {
			handler(result);
		}
	}
}

}
