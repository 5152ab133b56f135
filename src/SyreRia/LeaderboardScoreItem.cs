/*
 * Fills one leaderboard row from Initialize, setting the name, terminal, score and place labels
 * and showing the back image on even places. In submit mode it swaps the name label for an input
 * field and tints the row green. While the user types, FilterInput upper-cases the text, strips
 * spaces and raises ValueChangeEvent. isInputValid rejects empty input or an exact match against
 * upper-cased words loaded from a comma-separated text asset. ResetView restores the color and
 * scale captured in Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace SyreRia
{
public class LeaderboardScoreItem : MonoBehaviour
{
    private const string PLACE_TEXT_FORMAT = "{0}";
 
    [SerializeField]
    private Image emojiImage;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text cityText;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text placeText;

    [SerializeField]
    private Image backImage;

    [SerializeField]
    private InputField nameInputField;

    [SerializeField]
    private TextAsset inappropriateWordsAsset;

    private string[] inappropriateWords;

    private long id;

    private Color defaultColor;
    private Vector3 defaultScale;

    public delegate void ValueChangeDelegate();
    public event ValueChangeDelegate ValueChangeEvent;

    public long Id{ get { return  id; }}
    
    public Image BackImage { get { return backImage; } }


    public void Initialize(string terminalName, int score, int place, long id = 0, string nickName = "", bool submit = false)
    {
        // An empty nick name leaves nameText with whatever it already shows.
        if (nickName != string.Empty)
        {
            nameText.text = nickName;
        }
        cityText.text = terminalName;
        // "n0" adds group separators and drops decimals, so 12345 becomes "12,345" in an English
        // culture.
        scoreText.text = string.Format("{0:n0}", score);
        placeText.text = string.Format(PLACE_TEXT_FORMAT, place);

        // Only even places show the back image: place 2 is shaded, place 3 is not.
        backImage.enabled = (place % 2 == 0);

        // These are captured after the shading choice but before the submit tint, so ResetView
        // brings back the pre-submit color.
        defaultColor = BackImage.color;
        defaultScale = transform.localScale;

        // An id of 0 counts as not given, and the previously stored id is kept.
        if (id != 0)
        {
            this.id = id;
        }

        // When the terminal label holds this marker text, it is hidden.
        if (cityText.text.Equals("NOT_LOADED"))
        {
            cityText.gameObject.SetActive(false);
        }

        if (submit)
        {
            // The word list is loaded only in submit mode, before the input field becomes visible.
            GetInappropriateWords();
            nameInputField.gameObject.SetActive(true);
            nameText.gameObject.SetActive(false);
            BackImage.color = new Color(0.074f, 0.56f, 0f);
            BackImage.enabled = true;
        }

    }


    public InputField NameInputField
    {
        get
        {
            return nameInputField;
        }
    }


    public void ResetView()
    {
        transform.localScale = defaultScale;
        BackImage.color = defaultColor;
    }


    public bool isInputValid()
    {
        if (string.IsNullOrEmpty(nameInputField.text))
        {
            nameInputField.ActivateInputField();
            return false;
        }

        if(checkForInappropriateWords())
        {
            nameInputField.ActivateInputField();
            return false;
        }

        return true;
    }

    private bool checkForInappropriateWords()
    {
        foreach (var word in inappropriateWords)
        {
            // This is an exact match. Both sides are upper-cased, by FilterInput and by
            // GetInappropriateWords, so a name that merely contains a listed word still passes.
            if(nameInputField.text.Equals(word))
            {
                return true;
            }
        }

        return false;
    }

    private void GetInappropriateWords()
    {
        if (inappropriateWordsAsset == null)
        {
            inappropriateWordsAsset = Resources.Load<TextAsset>("Inappropriate Words");
        }

        // The text is split on commas only, so each entry keeps any whitespace that sits around a
        // comma.
        inappropriateWords = inappropriateWordsAsset.text.Split(',');

        for (int i = 0; i < inappropriateWords.Length; i++)
        {
            inappropriateWords[i] = inappropriateWords[i].ToUpper();
        }
    }

    void onValueChanged()
    {
        if (ValueChangeEvent != null)
        {
            ValueChangeEvent();
        }
    }

    void FilterInput(string text)
    {
        nameInputField.text = text.ToUpper();
        nameInputField.text = nameInputField.text.Replace(" ", string.Empty);
        // ValueChangeEvent is raised only when it has subscribers.
        onValueChanged();
    }

    
    public void Start()
    {
        // Filtering starts once Start has run.
        nameInputField.onValueChanged.AddListener(FilterInput);
    }
}
}
