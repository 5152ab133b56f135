namespace SyreRia
{
    public enum OrderType
    {
        DINEIN,
        TOGO
    }
}
