/*
 * Adds a read-only client action to the game data held by BJResult.
 */
using SyreRia;
using System.Xml.Serialization;

public class BJActionResult : BJResult
{
    BJClientAction clientAction;

    public BJClientAction ClientAction
    {
        get { return clientAction; }
    }
}
