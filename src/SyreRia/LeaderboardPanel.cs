/*
 * Shows the global, terminal and venue leaderboards in a fixed pool of rows. The panel works in
 * two modes: viewing, or submit mode, where the player's new score is inserted at its rank so they
 * can enter a nickname. Initialize stores the lists, loads the emoticons, rebuilds the row pool,
 * picks the starting leaderboard and sets up the buttons and layout. Switching boards changes
 * location and hands ChangeLeaderboardAreaView to animationController as a callback, which fills
 * the rows from the matching list. Button clicks go through resolve to the callback and hide the
 * panel. Update keeps trying to place the name hint bubble until it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class LeaderboardPanel : MonoBehaviour
    {
        /// <summary>
        /// Size of the row pool; rows beyond the data count stay inactive, and data past this count
        /// is not shown.
        /// </summary>
        public const int MAX_ITEMS_COUNT = 30;

        private const string EmoticonsPath = "Textures/Emoticons/ScoreSubmitEmoticons";
        private const string LeaderboardItemPath = "Prefabs/UI/LeaderboardItem";
        private const string DEFAULT_EMOTICON_NAME = "ScoreSubmitEmoticons_0";
        private const string PLACE_TEXT_FORMAT = "You reached #{0} on the";
        private const string VENUE_TEXT_FORMAT = "{0} leaderboard!";

        [SerializeField]
        private LeaderboardAnimationController animationController;
        [SerializeField]
        private Transform playersViewContent;
        [SerializeField]
        private LeaderboardScoreItem leaderboardItemPrefab;
        [SerializeField]
        private Text locationText;

        [SerializeField]
        private Button playButton;
        [SerializeField]
        private Button skipButton;
        [SerializeField]
        private Button submitButton;
        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private GameObject topPanel;

        [SerializeField]
        private GameObject submitGameObject;

        [SerializeField]
        private Text placeName;

        [SerializeField]
        private Text venueName;

        [SerializeField]
        private GameObject leaderBoardPanel;

        [SerializeField]
        private GameObject buttons;

        /// <summary>
        /// Base layout positions, captured once on the first Initialize; submit mode places both
        /// objects 55 units above these.
        /// </summary>
        private Vector3 panelSubmitPosition;
        private Vector3 buttonsSubmitPosition;

        [SerializeField]
        private GameObject nameInitial;

        /// <summary>
        /// Gates Update: while false, a name-bubble coroutine is started every frame.
        /// </summary>
        private bool isNameBubbleShown = false;

        public enum Result
        {
            Play,
            Unknown,
            Submit,
            Skip
        }

        public delegate void Handler(Result result, string nickname = "");

        private Handler handler;

        /// <summary>
        /// Row pool in display order; in submit mode the editable submitPlayerView sits at the
        /// index given by the submit entrance's Position.
        /// </summary>
        private List<LeaderboardScoreItem> playerViews = null;

        private LeaderboardType location;

        private List<LeaderboardData> globalLeaders;
        private List<LeaderboardData> venueLeaders;
        private List<LeaderboardData> terminalLeaders;

        private bool submit = false;
        private Dictionary<string, Sprite> emoticons;

        /// <summary>
        /// Only the first entry is used; it gives the player's new rank and leaderboard type.
        /// </summary>
        private List<LeaderboardEntrance> submitEntrances;
        private LeaderboardScoreItem submitPlayerView;
        private int score;

        /// <summary>
        /// Ensures the base positions are read only once, so repeated Initialize calls do not stack
        /// the 55-unit submit offset.
        /// </summary>
        private bool isPositionGet = false;

        public void Initialize(List<LeaderboardEntrance> submitEntrances, List<LeaderboardData> globalLeaders, List<LeaderboardData> venueLeaders, List<LeaderboardData> terminalLeaders, List<LeaderboardEntrance> entrances, bool submit, int score, Handler handler = null)
        {
            // The panel is shown before any content is built.
            Show();
            locationText.text = string.Empty;
            this.globalLeaders = new List<LeaderboardData>();
            this.terminalLeaders = new List<LeaderboardData>();
            this.venueLeaders = new List<LeaderboardData>();
            this.handler = handler;
            this.globalLeaders = globalLeaders;
            this.venueLeaders = venueLeaders;
            this.terminalLeaders = terminalLeaders;
            this.submit = submit;
            this.submitEntrances = submitEntrances;
            this.score = score;
            isNameBubbleShown = false; 

            if (leaderboardItemPrefab == null)
            {
                leaderboardItemPrefab = Resources.Load<LeaderboardScoreItem>(LeaderboardItemPath);
            }
            if (!isPositionGet)
            {
                panelSubmitPosition = leaderBoardPanel.transform.localPosition;
                buttonsSubmitPosition = buttons.transform.localPosition;
                isPositionGet = true;
            }
            // Emoticons are reloaded on every Initialize; two sprites with the same name would
            // make Dictionary.Add throw.
            GetEmojiSprites(EmoticonsPath);
            // The old rows must be destroyed before the new pool is built, and the pool must exist
            // before HighlightPlayer triggers the fill callback.
            ClearPlayers();
            InstantiateTempPlayers();
            HighlightPlayer(entrances, submitEntrances, submit);
            CheckSubmit(submit);
           
        }

        public void ScrollLeaderboardAreaView(bool right)
        {            
            // Moves through the enum's integer values and wraps within 0..2: stepping right from 2
            // gives 0, and stepping left from 0 gives 2.
            int value = (int)location;
            if (right)
            {
                value++;
            }
            else
            {
                value--;
            }
            if (value >= 3)
            {
                value = 0;
            }
            else if (value <= -1)
            {
                value = 2;
            }
            location = (LeaderboardType)value;
            animationController.ShowAndHighLight(ChangeLeaderboardAreaView, submit);
        }

        public Sprite GetEmojiSpriteByName(string emojiName)
        {
            // An unknown name throws KeyNotFoundException.
            return emoticons[emojiName];
        }

        #region Private Helpers

        /// <summary>
        /// Chooses the starting leaderboard and starts the animation that fills it. Submit mode
        /// needs at least one submit entrance, because its Type is read without a null check. In
        /// view mode, a missing or empty list falls back to GLOBAL.
        /// </summary>
        private void HighlightPlayer(List<LeaderboardEntrance> entrances, List<LeaderboardEntrance> submitEntrances, bool submit)
        {
            if (submit)
            {
                LeaderboardEntrance submitLeaderboardEntrance = (submitEntrances != null && submitEntrances.Count > 0) ? submitEntrances[0] : null;

                location = submitLeaderboardEntrance.Type;

                
            }
            else
            {
                if (entrances == null || entrances.Count == 0)
                {
                    location = LeaderboardType.GLOBAL;
                    locationText.text = "GLOBAL";
                    animationController.ShowAndHighLight(ChangeLeaderboardAreaView, submit);
                    return;
                }
                location = entrances[0].Type;
            }
            animationController.ShowAndHighLight(ChangeLeaderboardAreaView,submit);
        }

        private void ChangeLeaderboardAreaView()
        {
            switch (location)
            {
                case LeaderboardType.GLOBAL:
                    locationText.text = "Global";
                    FillViewContentByGivenData(globalLeaders);
                    break;
                case LeaderboardType.TERMINAL:
                    locationText.text = "This Airport";
                    FillViewContentByGivenData(terminalLeaders);
                    break;
                case LeaderboardType.VENUE:
                    locationText.text = "This Venue";
                    FillViewContentByGivenData(venueLeaders);
                    break;
            }

        }

        /// <summary>
        /// Hides every row and then fills one row per data entry. A null list leaves all rows
        /// hidden. In submit mode, dissmisCount pushes entries at or after the player's Position
        /// down by one row. For example, with Position 2 and 5 entries, rows 0–1 hold entries 0–1
        /// and row 2 is the player (rank 3). Entries 2–4 then move to rows 3–5 with ranks 4–6. Rows
        /// past the pool are skipped by the bounds check. The same Position is used whichever list
        /// is shown.
        /// </summary>
        private void FillViewContentByGivenData(List<LeaderboardData> data)
        {
            foreach (LeaderboardScoreItem playerView in playerViews)
            {
                playerView.gameObject.SetActive(false);
            }
            if (data == null)
            {
                return;
            }
            string terminalName = string.Empty;
            LeaderboardEntrance submitLeaderboardEntrance = (submitEntrances != null && submitEntrances.Count > 0) ? submitEntrances[0] : null;
            int dissmisCount = 0;
            for (int i = 0; i < data.Count; i++)
            {
                terminalName = data[i].TerminalName;
                if (submit && submitLeaderboardEntrance!= null )
                {
                    if (submitLeaderboardEntrance.Position == i)
                    {

                        // The player's row uses this terminal's name, the new score and the
                        // premium game id, with an empty nickname; only this row gets the final
                        // true flag.
                        submitPlayerView.Initialize(GALROREL.I.Flo.Info.TerminalName, score, i + 1, GALROREL.I.Games.PremiumPassGameInfo.ID, string.Empty, true);
                        dissmisCount++;
                        // playerViews[i] here is submitPlayerView, because InstantiateTempPlayers
                        // placed it at index Position.
                        playerViews[i].gameObject.SetActive(true);
                    }
                    if (dissmisCount + i < playerViews.Count)
                    {
                        playerViews[dissmisCount + i].Initialize(terminalName, data[i].Score, dissmisCount + i + 1, data[i].Id, data[i].Nickname, false);
                        playerViews[dissmisCount + i].gameObject.SetActive(true);
                    }

                }
                else
                {
                    playerViews[i].Initialize(terminalName, data[i].Score, i + 1, data[i].Id, data[i].Nickname, false);
                    playerViews[i].gameObject.SetActive(true);
                }
            }
            // When Position equals data.Count, the player ranks below every entry, so the loop
            // never reached that row and it is filled here.
            if (submit && submitLeaderboardEntrance != null && submitLeaderboardEntrance.Position == data.Count)
            {
                submitPlayerView.Initialize(GALROREL.I.Flo.Info.TerminalName, score, submitLeaderboardEntrance.Position + 1, GALROREL.I.Games.PremiumPassGameInfo.ID, string.Empty, true);
                playerViews[submitLeaderboardEntrance.Position].gameObject.SetActive(true);
            }
        }

        private void ClearPlayers()
        {
            // playerViews is null on the first Initialize, so there is nothing to destroy.
            if (playerViews == null)
            {
                return;
            }

            foreach (LeaderboardScoreItem playerView in playerViews)
            {
                Destroy(playerView.gameObject);
            }

            playerViews.Clear();
        }

        /// <summary>
        /// Always builds MAX_ITEMS_COUNT rows, all inactive except the submit row. In submit mode,
        /// the row at the player's Position becomes submitPlayerView and subscribes to
        /// ValueChangeEvent, so the first edit reveals the submit button.
        /// </summary>
        private void InstantiateTempPlayers()
        {
            LeaderboardEntrance submitLeaderboardEntrance = (submitEntrances != null && submitEntrances.Count > 0) ? submitEntrances[0] : null;
            playerViews = new List<LeaderboardScoreItem>();

            for (var i = 0; i < MAX_ITEMS_COUNT; i++)
            {
                if ( submit &&  submitLeaderboardEntrance != null)
                {   
                    if (submitLeaderboardEntrance.Position == i)
                    {
                        submitPlayerView = Instantiate<LeaderboardScoreItem>(leaderboardItemPrefab);
                        submitPlayerView.transform.SetParent(playersViewContent, false);
                        playerViews.Add(submitPlayerView);
                        submitPlayerView.ValueChangeEvent +=  onValueChanged;
                    }
                    else
                    {
                        LeaderboardScoreItem view = Instantiate<LeaderboardScoreItem>(leaderboardItemPrefab);
                        view.transform.SetParent(playersViewContent, false);
                        view.gameObject.SetActive(false);
                        playerViews.Add(view);
                    }
                }
                else
                {
                    LeaderboardScoreItem view = Instantiate<LeaderboardScoreItem>(leaderboardItemPrefab);
                    view.transform.SetParent(playersViewContent, false);
                    view.gameObject.SetActive(false);
                    playerViews.Add(view);
                }
                
            }
            // The animation controller gets the new pool, so it must be called after the loop
            // finishes.
            animationController.SetItems(playerViews);
        }

        private void GetEmojiSprites(string path)
        {
            Sprite[] tempEmoticons = Resources.LoadAll<Sprite>(path);
            emoticons = new Dictionary<string, Sprite>();
            foreach (var sprite in tempEmoticons)
            {
                emoticons.Add(sprite.name, sprite);
            }
        }

        /// <summary>
        /// The submit button stays hidden until onValueChanged fires. In submit mode with Position
        /// 4 on VENUE, the header reads "You reached #5 on the" / "Venue leaderboard!". The layout
        /// then shifts 55 units up from the captured base; view mode restores the base positions.
        /// </summary>
        protected virtual void CheckSubmit(bool submit)
        {
            submitButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(!submit);
            skipButton.gameObject.SetActive(submit);
            LeaderboardEntrance submitLeaderboardEntrance = (submitEntrances != null && submitEntrances.Count > 0 ) ?  submitEntrances[0] : null;
            topPanel.SetActive(!submit);
            submitGameObject.SetActive(submit);
            if (submit)
            {               
                placeName.text = string.Format(PLACE_TEXT_FORMAT, (submitLeaderboardEntrance.Position + 1));
                venueName.text = string.Format(VENUE_TEXT_FORMAT, getNameForLeaderboardType(submitLeaderboardEntrance.Type));
                buttons.transform.localPosition = buttonsSubmitPosition + new Vector3(0, 55, 0);
                leaderBoardPanel.transform.localPosition = panelSubmitPosition + new Vector3(0, 55, 0);
            }
            else
            {                
                buttons.transform.localPosition = buttonsSubmitPosition;
                leaderBoardPanel.transform.localPosition = panelSubmitPosition;
            }

        }

        /// <summary>
        /// The first nickname edit hides the hint bubble and shows the submit button.
        /// </summary>
        private void onValueChanged()
        {
            nameInitial.SetActive(false);
            submitButton.gameObject.SetActive(submit);
        }

        /// <summary>
        /// These labels are for the submit header and differ from the ones
        /// ChangeLeaderboardAreaView shows.
        /// </summary>
        private string getNameForLeaderboardType(LeaderboardType type)
        {
            switch (type)
            {
                case LeaderboardType.GLOBAL:
                    return "Global";

                case LeaderboardType.TERMINAL:
                    return "Terminal";

                case LeaderboardType.VENUE:
                    return "Venue";

                default:
                    return string.Empty;
            }
        }

        private void onPlayButtonClicked()
        {
            resolve(Result.Play);
        }
        private void onSkipButtonClicked()
        {
            resolve(Result.Skip);
            nameInitial.SetActive(false);
        }

        private void onSubmitButtonClicked()
        {
            // Invalid input does nothing, so the panel stays open.
            if (submitPlayerView.isInputValid())
            {
                resolve(Result.Submit , submitPlayerView.NameInputField.text);
                
            }
            
        }

        /// <summary>
        /// Calls the callback, if set, with the result and nickname, then hides the panel.
        /// </summary>
        protected void resolve(Result result,string nickName="")
        {
            if (handler != null)
                handler.Invoke(result,nickName);

            Hide();
        }

        protected void Hide()
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
            }
        }

        protected void Show()
        {
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }
        }

        protected virtual void Awake()
        {
            // Each button is checked with Unity's implicit bool, so an unassigned button is simply
            // not wired.
            if (submitButton)
            {
                submitButton.onClick.AddListener(onSubmitButtonClicked);
            }
            if (playButton)
            {
                playButton.onClick.AddListener(onPlayButtonClicked);
            }
            if (skipButton)
            {
                skipButton.onClick.AddListener(onSkipButtonClicked);
            }
            
        }

        /// <summary>
        /// Ends at once unless scrolling has stopped and the panel is in submit mode; Update then
        /// retries on the next frame. Otherwise it waits one second and places the bubble at the
        /// submit row's world y, with x and z set to 0. isNameBubbleShown is set only after that
        /// wait, so a new coroutine starts every frame during that second, and each one places the
        /// bubble again.
        /// </summary>
        IEnumerator UpdateNamePosition()
        {
            if (animationController.IsScrollStopped && submit)
            {
                yield return new WaitForSeconds(1);
                isNameBubbleShown = true;
                nameInitial.transform.position = new Vector3(0, submitPlayerView.transform.position.y, 0);
                nameInitial.SetActive(true);
            }
        }

        void Update()
        {
            if(!isNameBubbleShown)
            StartCoroutine(UpdateNamePosition());
        }
        #endregion
    }
}
