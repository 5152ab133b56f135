namespace SyreRia
{
    /// <summary>An item of an OptimizedScrollView.</summary>
    public class ScrollViewItem : BaseMonoBehaviour
    {
    }
}
