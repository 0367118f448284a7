/// <summary>
/// ItemData.lockType of equipment: the job that may wear it (as Constants.ItemDataLockType).
/// </summary>
public enum ED_EQUIP_LOCK_TYPE
{
    NONE = 0,
    SWORD = 1,
    ARCHER = 2,
    MAGIC = 3,
}
