using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table rules, shown over the table until the player closes them.
/// </summary>
public class TableRulesPopup : MonoBehaviour
{
    public enum Result
    {
        Close
    }

    public delegate void Handler(Result result);

    [SerializeField]
    private Button closeButton;

    private Handler handler;

    public void Initialize(Handler handler)
    {
        this.handler = handler;
    }

    private void onCloseButtonClick()
    {
        if (handler != null)
        {
            handler(Result.Close);
        }

        Destroy(gameObject);
    }

    private void Start()
    {
        closeButton.onClick.AddListener(onCloseButtonClick);
    }
}
