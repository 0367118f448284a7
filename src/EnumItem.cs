/// <summary>
/// ItemData.type values that GUIModule filters the bag by (see Constants.ItemType).
/// </summary>
public enum EnumItem
{
    Equip = 8,
}
