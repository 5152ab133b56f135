/*
 * Shows the terms-and-conditions popup and calls an optional handler once it closes. A browser
 * variant builds an official-rules URL with the session access token when one exists, a target
 * marker and extra info from UrlUtil, then opens it and resolves at once.
 */
using System;
using System.Collections.Generic;

namespace SyreRia {

public class TermsAndConditionsFlow : AbstractFlow  {

	public delegate void Handler();

	private TermsAndConditionsFlow.Handler handler;

	public TermsAndConditionsFlow(Handler handler = null) {
		this.handler = handler;
	}

	public override void Start(bool restore) {	
		openTermsAndConditionsPopup();
	}

	public override void Terminate() {}

	private void openTermsAndConditionsPopup() {	
		GALROREL.I.Popups.ShowTermsAndConditionsPopup(() => {
			resolve();
		});
	}

	private void openTermsAndConditionsBrowserPage() {	
		UriBuilder uriBuilder = new UriBuilder(getRulesUrl());
		Dictionary<string, object> query = new Dictionary<string, object>();
		if (GALROREL.I.Session.HasSession) {
			query["accessToken"] = GALROREL.I.Session.AccessToken;
		}
		query["target"] = "BROWSER";
		UrlUtil.ApplyFloInfo(query);
		uriBuilder.Query = UrlUtil.GetQueryString(query);
		UnityEngine.Application.OpenURL(uriBuilder.ToString());
		resolve();
	}

	private string getRulesUrl() {
		string rulesUrl = GALROREL.I.Games.CurrentGame.OfficialRulesUrl;

		// A rules URL without a scheme separator is treated as a server path; for example,
		// "/rules" becomes Config.ServerUrl + "/rules".
		if (!rulesUrl.Contains("://")) {
			return Config.ServerUrl + rulesUrl;
		} else {
			return rulesUrl;
		}
	}

	private void resolve() {
		if (handler != null) {
			handler.Invoke();
		}
	}
}

}
