/// <summary>
/// CompositeData.productType values (see Constants.CompositeProductType).
/// </summary>
public enum ProductType
{
    GEM = 1,
    EQUIP_EVOLVE_CRYSTAL = 2,
    EXP_ITEM = 3,
}
