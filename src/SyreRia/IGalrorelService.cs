namespace SyreRia
{
    /// <summary>
    /// A service of the application: initialized once the services exist, cleared when it's done with.
    /// </summary>
    public interface IGalrorelService
    {
        void Initialize();

        void Clear();
    }
}
