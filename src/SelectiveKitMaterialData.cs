/// <summary>
/// A material kit with group and item amount, priced in a referenced currency item.
/// </summary>
public class SelectiveKitMaterialData
{
    public long id;

    public int group;

    public string name;

    public int itemAmount;

    public ItemData currencyItem;

    public int price;
}
