/// <summary>
/// Row pairing a product ItemData and amount with three material ItemData and amount slots, two
/// coin costs and flags.
/// </summary>
public class CompositeData
{
    public long id;

    public ItemData product;

    public int productAmount;

    public ItemData material1;

    public int amount1;

    public ItemData material2;

    public int amount2;

    public ItemData material3;

    public int amount3;

    public int costCoin;

    public int costECoin;

    public int open;

    public int productType;
}
