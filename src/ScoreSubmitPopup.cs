/*
 * Collects a player's initials and an emoticon before a leaderboard entry is submitted, then
 * passes both to a caller-supplied handler and hides. Initialize fills the heading and rank text,
 * builds the emoticon buttons from sprites in Resources and loads the banned-word list. Start then
 * wires the OK button and the input filter, starts the marker pulse and moves the selection marker
 * onto the saved or first emoticon. Typed text is kept uppercase and space-free, and OK resolves
 * only when the name is non-empty, is not a banned word and an emoticon is set. Closing submits
 * the initials "AAA" instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SyreRia;

public class ScoreSubmitPopup : AbstractPopup
{
    private const string SHOW_TEXT_FORMAT = "{0} Leaderboard";
    private const string SCORE_VIEW_FORMAT = "You Reached #{0}";

    /// <summary>
    /// Receives the final initials and the selected sprite name; if no handler is given, the popup
    /// just hides.
    /// </summary>
    public delegate void Handler(string nickname, string emojiCode);

    [SerializeField]
    private Transform emoticonsRoot;
    [SerializeField]
    private Transform selectionSprite;
    [SerializeField]
    private InputField nameInputField;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text leaderboardNameText;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private GameObject inputErrorView;
    [SerializeField]
    private GameObject emptyInitialsError;
    [SerializeField]
    private Button closePopupButton;
    [SerializeField]
    private TextAsset inappropriateWordsAsset;
    [SerializeField]
    private GameObject emoticonPrefab;

    private Handler handler;
    private int score;
    /// <summary>
    /// Name of the selected emoticon sprite, which is also its key in the emoticons dictionary.
    /// </summary>
    private string emoticon;
    private Dictionary<string, Button> emoticons;
    /// <summary>
    /// Filled by GetInappropriateWords with uppercase entries, each compared with the whole typed
    /// name.
    /// </summary>
    public string[] inappropriateWords;

    [SerializeField]
    private float selectionSpritePulseSpeed = 2.5f;

    /// <summary>
    /// Must run before Start, because Start reads the emoticons dictionary built here. Each call
    /// adds one more close-button listener.
    /// </summary>
    public void Initialize(int score, Handler handler = null, string nickname = null, string emoticon = null, LeaderboardEntrance entrance = null)
    {
        this.handler = handler;
        this.score = score;
        this.emoticon = emoticon;

        if (entrance != null)
        {
            switch (entrance.Type)
            {
                case LeaderboardType.GLOBAL:
                    leaderboardNameText.text = string.Format(SHOW_TEXT_FORMAT, "Global");
                    break;
                case LeaderboardType.TERMINAL:
                    leaderboardNameText.text = string.Format(SHOW_TEXT_FORMAT, GALROREL.I.Flo.Info.TerminalName);
                    break;
                case LeaderboardType.VENUE:
                    leaderboardNameText.text = string.Format(SHOW_TEXT_FORMAT, GALROREL.I.Flo.Info.VenueName);
                    break;
            }
            // The position is shown plus one, so position 0 reads "You Reached #1".
            scoreText.text = string.Format(SCORE_VIEW_FORMAT, entrance.Position + 1);
        }
        else
        {
            // With no entrance the heading is hidden and the rank text keeps its default.
            leaderboardNameText.enabled = false;
        }

        createEmoticons("Textures/Emoticons/ScoreSubmitEmoticons");

        if (!string.IsNullOrEmpty(nickname))
        {
            nameInputField.text = nickname;
        }

        GetInappropriateWords();

        closePopupButton.onClick.AddListener(delegate
        {
            StopAllCoroutines();
            onCloseButtonClicked();
        });
    }

    private void GetInappropriateWords()
    {
        if (inappropriateWordsAsset == null)
        {
            inappropriateWordsAsset = Resources.Load<TextAsset>("Inappropriate Words");
        }

        // The list is split on commas only, so "foo,bar" gives FOO and BAR, and any spaces stay
        // part of an entry.
        inappropriateWords = inappropriateWordsAsset.text.Split(',');

        for (int i = 0; i < inappropriateWords.Length; i++)
        {
            inappropriateWords[i] = inappropriateWords[i].ToUpper();
        }
    }

    private void createEmoticons(string emoticonsPath)
    {
        emoticons = new Dictionary<string, Button>();

        if (emoticonPrefab == null)
        {
            emoticonPrefab = Resources.Load<GameObject>("Prefabs/UI/EmoticonSelect");
        }

        var sprites = Resources.LoadAll<Sprite>(emoticonsPath);

        // Exactly 20 buttons are made, so the folder must hold at least 20 sprites. Sprite names
        // must be unique, because Dictionary.Add throws on a repeated key.
        for (int i = 0; i < 20; i++)
        {
            var emojiButton = Instantiate(emoticonPrefab).GetComponent<Button>();

            emojiButton.image.sprite = sprites[i];
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            emojiButton.transform.SetParent(emoticonsRoot, false);

            // Each listener captures its own button, so a click reports the button that was
            // pressed.
            emojiButton.onClick.AddListener(delegate
            {
                onEmojiClicked(emojiButton);
            });

            emoticons.Add(sprites[i].name, emojiButton);
        }
    }

    private void onEmojiClicked(Button emoticonButton)
    {
        emoticon = emoticonButton.image.sprite.name;
        selectEmoticon(emoticonButton);
    }

    private void selectEmoticon(Button emoticon)
    {
        selectionSprite.transform.position = emoticon.transform.position;
    }

    /// <summary>
    /// Waits for the end of the frame, so the button's position is read after it has been placed
    /// under emoticonsRoot.
    /// </summary>
    IEnumerator waitAndSelectEmoticon(Button emoticon)
    {
        yield return new WaitForEndOfFrame();
        selectEmoticon(emoticon);
    }

    private void onOkayButtonClicked()
    {
        if (isInputValid())
        {
            resolve(nameInputField.text, emoticon);
        }
    }

    private void onCloseButtonClicked()
    {
        // Closing still submits a result, using the fixed initials AAA and whichever emoticon is
        // selected.
        nameInputField.text = "AAA";
        resolve(nameInputField.text, emoticon);
    }

    /// <summary>
    /// Runs on every change to the text. For example, "j d" becomes "JD".
    /// </summary>
    private void FilterInput(string text)
    {
        nameInputField.text = text.ToUpper();
        nameInputField.text = nameInputField.text.Replace(" ", string.Empty);
    }

    private bool isInputValid()
    {
        if (string.IsNullOrEmpty(nameInputField.text))
        {
            StartCoroutine(showInputErrorView(emptyInitialsError));
            nameInputField.ActivateInputField();
            return false;
        }
        else if (checkForInappropriateWords())
        {
            StartCoroutine(showInputErrorView(inputErrorView));
            nameInputField.ActivateInputField();
            return false;
        }
        else
        {
            // A valid name with no emoticon returns false without showing any error.
            return !string.IsNullOrEmpty(emoticon);
        }
    }

    /// <summary>
    /// Only whole-string matches count: if FOO is listed, "FOO" is rejected but "FOOX" passes.
    /// </summary>
    private bool checkForInappropriateWords()
    {
        foreach (string word in inappropriateWords)
        {
            if (nameInputField.text.Equals(word))
            {
                return true;
            }
        }
        return false;
    }

    private void resolve(string nickname, string emojiCode)
    {
        if (handler != null)
        {
            handler(nickname, emojiCode);
        }
        Hide();
    }

    /// <summary>
    /// Shows the given error object for four seconds and then hides it.
    /// </summary>
    IEnumerator showInputErrorView(GameObject error)
    {
        error.SetActive(true);
        yield return new WaitForSeconds(4);
        error.SetActive(false);
    }

    /// <summary>
    /// Alternates the marker's scale between 1.05 and 1. Each leg runs until t reaches 1, about 0.4
    /// s at speed 2.5, and the loop continues until the coroutines are stopped.
    /// </summary>
    IEnumerator selectionSpritePulse()
    {
        var scaleFlag = 1;
        while (true)
        {
            var t = Time.deltaTime * selectionSpritePulseSpeed;
            var scaleTo = (scaleFlag == 1) ? new Vector3(1.05f, 1.05f, 1) : Vector3.one;
            var scaleFrom = selectionSprite.localScale;

            // Flips the sign so the next leg scales the other way.
            scaleFlag *= -1;

            while (t < 1)
            {
                t += Time.deltaTime * selectionSpritePulseSpeed;
                selectionSprite.localScale = Vector3.Lerp(scaleFrom, scaleTo, t);
                yield return null;
            }
        }
    }

    protected override void Start()
    {
        okButton.onClick.AddListener(onOkayButtonClicked);
        nameInputField.onValueChanged.AddListener(FilterInput);
        nameInputField.ActivateInputField();
        StartCoroutine(selectionSpritePulse());
        if (!string.IsNullOrEmpty(emoticon))
        {
            // The saved emoticon must be one of the loaded sprite names, or the dictionary lookup
            // throws.
            StartCoroutine(waitAndSelectEmoticon(emoticons[emoticon]));
        }
        else
        {
            // With no saved emoticon, the first key the dictionary enumerates is chosen, so
            // isInputValid can pass without a click.
            using (var enumerator = emoticons.Keys.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    emoticon = enumerator.Current;
                    StartCoroutine(waitAndSelectEmoticon(emoticons[emoticon]));
                }
            }
        }
    }
}
