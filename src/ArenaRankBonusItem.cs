/*
 * Displays one row of a rank reward list. UpdateData reads the row's stored data, which may be
 * arena or infinite-mode ranking rewards, and shows up to itemIcons.Length reward items and the
 * rank range. Index is set by the list builder and picks a special icon sprite for the first rows.
 */
using UnityEngine;

public class ArenaRankBonusItem : UIGetSaveData
{
	public int Index { get; set; }

	[Tooltip("特殊圖示(皇冠)")]
	public UISprite specialIcon;
	[Tooltip("道具圖示列表")]
	public ItemObject[] itemIcons;
	[Tooltip("名次範圍")]
	public UILabel rankRange;
	[Tooltip("特殊圖示的SpriteName")]
	public string[] specialIconSpriteName;
	[Tooltip("名次範圍前後文字")]
	public UILabel rankRangeString;
	
	public override void ClearData()
	{
		specialIcon.gameObject.SetActive(false);
		
		foreach(ItemObject ob in itemIcons)
		{
			ob.gameObject.SetActive(false);
		}
		
		GUIModule.SetupText(rankRange, string.Empty);
	}
	
	public override void UpdateData()
	{
		if(saveObj is ArenaRankRewardData)
		{
			UpdateArenaData(GetData<ArenaRankRewardData>());
		}
		else if(saveObj is InfiniteRankData)
		{
			UpdateInfiniteData(GetData<InfiniteRankData>());
		}
		
		// A row gets the special icon only when its Index is below the sprite name count. With
		// three names, rows 0 to 2 show it and later rows hide it.
		if(specialIconSpriteName.Length > Index)
		{
			specialIcon.gameObject.SetActive(true);
			GUIModule.SetSprite(specialIcon, specialIconSpriteName[Index]);
		}
		else
		{
			specialIcon.gameObject.SetActive(false);
		}
	}
	
	private void UpdateArenaData(ArenaRankRewardData data)
	{
		if(data == null)
		{
			ClearData();
			return;
		}
		
		//update items
		for(int i=0; i<itemIcons.Length; i++)
		{
			// Icon slots past the end of the reward group are hidden. A two-item reward in a
			// four-slot row therefore leaves slots 2 and 3 off.
			if(data.itemGroup.Length <= i)
			{
				itemIcons[i].gameObject.SetActive(false);
				continue;
			}
			itemIcons[i].SetItem(data.itemGroup[i].item, data.itemGroup[i].amount);
		}
		
		//update rank range cotext
		if(data.rankStart == data.rankEnd)
		{
			// A single-place range, such as 1 to 1, shows just the number. Wider ranges use the
			// ARENA_RANK_RANGE text filled with the start and end ranks.
			GUIModule.SetupText(rankRange, data.rankStart.ToString());
		}
		else
		{
			string rankRangeText = TeldatiaModuleManager.dataModule.GetGameText("ARENA_RANK_RANGE", data.rankStart, data.rankEnd);
			GUIModule.SetupText(rankRange, rankRangeText);
		}
	}
	
	private void UpdateInfiniteData(InfiniteRankData data)
	{
		if(data == null)
		{
			ClearData();
			return;
		}
		
		//update items
		for(int i=0; i<itemIcons.Length; i++)
		{
			// Uses the same slot and range rules as the arena branch, but reads rewardGroup
			// instead of itemGroup.
			if(data.rewardGroup.Length <= i)
			{
				itemIcons[i].gameObject.SetActive(false);
				continue;
			}
			itemIcons[i].SetItem(data.rewardGroup[i].item, data.rewardGroup[i].amount);
		}
		
		//update rank range cotext
		if(data.rankStart == data.rankEnd)
		{
			GUIModule.SetupText(rankRange, data.rankStart.ToString());
		}
		else
		{
			string rankRangeText = TeldatiaModuleManager.dataModule.GetGameText("ARENA_RANK_RANGE", data.rankStart, data.rankEnd);
			GUIModule.SetupText(rankRange, rankRangeText);
		}
	}
}
