namespace SyreRia
{
    /// <summary>
    /// A flow of the screen itself (welcome, account and registration flows).
    /// </summary>
    public abstract class AbstractScreenFlow : AbstractFlow
    {
    }
}
