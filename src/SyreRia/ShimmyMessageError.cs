namespace SyreRia
{
    /// <summary>
    /// The error codes of the card reader's messages; 0 is a message without a code.
    /// </summary>
    public enum ShimmyMessageError
    {
        CheckProcessing = 1
    }
}
