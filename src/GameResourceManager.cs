/// <summary>
/// Loads the resources of the current game (see BaseGameResourceManager).
/// </summary>
public class GameResourceManager : BaseGameResourceManager<GameResources>
{
    private static GameResourceManager instance;

    public static GameResourceManager Instance
    {
        get
        {
            if (instance == null)
                instance = new GameResourceManager();
            return instance;
        }
    }
}
