/*
 * Shows a video ad and, on request, a click-through web page inside a UniWebView, and reports ad
 * progress by sending HTTP requests to tracking URLs looked up in a VastEvents. Initialize must
 * run before any tracking, because trackEvent reads vastEvents and trackDurationEvents reads
 * duration. Awake creates the web view. showWebPage starts a load, and onLoadComplete ends it and
 * hides the loader that Update spins in the meantime. When the first video frame is ready,
 * impression, start and creativeView fire, and the quartile events follow on a timer based on
 * duration. Subclasses react through the virtual hooks for click, close and click-through
 * activation.
 */
using UnityEngine.UI;

namespace SyreRia {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class AbstractAdPopup : WebPopup {


		[SerializeField] protected GameObject videoContent;
		[SerializeField] protected GameObject webContainer;
		[SerializeField] protected GameObject clickTroughGameObject;

		[SerializeField] protected Button webCloseButton;

        [SerializeField] protected EarnView clickTroughEarnItem;

        [SerializeField] private Button videoButton;

		[SerializeField] private GameObject mediaPlayerObject;

		[SerializeField] private Image loaderImage;


		protected bool isFirstVideoClicked = false;
		private bool isLoading = false;


		protected UniWebView webView;
		protected string adUrl;
		protected string clickThroughUrl;
		protected VastEvents vastEvents;
		protected int duration;


		public virtual void Initialize(string adUrl, string clickThroughUrl, int duration, VastEvents vastEvents){
			this.adUrl = adUrl;
			this.clickThroughUrl = clickThroughUrl;
			this.vastEvents = vastEvents;
			this.duration = duration;
		}

		protected void ShowVideo(){

		}

		protected void HideVideo(){

		}


		protected void showWebPage(string url) {
			webContainer.SetActive (true);
			videoContent.SetActive (false);

			showSpinner ();
			isLoading = true;

			UriBuilder uriBuilder = new UriBuilder(url);

			webView.insets = new UniWebViewEdgeInsets (120, 0, 60, 0);
			webView.url = uriBuilder.ToString();
			webView.OnLoadComplete += onLoadComplete;

			webView.Load ();

		}

		/// <summary>
		/// Runs from Awake, so webView exists before any showWebPage call. The view is transparent,
		/// shows itself once a load completes, and passes page messages on to processMessage.
		/// </summary>
		protected virtual void initializePopup(){
			webView = webContainer.AddComponent<UniWebView> ();

			webView.SetBackgroundColor(new Color(1,1,1,0.0f));
			webView.autoShowWhenLoadComplete = true;
            webView.SetShowSpinnerWhenLoading (true);
			webView.SetSpinnerLabelText ("Loading...");
			webView.OnReceivedMessage += onAdPopupMessage;
		}

		/// <summary>
		/// A close message from the page becomes the onWebPageClosed hook for subclasses.
		/// </summary>
		protected override void processClose (UniWebViewMessage message){
			onWebPageClosed ();
		}

		private void showSpinner () {
			loaderImage.gameObject.SetActive (true);
		}

		private void hideSpinner () {
			loaderImage.gameObject.SetActive(false);
		}



#region Tracking Event Calls

		private void trackStartEvent(){
			trackEvent ("start");
		}

		private void trackFirstQuartileEvent(){
			trackEvent ("firstQuartile");
		}

		private void trackMiddleEvent(){
			trackEvent ("midpoint");
		}

		private void trackThirdQuartileEvent(){
			trackEvent ("thirdQuartile");
		}

		private void trackCompleteEvent(){
			trackEvent ("complete");
		}

		private void trackCreativeDisplayEvent () {
			trackEvent ("creativeView");
		}

		private void trackImpressionEvent () {
			trackEvent ("impression");
		}

		private void trackVideoClickEvent () {
			trackEvent ("clickTracking");
		}

		/// <summary>
		/// Looks up every URL registered for the event name, and a null or empty list fires
		/// nothing. Each URL gets its own coroutine, so the requests run side by side and one
		/// failure does not stop the rest.
		/// </summary>
		private void trackEvent(string eventName){
			string[] eventUrls = vastEvents.getEvent (eventName);

			if (eventUrls != null && eventUrls.Length > 0) {
				foreach (String url in eventUrls) {
					trackSingleEvent (eventName, url);
				}
			}
		}

		private void trackSingleEvent (string eventName, string url) {
			StartCoroutine (callForEvent (eventName, url));
		}

