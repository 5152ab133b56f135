namespace SyreRia
{
    /// <summary>
    /// The point of access to the platform: GALROREL.I is the running application with its services.
    /// </summary>
    public static class GALROREL
    {
        private static GALRORELApplication instance;

        public static GALRORELApplication I
        {
            get { return instance; }
            internal set { instance = value; }
        }
    }
}
