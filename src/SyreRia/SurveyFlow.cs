/*
 * Runs one survey from a chosen provider and reports Success, Fail or Skip to an optional handler.
 * Start turns idle handling off and hides open popups; resolve and Terminate turn it back on.
 * Survata needs a postal code, taken from the shared survey store or asked for once, while
 * TypeForm and TapResearch go straight to their popup or provider. A completed survey is confirmed
 * with the server, then a reward or failure popup is shown, and the result is resolved when the
 * player dismisses it.
 */
using UnityEngine;

namespace SyreRia {
public class SurveyFlow : AbstractFlow  {

	public enum Result {
		Success,
		Fail,
		Skip
	}

	public enum SurveyType {
		Survata,
		TypeForm,
		TapResearch
	}

	public delegate void Handler(Result result);

	private string postalCode;

	private SurveyFlow.SurveyType surveyType;

	private TypeFormSurvey survey;

	private Handler handler;

	/// <summary>
	/// The postal code is read once here; a code entered later is saved to the shared store and
	/// passed on directly rather than through this field.
	/// </summary>
	public SurveyFlow(SurveyType type, TypeFormSurvey survey, Handler handler = null) {
		surveyType = type;
		this.survey = survey;

		postalCode = GALROREL.I.Surveys.PostalCode;

		this.handler = handler;
	}

	override public void Start(bool restore) {
		GALROREL.I.Session.SetIdleEnabled(false);
		GALROREL.I.Popups.Hide();
		showSurvey();
	}
	
	override public void Terminate() {
		GALROREL.I.Session.SetIdleEnabled(true);
	}

	private void showSurvey() {
		switch (surveyType) {
		case SurveyType.Survata: if (string.IsNullOrEmpty(postalCode)) showZipCodeInputPopup(); else showSurvataSurveyPopup(postalCode); break;
		case SurveyType.TypeForm: showTypeFormSurvey(survey); break;
		case SurveyType.TapResearch: showTapResearchSurvey(); break;
		}
	}

	public void showZipCodeInputPopup() {
		// Okay stores the code for later surveys and opens the Survata survey; Close ends the flow
		// with Fail.
		GALROREL.I.Popups.ShowPostalCodeInputPopup((result, postalCode) => {
			switch (result) {
			case PostalCodeInputPopup.Result.Okay: {
				GALROREL.I.Surveys.PostalCode = postalCode;
				showSurvataSurveyPopup(postalCode);
				break;
			}

			case PostalCodeInputPopup.Result.Close: {
				resolve(Result.Fail);
				break;
			}
			}
		});
	}

	private void showSurvataSurveyPopup(string postalCode = null) {
		if (GALROREL.I.IsAirport) {
			showUnitySurvataSurveyPopup(postalCode);
		} else {
			showUnitySurvataSurveyPopup(postalCode);
		}
	}

	private void showNativeSurvataSurveyPopup(string postalCode = null) {
		GALROREL.I.Popups.ShowNativeSurvataSurveyPopup(postalCode, (result) => {
			switch (result) {
			case NativeSurvataSurveyPopup.Result.Success: 
				GALROREL.I.Surveys.ProcessSurvataSurveyComplete(response => {
					if (response.IsSuccess) {
						showSurveySuccessPopup(response.AwardedTokens, response.AwardedRewardPoints);
					} else {
						showSurveyFailPopup();
					}
				});
				break;
			case NativeSurvataSurveyPopup.Result.Fail: showSurveyFailPopup(); break;
			case NativeSurvataSurveyPopup.Result.Disqualification: showSurveyDisqualificationPopup(); break;
			case NativeSurvataSurveyPopup.Result.Skip: resolve(Result.Skip); break;
			}
		});
	}

	private void showUnitySurvataSurveyPopup(string postalCode = null) {
		GALROREL.I.Popups.ShowSurvataSurveyPopup(postalCode, (result) => {
			switch (result) {
			case SurvataSurveyPopup.Result.Success: 
				// Survata awards shown come from the server response, such as its AwardedTokens.
				// Fail and Disqualification show alerts that resolve Fail, and Skip resolves at
				// once.
				GALROREL.I.Surveys.ProcessSurvataSurveyComplete(response => {
					if (response.IsSuccess) {
						showSurveySuccessPopup(response.AwardedTokens, response.AwardedRewardPoints);
					} else {
						showSurveyFailPopup();
					}
				});
				break;
			case SurvataSurveyPopup.Result.Fail: showSurveyFailPopup(); break;
			case SurvataSurveyPopup.Result.Disqualification: showSurveyDisqualificationPopup(); break;
			case SurvataSurveyPopup.Result.Skip: resolve(Result.Skip); break;
			}
		});
	}

	private void showTypeFormSurvey(TypeFormSurvey survey) {
		GALROREL.I.Popups.ShowTypeFormSurveyPopup(survey, (result) => {
			switch (result) {
			case TypeFormSurveyPopup.Result.Success:
				// The TypeForm rewards shown come from the survey's own Complete values, not from
				// the response; the server call only decides between success and the failure
				// alert.
				GALROREL.I.Surveys.ProcessTypeFormSurveyComplete(survey, response => {
					if (response.IsSuccess) {
						showSurveySuccessPopup(survey.CompleteTokens, survey.CompleteRewardPoints);
					} else {
						showSurveyFailPopup();
					}
				});
				break;
			case TypeFormSurveyPopup.Result.Skip: resolve(Result.Skip); break;
			}
		});
	}

	private void showTapResearchSurvey() {
		GALROREL.I.Popups.ShowSpinnerPopup("Loading...");
		// The provider callback gives success and the amounts earned; those amounts are sent to
		// the server and shown if it accepts them, while an unsuccessful survey resolves Skip
		// rather than Fail.
		GALROREL.I.Surveys.ShowTapResearchSurvey((success, tokens, rewardPoints) => {
			if (success) {
				GALROREL.I.Surveys.ProcessTapResearchSurveyComplete(tokens, rewardPoints, response => {
					if (response.IsSuccess) {
						showSurveySuccessPopup(tokens, rewardPoints);
					} else {
						showSurveyFailPopup();
					}
				});
			} else {
				resolve(Result.Skip);
			}
		});
	}

	private void showSurveyFailPopup() {
		GALROREL.I.Popups.ShowAlertPopup("We're sorry, but there are no surveys avaialble right now.", () => {
			resolve(Result.Fail);
		}, "OK");
	}

	private void showSurveyDisqualificationPopup() {
		GALROREL.I.Popups.ShowAlertPopup("We are sorry but you did not qualify for this survey, please try again.", () => {
			resolve(Result.Fail);
		}, "OK");
	}

	private void showSurveySuccessPopup(int tokensEarned, int rewardPointEarned) {
		GALROREL.I.Popups.ShowSurveyCompletePopup(tokensEarned, rewardPointEarned, () => {
			resolve(Result.Success);
		});
	}

	private void resolve(Result result) {
		// Idle handling is turned back on for every outcome, before the handler runs.
		GALROREL.I.Session.SetIdleEnabled(true);

		if (handler != null) {
			handler(result);
		}
	}
}

}
