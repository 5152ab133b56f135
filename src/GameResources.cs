using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The blackjack game's resources: its prefabs (loaded on first use from the game's Prefabs folder) and its sprites.
/// </summary>
public class GameResources : BaseGameResources
{
    private const string PREFABS_PATH = "Games/blackjack/Prefabs/";
    private const string SPRITES_PATH = "Games/blackjack/Sprites/";

    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public T GetPrefabByName<T>(string name) where T : Component
    {
        GameObject prefab = GetPrefabByName(name);
        return prefab != null ? prefab.GetComponent<T>() : null;
    }

    public GameObject GetPrefabByName(string name)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(name, out prefab))
        {
            prefab = Resources.Load<GameObject>(PREFABS_PATH + name);
            if (prefab == null)
                Debug.LogError("GameResources: no prefab " + name);
            prefabs[name] = prefab;
        }
        return prefab;
    }

    public Sprite GetSpriteByName(string name)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(name, out sprite))
        {
            sprite = Resources.Load<Sprite>(SPRITES_PATH + name);
            if (sprite != null)
                sprites.Add(name, sprite);
        }
        return sprite;
    }

    /// <summary>
    /// The sprites whose names start with the prefix, in their numbers' order ("icon-2" before "icon-10").
    /// </summary>
    public Sprite[] GetSpritesStartingWithName(string prefix)
    {
        return sprites.Where(pair => pair.Key.StartsWith(prefix))
            .OrderBy(pair => pair.Key.Length).ThenBy(pair => pair.Key, System.StringComparer.Ordinal)
            .Select(pair => pair.Value).ToArray();
    }

    public override void UnloadResources()
    {
        base.UnloadResources();
        prefabs.Clear();
    }
}
