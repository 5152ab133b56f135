using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The art, sounds and animator controllers of a game, by name, as its resource manager loaded them.
/// </summary>
public class BaseGameResources
{
    public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    public Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    public Dictionary<string, RuntimeAnimatorController> animatorControllers = new Dictionary<string, RuntimeAnimatorController>();

    public virtual void UnloadResources()
    {
        sprites.Clear();
        audioClips.Clear();
        animatorControllers.Clear();
    }
}
