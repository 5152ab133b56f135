using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the value of a hand: "7/17" while a soft hand can count its ace both ways, else the best value.
/// </summary>
public class HandValueView : MonoBehaviour
{
    public enum State
    {
        Regular,
        Highlight
    }

    private const string SOFT_VALUE_FORMAT = "{0}/{1}";

    [SerializeField]
    private Text valueText;

    private State state;

    public void SetState(State state)
    {
        this.state = state;

        switch (state)
        {
            case State.Regular:
                valueText.color = Color.gray;
                break;
            case State.Highlight:
                valueText.color = Color.white;
                break;
        }
    }

    public void ShowValue(Card[] cards)
    {
        BlackJackUtils.HandValue value = BlackJackUtils.GetHandValue(cards);

        if (value.second != value.first && value.second < 21)
            valueText.text = string.Format(SOFT_VALUE_FORMAT, value.first, value.second);
        else if (value.second <= 21)
            valueText.text = value.second.ToString();
        else
            valueText.text = value.first.ToString();

        SetActive(true);
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
