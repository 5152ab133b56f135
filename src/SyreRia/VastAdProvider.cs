/*
 * Requests, parses and plays VAST video ads. VastAdProvider fills the settings' VAST tag template
 * with game, player, venue and device values, then hands the URL to VastLoader, showing a spinner
 * while it loads. VastLoader fetches the tag and, while a response is a Wrapper, fetches its
 * VASTAdTagURI, linking each new document into the previous wrapper's Vast property. VastParser
 * turns each XML response into the Vast object model through an XML-to-JSON step, accepting
 * elements that occur once as objects and repeated ones as arrays. The ad counts as ready only
 * when the innermost document yields a media URL. ShowAd must follow a successful RequestAd; it
 * passes that URL, the click-through, the duration and the tracking URLs (collected by VastEvents
 * across the whole chain) to the ad flow, and maps the flow's result into AdViewInfo for
 * listeners.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine.Advertisements;
using Newtonsoft.Json;
using Random = UnityEngine.Random;
using BestHTTP;
using UnityEngine.UI;

namespace SyreRia {
	public class VastAdProvider : MonoBehaviour {
		public delegate void AdCompleteDelegate(AdViewInfo adViewInfo);
		public delegate void AdRequestCompleteDelegate(bool ready, AdType adType);

		private AdType adType;
		/// <summary>
		/// Root of the last accepted wrapper chain; it is cleared at the start of every RequestAd,
		/// so IsAdReady reports false until a new load succeeds.
		/// </summary>
		private Vast vast;

		public virtual event AdRequestCompleteDelegate adRequestCompleteEvent;
		public virtual event AdCompleteDelegate adCompleteEvent;
	
		/// <summary>
		/// A load is accepted only if the chain ends in a linear creative with a non-empty media
		/// file URL. Otherwise the tag URL is sent to analytics and listeners receive false. The
		/// spinner is shown after Load is called and is hidden in the load callback.
		/// </summary>
		public virtual void RequestAd (AdType adType)
		{
			this.adType = adType;
			this.vast = null;

			string vastUrl = createVastTag (adType);

			// A new loader is created for each request, so wrapper chains from earlier requests
			// are never reused.
			VastLoader loader = new VastLoader (vastUrl);
			loader.Load(delegate(bool success, Vast vast){
				GALROREL.I.Popups.HideSpinnerPopup();

				if(success && !string.IsNullOrEmpty(getAdUrl(vast))){
					this.vast = vast;
					invokeAdRequestCompleteEvent(true, adType);
				}
				else{
					GALROREL.I.Analytics.TrackEvent("Failed VAST Tag", "url", vastUrl);
					invokeAdRequestCompleteEvent(false, adType);
				}
			});

			GALROREL.I.Popups.ShowSpinnerPopup ("Requesting an Ad");
		}

		/// <summary>
		/// The adType argument is ignored. Any stored vast has already passed the media URL check
		/// in RequestAd.
		/// </summary>
		public virtual bool IsAdReady (AdType adType)
		{
			return (this.vast != null && this.vast.Ad != null);
		}

		/// <summary>
		/// WATCH_EARN, INTERSTITIAL, PRE_GAME and IN_GAME start the VAST flow; IDLE and any other
		/// type report Fail right away. If no ad was loaded, vast is null, so the helpers pass null
		/// URLs, a duration of 0 and null tracking events.
		/// </summary>
		public virtual void ShowAd (AdType adType)
		{
			switch (adType) {
			case AdType.WATCH_EARN:
			case AdType.INTERSTITIAL:
			case AdType.PRE_GAME:
			case AdType.IN_GAME:
				GALROREL.I.Flow.StartVastAdFlow(adType, getAdUrl(vast), getClickThroughUrl(vast), getAdDuration(vast), getTrackingEvents(vast), 
				delegate(VastAdFlow.Result result){
					AdViewInfo adViewInfo = new AdViewInfo();
					adViewInfo.AdType = adType;
					
					switch(result){
					case VastAdFlow.Result.Success:
						adViewInfo.Result = AdViewInfo.ResultType.Success;
						break;
					case VastAdFlow.Result.Cancel:
						adViewInfo.Result = AdViewInfo.ResultType.Cancel;
						break;
					case VastAdFlow.Result.Fail:
						adViewInfo.Result = AdViewInfo.ResultType.Fail;
						break;
					}
					
					invokeAdCompleteEvent(adViewInfo);
				});

				break;
			default:
				invokeAdCompleteEvent(new AdViewInfo(AdViewInfo.ResultType.Fail, adType));
				break;
			}
		}

		/// <summary>
		/// These strings fill the [GALROREL_Placement] placeholder in the tag. For example,
		/// PRE_GAME becomes "Pregame".
		/// </summary>
		protected string GetAdTypeString (AdType type)
		{
			switch (type) {
			case AdType.IDLE:
				return "Idle";
			case AdType.INTERSTITIAL:
				return "Interstitial";
			case AdType.WATCH_EARN:
				return "WatchAndEarn";
			case AdType.PRE_GAME:
				return "Pregame";
			case AdType.IN_GAME:
				return "Ingame";
			default:
				return "Unknown";
			}
		}

		/// <summary>
		/// Each bracketed placeholder is swapped for the current value. Placeholders that the
		/// settings template does not contain leave it unchanged, and any text the template adds
		/// around them is kept as is.
		/// </summary>
		protected string createVastTag (AdType type)
		{
			AdSettings adSettings = GALROREL.I.Settings.Settings.Ads;
			string placement = GetAdTypeString (type);

			return adSettings.VastTag
				.Replace ("[GALROREL_Game_Name]", GALROREL.I.Games.CurrentGame.Name)
				.Replace ("[GALROREL_Player_ID]", GALROREL.I.Session.ConnectedAccount.Id.ToString())
				.Replace ("[GALROREL_Terminal_Name]", GALROREL.I.Flo.Info.TerminalName)
				.Replace ("[GALROREL_Venue_Name]", GALROREL.I.Flo.Info.VenueName)
				.Replace ("[GALROREL_Venue_ID]", GALROREL.I.Flo.Info.VenueId)
				.Replace ("[GALROREL_Table_Number]", GALROREL.I.Flo.Info.TableNumber)
				.Replace ("[GALROREL_Placement]", placement)
				.Replace("[Device_ID]", SystemInfo.deviceUniqueIdentifier)
				.Replace("[Device_Model]", SystemInfo.deviceModel)
				.Replace("[Device_Name]", SystemInfo.deviceName)
				.Replace("[Device_OS_Version]", SystemInfo.operatingSystem)
			;
		}

		/// <summary>
		/// VastEvents walks the whole wrapper chain, so tracking URLs from every wrapper and the
		/// inline document are included.
		/// </summary>
		private VastEvents getTrackingEvents(Vast vast){
			if(vast == null){
				return null;
			}

			return new VastEvents(vast);
		}

		/// <summary>
		/// Uses the first media file of the first creative in the innermost document.
		/// Regex.Unescape removes backslash escapes left from the response, so a\/b becomes a/b.
		/// </summary>
		private string getAdUrl (Vast vast)
		{
			if (vast == null) {
				return null;
			}

			VastLinearAd linearAd = vast.getLinearAd ();

			if (linearAd != null && linearAd.getMediaFile () != null) {
				return Regex.Unescape (linearAd.getMediaFile ().Url);
			}

			return null;
		}

		/// <summary>
		/// Reads the first creative's ClickThrough in the innermost document, unescaped the same
		/// way as the media URL.
		/// </summary>
		public string getClickThroughUrl (Vast vast)
		{
			if (vast == null) {
				return null;
			}

			VastLinearAd linearAd = vast.getLinearAd ();

			if (linearAd != null && linearAd.VideoClicks != null && linearAd.VideoClicks.ClickThrough != null) {
				return Regex.Unescape(linearAd.VideoClicks.ClickThrough);
			}

			return null;
		}

		/// <summary>
		/// Returns 0 when there is no document or no linear creative. Otherwise it returns the
		/// parsed Duration in whole seconds; for example, 00:01:30 gives 90.
		/// </summary>
		public int getAdDuration (Vast vast)
		{
			if (vast == null) {
				return 0;
			}

			VastLinearAd linearAd = vast.getLinearAd ();

			if (linearAd != null) {
				return linearAd.Duration.TotalSeconds;
			}

			return 0;
		}

		/// <summary>
		/// Raising the event only when it has subscribers avoids calling a null delegate.
		/// </summary>
		private void invokeAdRequestCompleteEvent (bool success, AdType adType)
		{
			if (adRequestCompleteEvent != null) {
				this.adRequestCompleteEvent (success, adType);
			}
		}
		
		private void invokeAdCompleteEvent (AdViewInfo adViewInfo)
		{
			if (adCompleteEvent != null) {
				this.adCompleteEvent (adViewInfo);
			}
		}
	}

	/// <summary>
	/// One parsed VAST response. When its Ad is a Wrapper, VastLoader stores the next fetched
	/// response in Ad.Wrapper.Vast, which forms a linked chain.
	/// </summary>
	public class Vast
	{
		public string Version { get; set; }
		public VastAd Ad { get; set; }

		/// <summary>
		/// Follows Wrapper.Vast links recursively until it reaches a document with no Wrapper. It
		/// returns null when the chain ends at a wrapper whose linked Vast was never loaded.
		/// </summary>
		private Vast getMediaVast (Vast vast)
		{
			if (vast != null && vast.Ad != null && vast.Ad.Wrapper != null) {
				return getMediaVast (vast.Ad.Wrapper.Vast);
			}

			return vast;
		}

		/// <summary>
		/// Reads the linear creative from the innermost document's InLine and returns null if there
		/// is no InLine or no Creatives. The index must lie within the Creatives array.
		/// </summary>
		public VastLinearAd getLinearAd(int index = 0){
			Vast mediaVast = getMediaVast (this);

			if (mediaVast == null) {
				return null;
			}

			VastLinearAd linearAd = null;

			if (mediaVast.Ad != null && mediaVast.Ad.InLine != null && mediaVast.Ad.InLine.Creatives != null && mediaVast.Ad.InLine.Creatives [index].Linear != null) {
				linearAd = mediaVast.Ad.InLine.Creatives [index].Linear;
			}

			return linearAd;
		}
	}

	/// <summary>
	/// The parser fills InLine and Wrapper from whichever elements are present; the loader follows
	/// Wrapper and the provider plays from InLine.
	/// </summary>
	public class VastAd
	{
		public string Id { get; set; }
		public VastInLine InLine { get; set; }
		public VastWrapper Wrapper { get; set; }
	}

	/// <summary>
	/// VastAdTagUri is the next tag to fetch. Vast is never set by the parser; only VastLoader
	/// fills it after fetching that tag.
	/// </summary>
	public class VastWrapper
	{
		public string[] Impressions { get; set; }
		public string VastAdTagUri { get; set; }
		public VastCreative[] Creatives { get; set; }
		public Vast Vast { get; set; }
	}

	public class VastInLine
	{
		public string[] Impressions { get; set; }
		public VastCreative[] Creatives { get; set; }
	}

	public class VastCreative
	{
		public string Id { get; set; }
		public VastLinearAd Linear { get; set; }
		public VastNonLinearAds NonLinearAds { get; set; }
		public VastCompanionAd[] CompanionAds { get; set; }
	}

	public class VastLinearAd
	{
		public VastDuration Duration { get; set; }
		public VastMediaFile[] MediaFiles { get; set; }
		public VastTrackingEvent[] TrackingEvents { get; set; }
		public VastVideoClicks VideoClicks { get; set; }

		/// <summary>
		/// Out-of-range indexes and a missing MediaFiles array both return null rather than throw.
		/// </summary>
		public VastMediaFile getMediaFile (int index = 0)
		{
			if (MediaFiles != null && index >= 0 && index < MediaFiles.Length) {
				return MediaFiles [index];
			}

			return null;
		}
	}

	public class VastDuration
	{
		public int Seconds { get; set; }
		public int Minutes { get; set; }
		public int Hours { get; set; }

		/// <summary>
		/// Example: 1 hour, 2 minutes and 3 seconds give 3 + 120 + 3600 = 3723.
		/// </summary>
		public int TotalSeconds {
			get{
				return Seconds + (Minutes * 60) + (Hours * 60 * 60);
			}
		}
	}

	public class VastMediaFile
	{
		/// <summary>
		/// The JSON keys follow the converted XML, where attributes carry an @ prefix and CDATA
		/// text sits under #cdata-section.
		/// </summary>
		[JsonProperty ("#cdata-section")]
		public string Url { get; set; }
		[JsonProperty ("@bitrate")]
		public string BitRate { get; set; }
		[JsonProperty ("@delivery")]
		public string Delivery { get; set; }
		[JsonProperty ("@height")]
		public string Height { get; set; }
		[JsonProperty ("@maintainAspectRatio")]
		public string MaintainAspectRatio { get; set; }
		[JsonProperty ("@scalable")]
		public string Scalable { get; set; }
		[JsonProperty ("@type")]
		public string Type { get; set; }
		[JsonProperty ("@width")]
		public string Width { get; set; }
	}

	public class VastTrackingEvent
	{
		[JsonProperty ("#cdata-section")]
		public string Url { get; set; }
		[JsonProperty ("@event")]
		public string EventName { get; set; }
	}

	public class VastVideoClicks
	{
		public string ClickThrough { get; set; }
		public string[] ClickTracking { get; set; }
	}

	public class VastNonLinearAds
	{
		public VastTrackingEvent[] TrackingEvents { get; set; }
		public VastNonLinearAd[] Ads { get; set; }
	}

	public class VastNonLinearAd
	{
		public string Height { get; set; }
		public string Width { get; set; }
		public string ClickThrough { get; set; }
		public VastStaticResource StaticResource { get; set; }
		public VastTrackingEvent[] TrackingEvents { get; set; }
	}

	public class VastCompanionAd
	{
		public string Height { get; set; }
		public string Width { get; set; }
		public string ClickThrough { get; set; }
		public VastStaticResource StaticResource { get; set; }
		public VastTrackingEvent[] TrackingEvents { get; set; }
	}

	public class VastStaticResource
	{
		[JsonProperty ("#cdata-section")]
		public string Url { get; set; }
		[JsonProperty ("@creativeType")]
		public string CreativeType { get; set; }
	}

	/// <summary>
	/// Collects tracking URLs from every document in a wrapper chain, grouped by event name, once
	/// at construction.
	/// </summary>
	public class VastEvents{
		private Vast vast;

		private Dictionary<string, List<string>> events;

		public VastEvents(Vast vast){
			this.vast = vast;

			parseEvents();
		}

		/// <summary>
		/// Returns a new array on each call, or null for a name that was never seen.
		/// </summary>
		public string[] getEvent(string eventName){
			if(events.ContainsKey (eventName)){
				return events [eventName].ToArray ();
			}

			return null;
		}

		private void parseEvents(){
			events = new Dictionary<string, List<string>> ();

			parseVastEvents (vast);
		}

		/// <summary>
		/// Per document, takes the impressions and the first creative's linear ad, taken from the
		/// Wrapper when present and otherwise from InLine. It then recurses into the linked Vast,
		/// so outer wrapper URLs come before inner ones under each name. It relies on every
		/// document having an Ad and every wrapper having a linked Vast, which holds for a chain
		/// the provider accepted.
		/// </summary>
		private void parseVastEvents(Vast vast){
			VastLinearAd linearAd = null;
			string[] impressions = null;

			if (vast.Ad.Wrapper != null) {
				impressions = vast.Ad.Wrapper.Impressions;
				if (vast.Ad.Wrapper.Creatives != null) {
					linearAd = vast.Ad.Wrapper.Creatives [0].Linear;
				}
			} else {
				impressions = vast.Ad.InLine.Impressions;
				linearAd = vast.Ad.InLine.Creatives [0].Linear;
			}

			if (impressions != null) {
				
				foreach (string url in impressions) {
					addEvent ("impression", url);
				}
			}

			if (linearAd != null && linearAd.VideoClicks != null && linearAd.VideoClicks.ClickTracking != null) {
				foreach (string url in linearAd.VideoClicks.ClickTracking) {
					addEvent ("clickTracking", url);
				}
			}

			if (linearAd != null && linearAd.TrackingEvents != null) {
				foreach (VastTrackingEvent trackingEvent in linearAd.TrackingEvents) {
					// Tracking events use their @event attribute as the key. Repeated names,
					// including the same name from different wrappers, are appended to the same
					// list.
					addEvent (trackingEvent.EventName, trackingEvent.Url);
				}
			}

			if (vast.Ad.Wrapper != null){
				parseVastEvents (vast.Ad.Wrapper.Vast);
			}
		}

		/// <summary>
		/// Creates the list the first time a name is seen and appends to it afterwards, so
		/// duplicate URLs are kept.
		/// </summary>
		private void addEvent (string name, string url)
		{
			if (events.ContainsKey (name)) {
				events [name].Add (url);
			} else {
				List<string> urls = new List<string> ();
				urls.Add (url);

				events.Add (name, urls);
			}
		}
	}

	/// <summary>
	/// Fetches a VAST tag and then each wrapper's VASTAdTagURI, one request at a time. It reports
	/// the root of the linked chain through the handler once, either when a non-wrapper document
	/// arrives or on the first failure.
	/// </summary>
	public class VastLoader {
		public delegate void Handler(bool success, Vast vast);

		private String url = null;
		private Handler handler = null;

		private HTTPRequest httpRequest;
		/// <summary>
		/// Root of the chain built so far; later responses hang below it through Wrapper.Vast.
		/// </summary>
		private Vast vast;
		private bool isLoading;

		public VastLoader(string url){
			this.url = url;
		}

		/// <summary>
		/// An in-flight request is aborted before a new one starts from the original URL, and the
		/// new handler replaces any earlier one.
		/// </summary>
		public void Load(Handler handler){
			this.handler = handler;

			if (isLoading) {
				abortConnection();
			}

			startRequest ();
		}

		private void startRequest(){
			request (url);
		}

		private void abortConnection ()
		{
			if (httpRequest != null) {
				httpRequest.Abort ();
				httpRequest = null;
			}

			isLoading = false;
		}

		/// <summary>
		/// The URL must be absolute, since the Uri constructor rejects relative or malformed
		/// strings. The User-Agent comes from the ad settings and falls back to a fixed browser
		/// string when that is empty.
		/// </summary>
		private void request (string url)
		{
			isLoading = true;
			httpRequest = new HTTPRequest (new Uri (url));

			string userAgent = GALROREL.I.Settings.Settings.Ads.UserAgent;
			if(string.IsNullOrEmpty(userAgent)) {
				userAgent = "Mozilla/5.0 (iPad; CPU OS 9_3_5 like Mac OS X) AppleWebKit/601.1.46 (KHTML, like Gecko) FxiOS/5.3 Mobile/13G36 Safari/601.1.46";
			}

			httpRequest.AddHeader ("User-Agent", userAgent);
			httpRequest.Callback = onRequestCompleted;
			httpRequest.Send ();
		}

		/// <summary>
		/// isLoading is cleared before processing, because processing may immediately start the
		/// next wrapper request.
		/// </summary>
		private void onRequestCompleted(HTTPRequest request, HTTPResponse response){
			isLoading = false;

			processResponse (response);
		}

		/// <summary>
		/// Example: tag A wraps B, and B wraps inline C. There are three requests: A becomes the
		/// root, B is stored in A.Wrapper.Vast, C in B.Wrapper.Vast, and then the handler gets
		/// (true, A). Success here only means every response parsed, even with no Ad; the provider
		/// checks for a playable URL. A failed request, an empty body or a parse exception reports
		/// false together with the partial chain.
		/// </summary>
		private void processResponse (HTTPResponse response)
		{
			if (response != null && response.IsSuccess) {
				string data = response.DataAsText;

				if (!string.IsNullOrEmpty (data)) {
					Vast response_vast = null;
					try {
						response_vast = VastParser.Parse(data);
					} catch (Exception) {
					}
					
					if(response_vast == null){
						setResult (false, vast);
					}
					else if(vast == null){
						vast = response_vast;

						if(vast.Ad != null && vast.Ad.Wrapper != null){
							request(vast.Ad.Wrapper.VastAdTagUri);
						}
						else{
							setResult (response_vast != null, vast);
						}
					}
					else{
						// The deepest linked document is the wrapper whose VASTAdTagURI was just
						// fetched, so this response becomes the next link.
						getLastVast(vast).Ad.Wrapper.Vast = response_vast;
						
						if(response_vast.Ad != null && response_vast.Ad.Wrapper != null){
							request(response_vast.Ad.Wrapper.VastAdTagUri);
						}
						else{
							setResult (response_vast != null, vast);
						}
					}
				} else {
					setResult (false, vast);
				}
			} else {
				setResult (false, vast);
			}
		}

		/// <summary>
		/// Descends while the current document is a wrapper that already has a linked Vast, and
		/// returns the deepest one.
		/// </summary>
		private Vast getLastVast(Vast vast){
			if (vast.Ad != null && vast.Ad.Wrapper != null && vast.Ad.Wrapper.Vast != null) {
				return getLastVast (vast.Ad.Wrapper.Vast);
			}

			return vast;
		}

		private void setResult (bool success, Vast vast)
		{
			if (handler != null) {
				handler (success, vast);
			}
		}
	}

	public static class VastParser{
		/// <summary>
		/// LoadXml throws on malformed XML, and the exception propagates to VastLoader, which
		/// treats it as a failed load. The JSON text is logged before it is parsed.
		/// </summary>
		public static Vast Parse(string xml){
			XmlDocument xmlDocument = new XmlDocument ();
			xmlDocument.LoadXml (xml);

			string json = Json.XmlToJSON(xmlDocument.ToXmlString());
			
			Debug.Log ("Vast Json: " + json);

			return ParseVast (json);
		}

		/// <summary>
		/// A document without a top-level VAST object throws here, which VastLoader also treats as
		/// a failure. A missing Ad leaves Ad null.
		/// </summary>
		private static Vast ParseVast(string json){
			Vast vast = new Vast ();

			JObject jsonObject = JObject.Parse (json);
			JObject jObjVast = jsonObject.Value<JObject> ("VAST");

			string version = jObjVast.Value<string> ("@version");

			VastAd ad = null;
			JObject jObjAd = jObjVast.Value<JObject> ("Ad");

			if (jObjAd != null) {
				ad = ParseVastAd (jObjAd);
			}

			vast.Version = version;
			vast.Ad = ad;

			return vast;
		}

		private static VastAd ParseVastAd(JObject json){
			VastAd ad = new VastAd ();

			string id = json.Value<string> ("@id");

			VastInLine vastInline = null;
			JObject jObjInline = json.Value<JObject> ("InLine");

			if (jObjInline != null) {
				vastInline = ParseInLine (jObjInline);
			}

			VastWrapper vastWrapper = null;
			JObject jObjWrapper = json.Value<JObject> ("Wrapper");

			if (jObjWrapper != null) {
				vastWrapper = ParseWrapper (jObjWrapper);
			}

			ad.Id = id;
			ad.InLine = vastInline;
			ad.Wrapper = vastWrapper;

			return ad;
		}

		private static VastInLine ParseInLine(JObject json){
			VastInLine vastInline = new VastInLine ();

			string[] impressions = ParseImpressions (json);

			VastCreative[] creatives = ParseCreatives (json ["Creatives"] as JObject);

			vastInline.Impressions = impressions;
			vastInline.Creatives = creatives;

			return vastInline;
		}

		/// <summary>
		/// VASTAdTagURI arrives either as an object holding CDATA text or as a plain value.
		/// Creatives are optional in a wrapper.
		/// </summary>
		private static VastWrapper ParseWrapper(JObject json){
			VastWrapper vastWrapper = new VastWrapper ();

			string[] impressions = ParseImpressions (json);

			string vastAdTagUri = null;

			if(json["VASTAdTagURI"] is JObject){
				vastAdTagUri = (string)json ["VASTAdTagURI"] ["#cdata-section"];
			}
			else {
				vastAdTagUri = (string)json ["VASTAdTagURI"];
			}

			VastCreative[] creatives = null;

			JObject jObjCreatives = json.Value<JObject> ("Creatives");

			if (jObjCreatives != null) {
				creatives = ParseCreatives (jObjCreatives);
			} 

			vastWrapper.Impressions = impressions;
			vastWrapper.VastAdTagUri = vastAdTagUri;
			vastWrapper.Creatives = creatives;

			return vastWrapper;
		}

		/// <summary>
		/// Handles three shapes: repeated Impression elements become an array of CDATA texts, a
		/// single CDATA element becomes an object, and plain text becomes a value. For example, two
		/// Impression elements give a two-item array, and a missing element gives null.
		/// </summary>
		private static string[] ParseImpressions(JObject json){
			string[] impressions = null;

			JToken jTokenImpression = json ["Impression"];

			if (jTokenImpression != null) {
				if(jTokenImpression is JArray){
					JArray imJArray = (JArray)json ["Impression"];
					impressions = new string[imJArray.Count];

					for (int i = 0; i < impressions.Length; i++) {
						impressions [i] = (string)imJArray [i] ["#cdata-section"];
					}
				}
				else if(jTokenImpression is JObject){
					impressions = new string[1];
					impressions[0] = (string)jTokenImpression["#cdata-section"];
				}
				else {
					impressions = new string[1];
					impressions[0] = (string)jTokenImpression;
				}
			}

			return impressions;
		}

		/// <summary>
		/// A single Creative arrives as an object and repeated ones as an array; any other shape,
		/// or a missing element, yields null.
		/// </summary>
		private static VastCreative[] ParseCreatives(JObject json){
			VastCreative[] creatives = null;

			if (json ["Creative"] is JObject) {
				creatives = new VastCreative[1];
				creatives[0] = ParseCreative (json ["Creative"] as JObject);
			} else if(json ["Creative"] is JArray) {
				JArray creaJArray = (JArray)json ["Creative"];
				creatives = new VastCreative[creaJArray.Count];

				for (int i = 0; i < creatives.Length; i++) {
					creatives[i] = ParseCreative (creaJArray [i] as JObject);
				}
			}
			
			return creatives;
		}

		private static VastCreative ParseCreative(JObject json){
			VastCreative creative = new VastCreative ();

			string id = null;

			if (json ["@id"] != null) {
				id = (string)json ["@id"];
			} else if(json ["@AdID"] != null) {
				id = (string)json ["@AdID"];
			}

			VastLinearAd linearAd = null;
			JObject jObjLinearAd = json.Value<JObject> ("Linear");
			
			if (jObjLinearAd != null) {
				linearAd = ParseLinearAd(jObjLinearAd);
			}

			VastNonLinearAds nonLinearAds = null;
			JObject jObjNonLinearAds = json.Value<JObject> ("NonLinearAds");
			
			if (jObjNonLinearAds != null) {
				nonLinearAds = ParseNonLinearAds(jObjNonLinearAds);
			}

			VastCompanionAd[] companionAds = null;
			JObject jObjCompanionAds = json.Value<JObject> ("CompanionAds");
			
			if (jObjCompanionAds != null) {
				companionAds = ParseCompanionAds(jObjCompanionAds);
			}

			creative.Id = id;
			creative.Linear = linearAd;
			creative.NonLinearAds = nonLinearAds;
			creative.CompanionAds = companionAds;

			return creative;
		}

		private static VastLinearAd ParseLinearAd(JObject json){
			VastLinearAd linearAd = new VastLinearAd ();
			
			VastDuration duration = null;
			if (json["Duration"] != null) {
				duration = ParseDuration((string)json ["Duration"]);
			}
			
			VastMediaFile[] vastMediaFiles = null;
			JObject jObjMediaFiles = json.Value<JObject> ("MediaFiles");
			
			if (jObjMediaFiles != null) {
				vastMediaFiles = ParseMediaFiles(jObjMediaFiles);
			}
			
			VastTrackingEvent[] vastTrackingEvents = null;
			JObject jObjTrackingEvents = json.Value<JObject> ("TrackingEvents");
			
			if (jObjTrackingEvents != null) {
				vastTrackingEvents = ParseTrackingEvents(jObjTrackingEvents);
			}
			
			VastVideoClicks vastVideoClicks = null;
			JObject jObjVideoClicks = json.Value<JObject> ("VideoClicks");
			
			if (jObjVideoClicks != null) {
				vastVideoClicks = ParseVideoClicks(jObjVideoClicks);
			}

			linearAd.Duration = duration;
			linearAd.MediaFiles = vastMediaFiles;
			linearAd.TrackingEvents = vastTrackingEvents;
			linearAd.VideoClicks = vastVideoClicks;
			
			return linearAd;
		}

		private static VastNonLinearAds ParseNonLinearAds(JObject json){
			VastNonLinearAds nonLinearAds = new VastNonLinearAds ();

			VastTrackingEvent[] trackingEvents = null;
			JObject jObjTrackingEvents = json.Value<JObject> ("TrackingEvents");
			
			if (jObjTrackingEvents != null) {
				trackingEvents = ParseTrackingEvents(jObjTrackingEvents);
			}
			
			VastNonLinearAd[] ads = null;
			
			if (json ["NonLinear"] is JObject) {
				ads = new VastNonLinearAd[1];
				ads[0] = ParseNonLinearAd (json ["NonLinear"] as JObject);
			} else if(json ["NonLinear"] is JArray) {
				JArray adsJArray = (JArray)json ["NonLinear"];
				ads = new VastNonLinearAd[adsJArray.Count];
				
				for (int i = 0; i < ads.Length; i++) {
					ads[i] = ParseNonLinearAd (adsJArray [i] as JObject);
				}
			}

			nonLinearAds.TrackingEvents = trackingEvents;
			nonLinearAds.Ads = ads;

			return nonLinearAds;
		}

		private static VastCompanionAd[] ParseCompanionAds(JObject json){
			VastCompanionAd[] companionAds = null;
			
			if (json ["Companion"] is JObject) {
				companionAds = new VastCompanionAd[1];
				companionAds[0] = ParseCompanionAd (json ["Companion"] as JObject);
			} else if(json ["Companion"] is JArray) {
				JArray companionJArray = (JArray)json ["Companion"];
				companionAds = new VastCompanionAd[companionJArray.Count];
				
				for (int i = 0; i < companionAds.Length; i++) {
					companionAds[i] = ParseCompanionAd (companionJArray [i] as JObject);
				}
			}
			
			return companionAds;
		}

		/// <summary>
		/// Expects HH:MM:SS with optional fractional seconds. For example, 00:01:30.500 gives 0
		/// hours, 1 minute and 30 seconds, and the fraction is dropped. Strings without exactly
		/// three parts give a zero duration, and non-numeric parts make Int32.Parse throw.
		/// </summary>
		private static VastDuration ParseDuration(string data){
			VastDuration duration = new VastDuration ();

			string[] parts = data.Split(':');

			if (parts.Length == 3) {
				duration.Hours = Int32.Parse(parts [0]);
				duration.Minutes = Int32.Parse(parts [1]);
				duration.Seconds = Int32.Parse(parts [2].Split('.') [0]);
			}
			
			return duration;
		}

		private static VastMediaFile[] ParseMediaFiles(JObject json){
			VastMediaFile[] mediaFiles = null;
			
			if (json ["MediaFile"] is JObject) {
				mediaFiles = new VastMediaFile[1];
				mediaFiles[0] = ParseMediaFile (json ["MediaFile"] as JObject);
			} else if(json ["MediaFile"] is JArray) {
				JArray medJArray = (JArray)json ["MediaFile"];
				mediaFiles = new VastMediaFile[medJArray.Count];
				
				for (int i = 0; i < mediaFiles.Length; i++) {
					mediaFiles[i] = ParseMediaFile (medJArray [i] as JObject);
				}
			}
			
			return mediaFiles;
		}

		private static VastTrackingEvent[] ParseTrackingEvents(JObject json){
			VastTrackingEvent[] trackingEvents = null;
			
			if (json ["Tracking"] is JObject) {
				trackingEvents = new VastTrackingEvent[1];
				trackingEvents[0] = ParseTrackingEvent (json ["Tracking"] as JObject);
			} else if(json ["Tracking"] is JArray) {
				JArray trackingJArray = (JArray)json ["Tracking"];
				trackingEvents = new VastTrackingEvent[trackingJArray.Count];
				
				for (int i = 0; i < trackingEvents.Length; i++) {
					trackingEvents[i] = ParseTrackingEvent (trackingJArray [i] as JObject);
				}
			}
			
			return trackingEvents;
		}

		/// <summary>
		/// Deserialization maps the @-prefixed attributes and #cdata-section text through the
		/// JsonProperty names on VastMediaFile.
		/// </summary>
		private static VastMediaFile ParseMediaFile(JObject json){
			return JsonConvert.DeserializeObject <VastMediaFile>(json.ToString());
		}

		private static VastTrackingEvent ParseTrackingEvent(JObject json){
			return JsonConvert.DeserializeObject <VastTrackingEvent>(json.ToString());
		}

		/// <summary>
		/// ClickThrough and ClickTracking use the same object, array or plain-value shapes as
		/// impressions; missing elements stay null.
		/// </summary>
		private static VastVideoClicks ParseVideoClicks(JObject json){
			VastVideoClicks vastVideoClicks = new VastVideoClicks ();
			
			string clickThrough = null;

			if (json ["ClickThrough"] != null) {
				if(json ["ClickThrough"] is JObject){
					clickThrough = (string)json ["ClickThrough"] ["#cdata-section"];
				}
				else {
					clickThrough = (string)json ["ClickThrough"];
				}
			}

			string[] clickTracking = null;
			
			JToken jTokenClickTracking = json ["ClickTracking"];
			
			if(jTokenClickTracking != null){
				if(jTokenClickTracking is JArray){
					JArray ctJArray = (JArray)jTokenClickTracking;
					clickTracking = new string[ctJArray.Count];
					
					for (int i = 0; i < clickTracking.Length; i++) {
						clickTracking [i] = (string)ctJArray [i] ["#cdata-section"];
					}
				}
				else if(jTokenClickTracking is JObject){
					clickTracking = new string[1];
					clickTracking[0] = (string)jTokenClickTracking["#cdata-section"];
				}
				else {
					clickTracking = new string[1];
					clickTracking[0] = (string)jTokenClickTracking;
				}
			}

			vastVideoClicks.ClickThrough = clickThrough;
			vastVideoClicks.ClickTracking = clickTracking;
			
			return vastVideoClicks;
		}

		/// <summary>
		/// Width, height and click-through are read from attributes. StaticResource and
		/// TrackingEvents are optional children.
		/// </summary>
		private static VastCompanionAd ParseCompanionAd(JObject json){
			VastCompanionAd companionAd = new VastCompanionAd();
			
			string width = json.Value<string>("@width");
			string height = json.Value<string>("@height");
			string clickThrough = json.Value<string>("@CompanionClickThrough");
			
			JObject jObjStaticResource = json.Value<JObject>("StaticResource");
			VastStaticResource staticResource = null;
			
			if (jObjStaticResource != null) {
				staticResource = ParseStaticResource(jObjStaticResource);
			}
			
			JObject jObjTrackingEvents = json.Value<JObject>("TrackingEvents");
			VastTrackingEvent[] trackingEvents = null;
			
			if (jObjTrackingEvents != null) {
				trackingEvents = ParseTrackingEvents(jObjTrackingEvents);
			}
			
			companionAd.Width = width;
			companionAd.Height = height;
			companionAd.ClickThrough = clickThrough;
			companionAd.StaticResource = staticResource;
			companionAd.TrackingEvents = trackingEvents;
			
			return companionAd;
		}
		
		private static VastNonLinearAd ParseNonLinearAd(JObject json){
			VastNonLinearAd nonLinearAd = new VastNonLinearAd();

			string width = json.Value<string>("@width");
			string height = json.Value<string>("@height");
			string clickThrough = json.Value<string>("@NonLinearClickThrough");

			JObject jObjStaticResource = json.Value<JObject>("StaticResource");
			VastStaticResource staticResource = null;

			if (jObjStaticResource != null) {
				staticResource = ParseStaticResource(jObjStaticResource);
			}

			JObject jObjTrackingEvents = json.Value<JObject>("TrackingEvents");
			VastTrackingEvent[] trackingEvents = null;

			if (jObjTrackingEvents != null) {
				trackingEvents = ParseTrackingEvents(jObjTrackingEvents);
			}

			nonLinearAd.Width = width;
			nonLinearAd.Height = height;
			nonLinearAd.ClickThrough = clickThrough;
			nonLinearAd.StaticResource = staticResource;
			nonLinearAd.TrackingEvents = trackingEvents;

			return nonLinearAd;
		}
		
		private static VastStaticResource ParseStaticResource(JObject json){
			return JsonConvert.DeserializeObject <VastStaticResource>(json.ToString());
		}

	}
}
