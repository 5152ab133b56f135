using System;

public static class BlackJackUtils
{
	/// <summary>The value of a hand both ways: <c>first</c> counts every ace as 1, <c>second</c> one ace as 11.</summary>
	public struct HandValue
	{
		public readonly int first;
		public readonly int second;

		public HandValue(int first, int second)
		{
			this.first = first;
			this.second = second;
		}
	}

	public static HandValue GetHandValue(Card[] cards)
	{
		BlackJackHand hand = new BlackJackHand();
		hand.Cards = Array.ConvertAll(cards, card => card.Data);

		return new HandValue(hand.LowValue, hand.HighValue);
	}
}
