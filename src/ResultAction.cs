public enum ResultAction
{
}
