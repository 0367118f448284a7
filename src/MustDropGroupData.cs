/// <summary>
/// One item and amount listed under a drop group number.
/// </summary>
public class MustDropGroupData
{
    public int group;

    public ItemData dropItem;

    public int amount;
}
