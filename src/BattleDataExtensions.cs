/*
 * Picks at most one supply item for a battle. Eight weights read from the battle data go to
 * D100.GetIndex, and the index it returns selects one of seven item ids, which is granted once.
 */
using Packet;

public static class BattleDataExtensions
{
	public static ItemAmount[] GetBattleItems(this BattleData battleData)
	{
		int noDropPrSupply = battleData.noDropPrSupply;
		int hpRecoverPr = battleData.hpRecoverPr;
		int spRecoverPr = battleData.spRecoverPr;
		int atkUpPr = battleData.atkUpPr;
		int defUpPr = battleData.defUpPr;
		int specialPr = battleData.specialPr1;
		int specialPr2 = battleData.specialPr2;
		int specialPr3 = battleData.specialPr3;
		int[] weights = new int[]
		{
			noDropPrSupply,
			hpRecoverPr,
			spRecoverPr,
			atkUpPr,
			defUpPr,
			specialPr,
			specialPr2,
			specialPr3
		};
		// Index 0 is the no-drop weight, so it falls to the default case and yields an empty
		// array. Any index outside 1 to 7 does the same.
		int index = D100.GetIndex(weights);
		switch (index)
		{
		case 1:
			return BattleDataExtensions.CreateDropItem(battleData.hpRecoverId);
		case 2:
			return BattleDataExtensions.CreateDropItem(battleData.spRecoverId);
		case 3:
			return BattleDataExtensions.CreateDropItem(battleData.atkUpId);
		case 4:
			return BattleDataExtensions.CreateDropItem(battleData.defUpId);
		case 5:
			return BattleDataExtensions.CreateDropItem(battleData.specialId1);
		case 6:
			return BattleDataExtensions.CreateDropItem(battleData.specialId2);
		case 7:
			return BattleDataExtensions.CreateDropItem(battleData.specialId3);
		default:
			return new ItemAmount[0];
		}
	}

	/// <summary>
	/// Always returns a single entry with amount 1, and the item's id is the only value taken from
	/// the item.
	/// </summary>
	private static ItemAmount[] CreateDropItem(ItemData itemData)
	{
		return new ItemAmount[]
		{
			new ItemAmount
			{
				itemId = itemData.id,
				amount = 1
			}
		};
	}
}
