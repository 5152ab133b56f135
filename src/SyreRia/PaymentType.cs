namespace SyreRia
{
    /// <summary>
    /// How an order is paid. PAPI's addcheck takes the number, the other calls the name.
    /// </summary>
    public enum PaymentType
    {
        FREEWAY = 0,
        OPENCHECK = 1,
        ADDCHECK = 2
    }
}