		/// <summary>
		/// Sends a request with no body to one tracking URL. It uses the configured ad User-Agent,
		/// or a built-in fallback when that setting is null or empty. The outcome is only logged,
		/// never retried, and the request is disposed afterwards.
		/// </summary>
		IEnumerator callForEvent (string eventName, string url) {
			Dictionary<string,string> headers = new Dictionary<string, string>();
			string userAgent = GALROREL.I.Settings.Settings.Ads.UserAgent;
			if (string.IsNullOrEmpty (userAgent)) {
				userAgent = "Mozilla/5.0 (iPad; CPU OS 9_3_5 like Mac OS X) AppleWebKit/601.1.46 (KHTML, like Gecko) FxiOS/5.3 Mobile/13G36 Safari/601.1.46";
			}

			headers.Add ("User-Agent", userAgent);

			WWW www = new WWW (url, null, headers);

			yield return www;

			if(string.IsNullOrEmpty (www.error)){
				Debug.LogFormat ("VAST: Event tracked - event: {0}, url: {1}", eventName, url);
			}else {
				Debug.LogFormat ("VAST: Event track failed - event: {0}, url: {1}", eventName, url);
			}
			www.Dispose ();
		}

		/// <summary>
		/// Fires start at once and then each later event one quarter of duration apart. With
		/// duration 20, firstQuartile fires at 5 s, midpoint at 10 s, thirdQuartile at 15 s and
		/// complete at 20 s. Dividing by 4.0f keeps fractions, so a duration of 10 gives 2.5 s
		/// rather than 2.
		/// </summary>
		IEnumerator trackDurationEvents () {
			float quartDuration = duration / 4.0f;

			trackStartEvent ();

			yield return new WaitForSeconds (quartDuration);

			trackFirstQuartileEvent();
			yield return new WaitForSeconds (quartDuration);

			trackMiddleEvent ();
			yield return new WaitForSeconds (quartDuration);

			trackThirdQuartileEvent ();
			yield return new WaitForSeconds (quartDuration);

			trackCompleteEvent ();
		}

		protected virtual void onVideoClicked(string url){

		}

		protected virtual void onWebPageClosed(){

		}
#endregion

#region SUBSCRIBER METHODS

		private void onAdPopupMessage(UniWebView webView, UniWebViewMessage message){
			processMessage (message);
		}

		/// <summary>
		/// With no click-through URL the tap is ignored and nothing is tracked.
		/// </summary>
		private void onVideoButtonClicked(){
			if (string.IsNullOrEmpty (clickThroughUrl)) {
				return;
			}
			trackVideoClickEvent ();
			onVideoClicked (clickThroughUrl);
		}

		private void onVideoEnd(){

		}

		/// <summary>
		/// StartCoroutine runs up to the first yield at once, so the tracking order here is
		/// impression, then start, then creativeView.
		/// </summary>
		private void onVideoFirstFrameReady(){
			checkTroughClickActivation ();
			trackImpressionEvent ();

			StartCoroutine (trackDurationEvents ());
			trackCreativeDisplayEvent ();
		}

		protected virtual void checkTroughClickActivation () {
			
		}

		#endregion

		/// <summary>
		/// Adapts the web view's load event to the overridable onLoadComplete(bool); the error text
		/// is dropped.
		/// </summary>
		private void onLoadComplete(UniWebView webView, bool success, string errorMessage){
			onLoadComplete (success);
		}

		protected virtual void onLoadComplete(bool success){
			hideSpinner ();
			isLoading = false;
		}

		/// <summary>
		/// Returns from the web page to the video. It hides the web view with no edge transition
		/// over 0.4 s and also hides the click-through object.
		/// </summary>
		private void onWebCloseButtonClicked () {
			webView.Hide (false, UniWebViewTransitionEdge.None, 0.4f, null);
			webContainer.SetActive (false);
			clickTroughGameObject.SetActive (false);
			videoContent.SetActive (true);
		}


		protected override void Awake () {
			base.Awake ();
			initializePopup ();
		}

		// Use this for initialization
		protected override void Start () {
			base.Start ();
			videoButton.onClick.AddListener (onVideoButtonClicked);
			webCloseButton.onClick.AddListener (onWebCloseButtonClicked);
		}

		/// <summary>
		/// While a load is running, spins the loader around its z axis at 400 degrees per second of
		/// game time.
		/// </summary>
		void Update ()
		{
			if (loaderImage.IsActive () && isLoading) {
				loaderImage.transform.eulerAngles = (Vector3.forward * Time.time * 400);
			}
		}
	}
}
