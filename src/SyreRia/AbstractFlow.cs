namespace SyreRia
{
    /// <summary>
    /// A chain of popups run by the FlowService: started afresh or restored after a flow that interrupted it.
    /// </summary>
    public abstract class AbstractFlow
    {
        public abstract void Start(bool restore);

        public abstract void Terminate();
    }
}
