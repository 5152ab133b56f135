#if !NO_UNITY
using UnityEngine.UI;
using UnityEngine;
using SyreRia;

/// <summary>
/// Bundles buttons that control actions within the blak-jack hand
/// </summary>
[System.Serializable]
public class BlackJackHandButtons
{
    public enum Side
    {
        Right,
        Left,
    }

    [SerializeField]
    private Button splitButton;
    [SerializeField]
    private Button doubleButton;
    [SerializeField]
    private Button standButton;
    [SerializeField]
    private Button hitButton;
    [SerializeField]
    private Side side;
    [SerializeField]
    private RectTransform container;

    private Game game;
    private UserCardHand hand;

    public Button SplitButton { get { return splitButton; } }
    public Button DoubleButton { get { return doubleButton; } }
    public Button StandButton { get { return standButton; } }
    public Button HitButton { get { return hitButton; } }

    public void Initialize(Game game)
    {
        this.game = game;
    }

    public void SetHand(UserCardHand hand)
    {
        this.hand = hand;
        updateButtons();
    }

    public void Update()
    {
        updateButtons();
    }

    public void Hide(bool value)
    {
        hitButton.gameObject.SetActive(!value);
        standButton.gameObject.SetActive(!value);
        doubleButton.gameObject.SetActive(!value);
        splitButton.gameObject.SetActive(!value);
    }

    private void updateButtons()
    {
        if(GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape && hand != null)
        {
            centerButtons();
        }
        hitButton.interactable = hand != null && hand.IsPlayable;
        standButton.interactable = hand != null && hand.IsPlayable;
        doubleButton.interactable = hand != null && hand.AllowDoubleDown;
        splitButton.interactable = hand != null && hand.CanSplit;
    }

    private void centerButtons()
    {
        Vector3 position = new Vector3(0f, 0f, 0f);
        if (side == Side.Right)
        {
            position = new Vector3((container.parent as RectTransform).rect.xMax - 20f, (container.parent as RectTransform).position.y, (container.parent as RectTransform).position.z);
        } else {
            position = new Vector3((container.parent as RectTransform).rect.xMin + 20f, (container.parent as RectTransform).position.y, (container.parent as RectTransform).position.z);
        }
        Debug.Log(hand.CurrentTable.transform.position.x);
        container.position = new Vector3(hand.CurrentTable.transform.position.x, container.position.y, container.position.z);
        Debug.Log(container.position.x + " OLD ");
        container.localPosition += side == Side.Left?Vector3.left * (container.rect.width / 2f): Vector3.right * (container.rect.width / 2f);
        Debug.Log(container.position.x + " NEW " + position.x);
        float clampedX = Mathf.Clamp(container.localPosition.x, -Mathf.Abs(position.x), Mathf.Abs(position.x));
        container.localPosition = new Vector3(clampedX, container.localPosition.y, container.localPosition.z);
    }

    public bool HasFunds(int value)
    {
        return GALROREL.I.Account.CurrentTokens >= value;
    }
}
#endif
