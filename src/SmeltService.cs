/*
 * Answers recipe queries over the CompositeData table: which open recipes yield a given item or
 * product type, and whether the player can currently afford any recipe for an item. The table is
 * loaded into compositeDatas on the first query and reused after that. Both lookups keep only rows
 * whose open flag is 1.
 */
using System.Collections.Generic;
using System.Linq;

public class SmeltService : ServiceBase, ISmeltService
{
	private List<CompositeData> compositeDatas = new List<CompositeData>();

	public List<CompositeData> GetCompositeDatasByItemId(long itemId)
	{
		// An empty cache also triggers a load, so an empty source table is reloaded on every call.
		if (compositeDatas == null || compositeDatas.Count <= 0)
		{
			compositeDatas = base.dataModule.LoadSourceData<CompositeData>().ToList();
		}
		return compositeDatas.Where((CompositeData x) => x.product.id == itemId && x.open == 1).ToList();
	}

	public List<CompositeData> GetCompositeDatasByProductType(int productType)
	{
		if (compositeDatas == null || compositeDatas.Count <= 0)
		{
			compositeDatas = base.dataModule.LoadSourceData<CompositeData>().ToList();
		}
		return compositeDatas.Where((CompositeData x) => x.productType == productType && x.open == 1).ToList();
	}

	/// <summary>
	/// Returns true for the first recipe whose materials, ECoin and Money all cover its costs. Any
	/// shortfall moves on to the next recipe.
	/// </summary>
	public bool IsThisItemCanComposite(long itemId)
	{
		List<CompositeData> compositeDatasByItemId = GetCompositeDatasByItemId(itemId);
		if (compositeDatasByItemId.Count <= 0)
		{
			return false;
		}
		IBagService bagService = base.dataModule.bagService;
		// Currency is read once before the loop and shared by every recipe check.
		int eCoin = TeldatiaModuleManager.dataModule.playerService.ECoin;
		int money = TeldatiaModuleManager.dataModule.playerService.Money;
		for (int i = 0; i < compositeDatasByItemId.Count; i++)
		{
			CompositeData compositeData = compositeDatasByItemId[i];
			// A recipe with all three material slots null ends the search with false, even if
			// later recipes would pass.
			if (compositeData.material1 == null && compositeData.material2 == null && compositeData.material3 == null)
			{
				return false;
			}
			if (compositeData.material1 != null)
			{
				Packet.Pack pack = bagService.FindByItemId(compositeData.material1.id);
				if (pack.amount < compositeData.amount1)
				{
					continue;
				}
			}
			if (compositeData.material2 != null)
			{
				Packet.Pack pack2 = bagService.FindByItemId(compositeData.material2.id);
				if (pack2.amount < compositeData.amount2)
				{
					continue;
				}
			}
			if (compositeData.material3 != null)
			{
				Packet.Pack pack3 = bagService.FindByItemId(compositeData.material3.id);
				if (pack3.amount < compositeData.amount3)
				{
					continue;
				}
			}
			if (eCoin < compositeData.costECoin)
			{
				continue;
			}
			if (money < compositeData.costCoin)
			{
				continue;
			}
			return true;
		}
		return false;
	}
}
