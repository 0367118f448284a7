/// <summary>
/// Package types used by the button scripts; None is -1, so SmallMoneyGodPackage_Type is 0.
/// </summary>
public class PackageSystemEnum
{
    public enum ePackageSystemType
    {
        None = -1,
        SmallMoneyGodPackage_Type,
        Material_TypePackage_Type,
        LevelUpdatePackage_Type,
        WeeklyPackage_Type,
        ConsumptionReturn_Type,
        GrowingUpPackage_Type,
        MAX
    }
}
