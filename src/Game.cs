/*
 * Extends BaseGame with a rules config created at construction and exposed as a read-only
 * reference.
 */
using SyreRia;
using UnityEngine;
using System.Xml.Serialization;

public class Game : BaseGame
{
    GameConfig config;

    public Game():base()
    {
        config = new GameConfig();
    }

    public GameConfig Config
    {
        get { return config; }
    }
}
