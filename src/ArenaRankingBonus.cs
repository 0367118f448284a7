/*
 * Builds the arena rank reward list once in Start, creating one row per reward entry from the
 * arena service under the grid. It shows a loading animation that closes a second later. Half a
 * second after the build, and again whenever the component is re-enabled, it moves a player marker
 * onto the row for the player's current ranking. The self button scrolls the list to that marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ArenaRankingBonus : MonoBehaviour 
{
	[Tooltip("玩家目前排名標示")]
	public GameObject PlayerPosition;
	[Tooltip("排名上下限")]
	public UILabel[] rankUpDown;
	[Tooltip("排名排序用的Grid")]
	public UIGrid rankListGrid;
	[Tooltip("排名列表Prefab")]
	public GameObject rankPrefab;
	[Tooltip("拖曳列表用元件")]
	public UIScrollView scrollView;
	[Tooltip("玩家目前排名按鈕")]
	public UIButton SelfButton;
	
	/// <summary>
	/// Guards OnEnable, which Unity calls before Start. Without this flag, the first enable would
	/// look up rows that do not exist yet.
	/// </summary>
	private bool isListReady = false;
	
	private int playerRank;
	private List<GameObject> rankList = new List<GameObject>();
	private DataModule dataModuleCache;
	private DataModule dataModule
	{
		get
		{
			if(dataModuleCache == null)
				dataModuleCache = TeldatiaModuleManager.dataModule;
			return dataModuleCache;
		}
	}
	
	void Start ()
	{
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		ArenaRankRewardData[] arenaRewards = dataModule.arenaService.GetRankingDatas();
		if(rankListGrid != null)
		{
			rankListGrid.sorting = UIGrid.Sorting.Alphabetic;
			
			for(int i = 0; i < arenaRewards.Length; i++)
			{
				// Row names get a three-digit index prefix, so row 2 becomes 002_ and sorts before
				// 010_ under the grid's alphabetic sorting.
				GameObject rankItem = NGUITools.AddChild(rankListGrid.gameObject, rankPrefab);
				
				//get rank bonus item component, and set Index (for special icon idx)
				ArenaRankBonusItem result = rankItem.GetComponent<ArenaRankBonusItem>();
				if(result != null)
				{
					result.Index = i;
				}
				
				//change name to indirect array add sort order
				rankItem.name = string.Format("{0:000}_{1}", i, rankItem.name);
				UISaveData uiSaveData = rankItem.GetComponent<UISaveData>();
				if(uiSaveData == null)
				{
					//add save data component
					uiSaveData = rankItem.AddComponent<UISaveData>();
				}
				uiSaveData.SetData(arenaRewards[i]);
				//add list
				rankList.Add(rankItem);
			}
			rankPrefab.SetActive(false);
			rankListGrid.Reposition();
		}

        if (SelfButton != null)
        {
            EventDelegate.Add(SelfButton.onClick, OnSelfClick);
        }

        StartCoroutine(DelayCloseLoading());
        
        isListReady = true;
        // Invoke delays the marker lookup by half a second after the rows are laid out. The arena
        // info reply then sets the marker's y to match its row.
        Invoke("SetupPlayerPosition", 0.5f);
    }

	public void OnEnable ()
	{
		if(PlayerPosition != null && isListReady)
		{
			SetupPlayerPosition();
		}
	}

	void SetupPlayerPosition()
	{
		dataModule.arenaService.GetArenaInfo((object _resPacket) =>
      	    {
   		        Packet.ArenaInfoInitPacketRes arenaInfoRes = _resPacket as Packet.ArenaInfoInitPacketRes;
   		        playerRank = arenaInfoRes.nowRanking;
   		        int posIdx = FindRankingIndex(arenaInfoRes.nowRanking);
   		        float yPos = (rankList[posIdx-1]).transform.position.y;
   		        PlayerPosition.transform.position = new Vector3(PlayerPosition.transform.position.x, yPos, PlayerPosition.transform.position.z);
      	    });
	}

	/// <summary>
	/// Returns the one-based index of the first range that contains the rank. When no range does,
	/// it returns the entry count, which selects the last row.
	/// </summary>
	int FindRankingIndex(int nowRanking)
	{
		ArenaRankRewardData[] arenaRewards = dataModule.arenaService.GetRankingDatas();
		for(int i=0; i<arenaRewards.Count(); i++)
		{
			if(arenaRewards[i].rankStart <= nowRanking &&
			   arenaRewards[i].rankEnd >= nowRanking)
			{
				return i+1;
			}
		}
		
		return arenaRewards.Count();
	}

	IEnumerator DelayCloseLoading()
	{
		yield return new WaitForSeconds(1f);
		LoadingAnimation.Close();
	}

	public void OnSelfClick()
	{
		if(PlayerPosition != null)
		{
			scrollView.DisableSpring();
			// Moves the list by the vertical distance from the marker to this object, after
			// stopping any running spring animation.
			scrollView.MoveAbsolute(new Vector3(0f, gameObject.transform.position.y - PlayerPosition.transform.position.y, 0f));
		}
	}
}
