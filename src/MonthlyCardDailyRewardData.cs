/// <summary>
/// One monthly card daily reward entry: a title, an order and a type. It holds up to five item
/// references, each paired with the amount field of the same number.
/// </summary>
public class MonthlyCardDailyRewardData
{
    public long id;

    public string title;

    public int order;

    public int type;

    public ItemData bonus_1;

    public int bonusAmount_1;

    public ItemData bonus_2;

    public int bonusAmount_2;

    public ItemData bonus_3;

    public int bonusAmount_3;

    public ItemData bonus_4;

    public int bonusAmount_4;

    public ItemData bonus_5;

    public int bonusAmount_5;
}
