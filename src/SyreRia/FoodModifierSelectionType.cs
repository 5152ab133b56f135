namespace SyreRia
{
    public enum FoodModifierSelectionType
    {
        RADIO,
        CHECKBOX
    }
}
