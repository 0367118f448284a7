/*
 * Fills one bingo link-reward entry: it clears its widgets, then shows the completion stamp when
 * the current bingo's link count has reached this reward's link threshold. It writes the title
 * from a game-text template and fills icon, amount and slice-marker slots from the reward group.
 * The main view passed in is kept and used to load each reward icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class BingoLinkBonusGroup : MonoBehaviour {

	InfiniteBingoView view;

	[Tooltip("完成蓋章")]
	public UISprite complete;
	[Tooltip("主標題")]
	public UILabel titleCount;
	[Tooltip("道具icon")]
	public UITexture[] itemIcon;
	[Tooltip("道具數量")]
	public UILabel[] itemCount;
	[Tooltip("碎片圖示")]
	public UISprite[] itemSlice;

	public void SetIcon(InfiniteBigonLinkRewardData RewardData, InfiniteBingoView mainView){

		CleanIcon();
		
		// With no main view, the entry stays in the cleared state CleanIcon just left.
		if(mainView == null)
			return;
		view = mainView;
		
		if(complete != null)
		{
			// For example, linkCount 3 against a reward link of 3 shows the stamp, while linkCount
			// 2 hides it.
			int linkCount = TeldatiaModuleManager.dataModule.infiniteService.GetBingoData(view.ViewBingoIdNow).linkCount;
			complete.gameObject.SetActive(linkCount >= RewardData.link);
		}
		
		if(titleCount != null)
		{
			titleCount.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("INFINITE_FINISH_LINK_COUNT"), RewardData.link.ToString());
		}
		
		InfiniteBigonLinkRewardData View = RewardData;
		
		//--- SET ItemIcon
		if(View.rewardGroup.Length <= itemIcon.Length 
		   || View.rewardGroup.Length <= itemCount.Length){
			
			// Slots are filled in order from index 0, and any slot past the reward count stays
			// hidden from CleanIcon.
			for(int t = 0; t < View.rewardGroup.Length; t++)
			{
				itemIcon[t].gameObject.SetActive(true);
				view.SetRewardIcon(View.rewardGroup[t].item.spriteName, itemIcon[t]);
				
				itemCount[t].text = (View.rewardGroup[t].amount.ToString());
				
				//碎片標記
				TeldatiaNGUITools.SetSliceIcon(itemSlice[t],View.rewardGroup[t].item);
			
			}
		}
	}
	
	/// <summary>
	/// Blanks the title, hides the stamp and every icon, and writes a single space into every count
	/// label before SetIcon refills them.
	/// </summary>
	void CleanIcon()
	{
		if(titleCount != null)
			titleCount.text = string.Empty;
		
		// Like titleCount, complete is optional.
		if(complete != null)
			complete.gameObject.SetActive(false);
        foreach (var i in itemIcon) {
            i.gameObject.SetActive (false);
        }
		foreach( var i in itemCount)
		{
			i.text = " ";
		}
	}
	
}
