// Part of the stand-in servers: the blackjack round (the real game server deals and settles it): a round per account,
// dealt from a shoe of the game's decks shuffled at random, played by the rules of the game's config in games.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    /// <summary>A hand of a seat: its cards, its bet in units, and how it ended.</summary>
    public sealed class BlackjackHand
    {
        public List<string> Cards = new List<string>();
        public int Bet, SplitCounter, TokensWon, RewardPointsWon;
        public bool DoubledDown, Done;
        public string OverState;
    }

    /// <summary>An account's round: the seats that bet, in the order of the tables, and the dealer's cards (the hole
    /// card first).</summary>
    public sealed class BlackjackRound
    {
        public long Id;
        public int Game;
        public bool Finished, Premium, Credits;
        public List<string> Dealer = new List<string>();
        public List<List<BlackjackHand>> Seats = new List<List<BlackjackHand>>();
    }

    public sealed partial class StandInServer
    {
        /// <summary>A seat has two hand slots on the table: one split a seat.</summary>
        const int MaxSplitCount = 1;
        static readonly Random Shuffler = new Random();
        readonly List<string> stacked = new List<string>();

        /// <summary>The next cards any round draws, in this order (card codes such as "SA", "H10"), before its shoe.</summary>
        public void StackShoe(params string[] cards)
        {
            lock (gate) stacked.AddRange(cards);
        }

        void RouteBlackjack()
        {
            Route("/client/game/blackjack/start", StartRound);
            Route("/client/game/blackjack/action", RoundAction);
        }

        /// <summary>Takes the stakes of the bets (one a table, in units of the ladder), counts the round, deals and
        /// settles at once when nothing is left to play. A round still open is given up.</summary>
        object StartRound(Call c)
        {
            Account account = Authorized(c);
            JObject game = Game(c.Required("code"));
            JObject config = (JObject)game["config"];
            int[] ladder = config["betAmounts"].ToObject<int[]>();
            int[] bets = c.Required("bets").Split(',').Select(b => int.TryParse(b, out int v) ? v : -1).ToArray();
            if (bets.Any(b => !ladder.Contains(b)) || bets.All(b => b == 0)) throw new ApiError("Invalid bets.");
            var round = new BlackjackRound
            {
                Id = (account.Round?.Id ?? 0) + 1, Game = (int)game["id"], Premium = ((string)game["code"]).EndsWith("-pp"),
                Credits = InCredits((string)game["code"])
            };
            Stake(account, bets.Sum() * (int)config["baseBet"], round);
            account.Round = round;
            GameProgress progress = account.Progress(round.Game);
            progress.JackpotProgress += bets.Sum();
            progress.InterstitialsProgress++;

            if (account.Shoe.Count < (int)config["decksCount"] * 13) account.Shoe = Shuffled((int)config["decksCount"]);
            foreach (int bet in bets.Where(b => b > 0)) round.Seats.Add(new List<BlackjackHand> { new BlackjackHand { Bet = bet } });
            for (int i = 0; i < 2; i++)
            {
                foreach (List<BlackjackHand> seat in round.Seats) seat[0].Cards.Add(Draw(account));
                round.Dealer.Add(Draw(account));
            }
            foreach (BlackjackHand hand in Hands(round)) hand.Done = Value(hand.Cards) == 21;
            if (IsNatural(round.Dealer)) Settle(account, round, config);
            else Next(account, round, config);
            return RoundAnswer(account, round, null);
        }

        /// <summary>HIT, STAND, DOUBLE_DOWN or SPLIT of the current hand (seatIndex, handIndex) of the open round.</summary>
        object RoundAction(Call c)
        {
            Account account = Authorized(c);
            JObject config = (JObject)Game(c.Required("code"))["config"];
            BlackjackRound round = account.Round;
            if (round == null || round.Finished || (c.Str("resultId") != null && c.Str("resultId") != round.Id.ToString()))
                throw new ApiError("This round is over.");
            int seatIndex = int.Parse(c.Required("seatIndex")), handIndex = int.Parse(c.Required("handIndex"));
            BlackjackHand hand = Current(round);
            if (seatIndex >= round.Seats.Count || handIndex >= round.Seats[seatIndex].Count || round.Seats[seatIndex][handIndex] != hand)
                throw new ApiError("It is not this hand's turn.");
            string type = c.Required("type");
            int stake = hand.Bet * (int)config["baseBet"];
            switch (type)
            {
                case "HIT":
                    hand.Cards.Add(Draw(account));
                    hand.Done = Value(hand.Cards) >= 21;
                    break;
                case "STAND":
                    hand.Done = true;
                    break;
                case "DOUBLE_DOWN":
                    int value = Value(hand.Cards);
                    if (hand.Cards.Count != 2 || (hand.SplitCounter > 0 && !(bool)config["doubleAfterSplit"])
                        || value < (int)config["doubleStartMin"] || value > (int)config["doubleStartMax"])
                        throw new ApiError("This hand can't be doubled.");
                    Stake(account, stake, round);
                    hand.Bet *= 2;
                    hand.DoubledDown = hand.Done = true;
                    hand.Cards.Add(Draw(account));
                    break;
                case "SPLIT":
                    List<BlackjackHand> seat = round.Seats[seatIndex];
                    if (hand.Cards.Count != 2 || CardValue(hand.Cards[0]) != CardValue(hand.Cards[1]) || hand.SplitCounter >= MaxSplitCount)
                        throw new ApiError("This hand can't be split.");
                    Stake(account, stake, round);
                    var second = new BlackjackHand { Bet = hand.Bet, SplitCounter = hand.SplitCounter + 1 };
                    second.Cards.Add(hand.Cards[1]);
                    hand.Cards.RemoveAt(1);
                    hand.SplitCounter++;
                    seat.Insert(handIndex + 1, second);
                    bool aces = CardValue(hand.Cards[0]) == 11 && !(bool)config["hitSplitAces"];
                    foreach (BlackjackHand split in new[] { hand, second })
                    {
                        split.Cards.Add(Draw(account));
                        split.Done = aces || Value(split.Cards) == 21;
                    }
                    break;
                default:
                    throw new ApiError("Unknown action " + type);
            }
            Next(account, round, config);
            return RoundAnswer(account, round, new { type, seatIndex, handIndex });
        }

        /// <summary>The stake taken from the premium pass's tokens in a premium game (a code ending in -pp), from the
        /// credits in a game served in credits, or from the tokens.</summary>
        void Stake(Account account, int amount, BlackjackRound round)
        {
            if (!round.Premium && round.Credits)
            {
                if (account.Credits < amount) throw new ApiError("Not enough credits.");
                account.Credits -= amount;
                return;
            }
            if ((round.Premium ? account.PremiumTokens : account.Tokens) < amount) throw new ApiError("Not enough tokens.");
            if (round.Premium) account.PremiumTokens -= amount;
            else account.Tokens -= amount;
        }

        static List<string> Shuffled(int decks)
        {
            List<string> shoe = (from d in Enumerable.Range(0, decks) from s in "SHDC"
                                 from r in new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" } select s + r).ToList();
            for (int i = shoe.Count - 1; i > 0; i--)
            {
                int j = Shuffler.Next(i + 1);
                string card = shoe[i];
                shoe[i] = shoe[j];
                shoe[j] = card;
            }
            return shoe;
        }

        string Draw(Account account)
        {
            List<string> from = stacked.Count > 0 ? stacked : account.Shoe;
            if (from.Count == 0) account.Shoe = from = Shuffled(1);
            string card = from[0];
            from.RemoveAt(0);
            return card;
        }

        static int CardValue(string card)
        {
            string rank = card.Substring(1);
            return rank == "A" ? 11 : int.TryParse(rank, out int v) ? v : 10;
        }

        /// <summary>The best total: aces count 11 while that doesn't bust.</summary>
        static int Value(List<string> cards) { return Totals(cards).Item1; }

        /// <summary>The best total, and whether an ace counts 11 in it (a soft total).</summary>
        static Tuple<int, bool> Totals(List<string> cards)
        {
            int total = cards.Sum(CardValue), aces = cards.Count(card => CardValue(card) == 11);
            for (; total > 21 && aces > 0; aces--) total -= 10;
            return Tuple.Create(total, aces > 0);
        }

        static bool IsNatural(List<string> cards) { return cards.Count == 2 && Value(cards) == 21; }

        static IEnumerable<BlackjackHand> Hands(BlackjackRound round) { return round.Seats.SelectMany(s => s); }

        static BlackjackHand Current(BlackjackRound round) { return Hands(round).FirstOrDefault(h => !h.Done); }

        /// <summary>When every hand is done, the dealer plays (unless no hand is left that the dealer's total decides)
        /// and the round is settled.</summary>
        void Next(Account account, BlackjackRound round, JObject config)
        {
            if (Current(round) != null) return;
            if (Hands(round).Any(h => Value(h.Cards) <= 21 && !(IsNatural(h.Cards) && h.SplitCounter == 0)))
            {
                bool hitSoft17 = (string)config["dealerSoft17Action"] == "HIT";
                for (var t = Totals(round.Dealer); t.Item1 < 17 || (t.Item1 == 17 && t.Item2 && hitSoft17); t = Totals(round.Dealer))
                    round.Dealer.Add(Draw(account));
            }
            Settle(account, round, config);
        }

        /// <summary>Each hand against the dealer: a natural wins blackjackWin, a higher total (or a dealer bust) scoreWin, a
        /// tie pushWin, each × the hand's bet (tokens of the stake, reward points a unit); the account is credited.</summary>
        void Settle(Account account, BlackjackRound round, JObject config)
        {
            int dealer = Value(round.Dealer), baseBet = (int)config["baseBet"];
            bool dealerNatural = IsNatural(round.Dealer);
            foreach (BlackjackHand hand in Hands(round))
            {
                int value = Value(hand.Cards);
                bool natural = IsNatural(hand.Cards) && hand.SplitCounter == 0;
                string win = value > 21 || (dealerNatural && !natural) ? null
                    : natural && !dealerNatural ? "blackjackWin"
                    : natural || value == dealer ? "pushWin"
                    : dealer > 21 || value > dealer ? "scoreWin" : null;
                hand.Done = true;
                hand.OverState = win == null ? "LOSE" : win == "pushWin" ? "PUSH" : "WIN";
                if (win == null) continue;
                hand.TokensWon = (int)Math.Round((double)config[win]["tokens"] * hand.Bet * baseBet);
                hand.RewardPointsWon = (int)Math.Round((double)config[win]["rewardPoints"] * hand.Bet);
                if (round.Premium)
                {
                    account.PremiumTokens += hand.TokensWon;
                    account.PremiumPoints += hand.RewardPointsWon;
                    continue;
                }
                if (round.Credits) account.Credits += hand.TokensWon;
                else account.Tokens += hand.TokensWon;
                account.RewardPoints += hand.RewardPointsWon;
            }
            round.Finished = true;
        }

        static string State(List<string> cards, int splitCounter)
        {
            int value = Value(cards);
            return value > 21 ? "BUST" : value < 21 ? "ACTIVE" : cards.Count == 2 && splitCounter == 0 ? "BLACKJACK" : "TWENTY_ONE";
        }

        /// <summary>The round's answer: the whole game state, the balances, the game's progress and the jackpot.</summary>
        object RoundAnswer(Account account, BlackjackRound round, object clientAction)
        {
            var game = new
            {
                state = round.Finished ? "FINISHED" : "PLAYER_TURN",
                dealerHand = new { cards = round.Dealer, value = Value(round.Dealer), state = State(round.Dealer, 0) },
                seats = round.Seats.Select(seat => new
                {
                    hands = seat.Select(h => new
                    {
                        cards = h.Cards,
                        value = Value(h.Cards),
                        state = State(h.Cards, h.SplitCounter),
                        bet = h.Bet,
                        splitCounter = h.SplitCounter,
                        maxSplitCount = MaxSplitCount,
                        doubledDown = h.DoubledDown,
                        overState = h.OverState,
                        tokensWon = h.TokensWon,
                        rewardPointsWon = h.RewardPointsWon
                    })
                })
            };
            return new
            {
                resultId = round.Id,
                client = account.Client(),
                clientGame = account.Progress(round.Game).ClientGame(),
                clientPPGame = account.PremiumPass(round.Game),
                jackpotInfo = JackpotInfo(),
                result = new { clientAction, game }
            };
        }
    }
}
