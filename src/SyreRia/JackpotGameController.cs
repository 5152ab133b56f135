using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace SyreRia
{
	/// <summary>
	/// The jackpot wheel game: counts the player's progress to a spin, activates the spin at the game's threshold,
	/// and runs the wheel (a spin at the server, the wheel turning to the slice won) between blackjack rounds.
	/// </summary>
	public class JackpotGameController : MonoBehaviour
	{
		const float SPIN_DURATION = 5f;
		const int SPIN_TURNS = 5;
		const float RESULT_SHOW_TIME = 2f;

		#region Delegates
		public delegate void GameActivateDelegate ();
		public delegate void GameStartDelegate ();
		public delegate void SpinEndDelegate (double winAmount);
		public delegate void GameEndDelegate (double winAmount);
		#endregion

		#region Events
		public event GameActivateDelegate GameActivateEvent;
		public event GameStartDelegate GameStartEvent;
		public event SpinEndDelegate SpinEndEvent;
		public event GameEndDelegate GameEndEvent;
		#endregion

		#region References
		[SerializeField]
		private JackpotPanel jackpotPanel;
		[SerializeField]
		private JackpotSpinButton spinButton;
		[SerializeField]
		private JackpotSoundManager soundManager;
		[SerializeField]
		private GameObject wheelView;
		[SerializeField]
		private Transform wheel;
		[SerializeField]
		private Text winText;
		#endregion

		private BaseGame game;
		private JackpotSettings settings;
		private JackpotService jackpotService;

		private int currentSpins;
		private int threshold;
		private bool isPlayable;
		private bool isGameActive;
		private bool isGameStarted;

		#region Public properties
		public int CurrentSpins
		{
			get { return currentSpins; }
		}

		public bool IsGameActive
		{
			get { return isGameActive; }
		}

		public bool IsGameStarted
		{
			get { return isGameStarted; }
		}
		#endregion

		#region Initialization
		public void Initialize (BaseGame game, JackpotSettings settings, UserGameInfo userGameInfo, JackpotInfo jackpotInfo)
		{
			this.game = game;
			this.settings = settings;
			jackpotService = new JackpotService ();

			threshold = (int)game.JackpotThreshold;
			currentSpins = Mathf.Min (userGameInfo.JackpotProgress, threshold);
			isPlayable = true;
			isGameActive = false;

			jackpotPanel.SetGameActive (false);
			if (jackpotInfo != null) {
				jackpotPanel.SetInitialPrize ((int)jackpotInfo.CurrentTotal);
			}
			if (settings.Disabled) {
				jackpotPanel.gameObject.SetActive (false);
			}
		}

		public void Clear ()
		{
			StopAllCoroutines ();
			spinButton.StopAnimation ();
			spinButton.SetEnabled (false);
			wheelView.SetActive (false);

			if (isGameActive) {
				jackpotPanel.SetGameActive (false);
			}

			isGameActive = false;
			isGameStarted = false;
			game = null;
			settings = null;
		}
		#endregion

		#region Progress
		public void SetProgress (int progress, int step)
		{
			if (game == null) {
				return;
			}

			currentSpins = Mathf.Min (progress, threshold);
			jackpotPanel.SetProgress (currentSpins, step, threshold);

			checkGameActivation ();
		}

		public void SetPrize (int amount)
		{
			if (game == null) {
				return;
			}

			jackpotPanel.SetPrize (amount);
		}

		public void SetGamePlayable (bool active)
		{
			isPlayable = active;

			checkGameActivation ();
		}

		private void checkGameActivation ()
		{
			if (game == null || settings.Disabled || !isPlayable || isGameActive || isGameStarted) {
				return;
			}

			if (threshold > 0 && currentSpins >= threshold) {
				isGameActive = true;
				jackpotPanel.SetGameActive (true);

				if (GameActivateEvent != null) {
					GameActivateEvent ();
				}
			}
		}
		#endregion

		#region The wheel
		public void StartGame ()
		{
			if (!isGameActive) {
				return;
			}

			isGameActive = false;
			isGameStarted = true;
			jackpotPanel.SetGameActive (false);

			winText.text = string.Empty;
			wheelView.SetActive (true);
			soundManager.PlayJackpotInSound ();
			spinButton.SetEnabled (true);
			spinButton.Animate ();

			if (GameStartEvent != null) {
				GameStartEvent ();
			}
		}

		private void onSpin ()
		{
			if (!isGameStarted) {
				return;
			}

			spinButton.SetEnabled (false);
			spinButton.StopAnimation ();

			jackpotService.Spin (game, onSpinResult);
		}

		private void onSpinResult (JackpotSpinResponse response)
		{
			if (!isGameStarted) {
				return;
			}

			if (!response.IsSuccess) {
				Debug.LogError (response.Error.Message);
				spinButton.SetEnabled (true);
				spinButton.Animate ();
				return;
			}

			StartCoroutine (spinWheel (response));
		}

		private IEnumerator spinWheel (JackpotSpinResponse response)
		{
			int slices = settings.Wheel.Length;
			float sliceAngle = 360f / slices;
			float from = wheel.localEulerAngles.z % 360f;
			float to = SPIN_TURNS * 360f + response.Index * sliceAngle;

			float time = 0f;
			while (time < SPIN_DURATION) {
				float t = time / SPIN_DURATION;
				float eased = 1f - (1f - t) * (1f - t) * (1f - t);
				wheel.localEulerAngles = new Vector3 (0f, 0f, Mathf.Lerp (from, to, eased));
				yield return null;
				time += Time.deltaTime;
			}
			wheel.localEulerAngles = new Vector3 (0f, 0f, to % 360f);
			winText.text = string.Format ("{0:n0}", response.WinAmount);
			GALROREL.I.Account.SyncBalance ();

			if (SpinEndEvent != null) {
				SpinEndEvent (response.WinAmount);
			}

			if (response.JackpotInfo != null) {
				jackpotPanel.SetPrize ((int)response.JackpotInfo.CurrentTotal);
			}
			if (response.ClientGame != null) {
				currentSpins = Mathf.Min (response.ClientGame.JackpotProgress, threshold);
				GALROREL.I.Games.UpdateUserGame (response.ClientGame);
			}

			yield return new WaitForSeconds (RESULT_SHOW_TIME);

			soundManager.PlayJackpotOutSound ();
			wheelView.SetActive (false);
			isGameStarted = false;

			if (GameEndEvent != null) {
				GameEndEvent (response.WinAmount);
			}
		}
		#endregion

		#region Unity functions
		void Awake ()
		{
			wheelView.SetActive (false);
		}

		void Start ()
		{
			spinButton.SpinEvent += onSpin;
			spinButton.SetEnabled (false);
		}
		#endregion
	}
}
