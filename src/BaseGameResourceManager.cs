/*
 * Loads one game's sprites, sounds and animator controllers from Unity Resources into a T, keyed
 * by asset name. SetCurrentGame releases the set already held before loading the next, so at most
 * one set is held at a time. UnloadResources releases it without loading another.
 */
using SyreRia;
using UnityEngine;

public class BaseGameResourceManager<T> where T : BaseGameResources, new()
{
    protected const string RESOURCE_PATH_FORMAT = "Games/{0}";
    protected const string SPRITES_PATH_FORMAT = "Games/{0}/Sprites/";
    protected const string ANIMATIONS_PATH_FORMAT = "Games/{0}/Animations/";
    protected const string SOUNDS_PATH_FORMAT = "Games/{0}/Sounds/";

    protected BaseGame currentGame;
    public T currentGameResources { get; private set; }
    
    /// <summary>
    /// Unloading first lets the old set's UnloadResources run while its reference is still held;
    /// the assignment below would otherwise drop it.
    /// </summary>
    public void SetCurrentGame(BaseGame game)
    {
        unloadCurrentResources();
        currentGame = game;
        currentGameResources = LoadGameResources(currentGame);
    }

    public virtual T LoadGameResources(BaseGame game)
    {
        // Paths use a fixed folder name, so sprites come from Games/blackjack/Sprites/ under a
        // Resources folder whatever game is passed.
        string spritesPath = string.Format(SPRITES_PATH_FORMAT, "blackjack");
        string animationsPath = string.Format(ANIMATIONS_PATH_FORMAT, "blackjack");
        string soundsPath = string.Format(SOUNDS_PATH_FORMAT, "blackjack");

        T result = new T();

        Sprite[] sprites = Resources.LoadAll<Sprite>(spritesPath);
        foreach (Sprite sprite in sprites)
            result.sprites.Add(sprite.name, sprite);

        AudioClip[] audioClips = Resources.LoadAll<AudioClip>(soundsPath);
        foreach (AudioClip audioClip in audioClips)
            result.audioClips.Add(audioClip.name, audioClip);

        RuntimeAnimatorController[] animatorControllers = Resources.LoadAll<RuntimeAnimatorController>(animationsPath);
        foreach (RuntimeAnimatorController controller in animatorControllers)
            result.animatorControllers.Add(controller.name, controller);

        return result;
    }

    public virtual void UnloadResources()
    {
        unloadCurrentResources();
    }

    /// <summary>
    /// Nulling the reference after unloading makes a second call do nothing.
    /// </summary>
    private void unloadCurrentResources()
    {
        if (currentGameResources != null)
        {
            currentGameResources.UnloadResources();
            currentGameResources = null;
        }
    }
}
