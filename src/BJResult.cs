/*
 * Holds a game reference that subclasses can assign and callers can only read.
 */
using SyreRia;
using System.Xml.Serialization;

public class BJResult
{
    protected BJGame game;

    #region Public

    #region Data

    public BJGame Game
    {
        get { return game; }
    }

    #endregion // Data

    #endregion // Public
}
