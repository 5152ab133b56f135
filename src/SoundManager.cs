using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the blackjack game's sounds, found by name among the current game's sounds
/// (Games/blackjack/Sounds/). The methods that others wait on return the clip's length.
/// </summary>
public class SoundManager
{
    private const string WELCOME_SOUND = "welcome";
    private const string BET_UP_SOUND = "bet-up";
    private const string BET_DOWN_SOUND = "bet-down";
    private const string CASH_IN_SOUND = "cash-in";
    private const string SPIN_FOR_REWARD_SOUND = "spin-for-reward";
    private const string JACKPOT_WIN_SOUND = "jackpot-win";
    private const string JACKPOT_LOSE_SOUND = "jackpot-lose";
    private const string WON_SOUND = "won";
    private const string DOUBLE_DOWN_SOUND_PREFIX = "double-down-";
    private const string PLAYER_VALUE_SOUND_FORMAT = "player-{0}";
    private const string PLAYER_SOFT_VALUE_SOUND_FORMAT = "player-{0}-or-{1}";
    private const string DEALER_VALUE_SOUND_FORMAT = "dealer-{0}";
    private const string DEALER_SOFT_VALUE_SOUND_FORMAT = "dealer-{0}-or-{1}";

    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
                instance = new SoundManager();
            return instance;
        }
    }

    public void PlayWelcomeSound()
    {
        play(WELCOME_SOUND);
    }

    public void PlayBetUpSound()
    {
        play(BET_UP_SOUND);
    }

    public void PlayBetDownSound()
    {
        play(BET_DOWN_SOUND);
    }

    public void PlayCashInSound()
    {
        play(CASH_IN_SOUND);
    }

    public void PlaySpinForRewardSound()
    {
        play(SPIN_FOR_REWARD_SOUND);
    }

    public void PlayJackpotEndSound(double winAmount)
    {
        play(winAmount > 0 ? JACKPOT_WIN_SOUND : JACKPOT_LOSE_SOUND);
    }

    public void PlayWonSound()
    {
        play(WON_SOUND);
    }

    public float PlayRandomDoubleDownSound()
    {
        GameResources resources = GameResourceManager.Instance.currentGameResources;
        if (resources == null)
            return 0f;

        AudioClip[] clips = resources.audioClips.Where(pair => pair.Key.StartsWith(DOUBLE_DOWN_SOUND_PREFIX)).Select(pair => pair.Value).ToArray();
        if (clips.Length == 0)
            return 0f;

        return play(clips[Random.Range(0, clips.Length)]);
    }

    public float PlayHandValueSound(int lowValue, int highValue, bool dealer)
    {
        return play(string.Format(dealer ? DEALER_SOFT_VALUE_SOUND_FORMAT : PLAYER_SOFT_VALUE_SOUND_FORMAT, lowValue, highValue));
    }

    public float PlayHandValueSound(int value, bool dealer)
    {
        return play(string.Format(dealer ? DEALER_VALUE_SOUND_FORMAT : PLAYER_VALUE_SOUND_FORMAT, value));
    }

    private float play(string name)
    {
        GameResources resources = GameResourceManager.Instance.currentGameResources;
        AudioClip clip;
        if (resources == null || !resources.audioClips.TryGetValue(name, out clip))
            return 0f;

        return play(clip);
    }

    private float play(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
        return clip.length;
    }
}
