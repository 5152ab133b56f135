public enum HandActionType
{
}
