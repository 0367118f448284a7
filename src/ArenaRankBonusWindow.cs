/*
 * Pop-up window that lists arena rank rewards. OpenByScene resets the scroll view, opens the
 * window, destroys rows left from any earlier opening and builds one row per reward entry from the
 * arena service. It then closes the loading animation one second later and, half a second later,
 * moves the player marker onto the row that matches the player's current ranking. The self button
 * scrolls the list to that marker, and the close button resets the scroll before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ArenaRankBonusWindow : FrontView
{
    public UIButton closeButton;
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
    [Tooltip("目前排名")]
    public UILabel currentRank;
	
	/// <summary>
	/// Set only after rows are built, so OnEnable repositions the marker only once rankList has
	/// rows to look up.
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

    public void OpenByScene()
    {
        if (scrollView != null)
        {
            scrollView.transform.localPosition = Vector3.zero;
            if (scrollView.panel != null)
            {
                scrollView.panel.clipOffset = Vector2.zero;
            }
        }
        Open();

		ArenaRankRewardData[] arenaRewards = dataModule.arenaService.GetRankingDatas();
		if(rankListGrid != null)
		{
			rankListGrid.sorting = UIGrid.Sorting.Alphabetic;
			
			foreach(GameObject oldItem in rankList)
			{
				if(oldItem != null)
					NGUITools.Destroy(oldItem);
			}
			rankList.Clear();
			
			for(int i = 0; i < arenaRewards.Length; i++)
			{
				// Each row is a child of the grid. Its name gets a three-digit index prefix, such
				// as 007_, so the grid's alphabetic sorting keeps numeric order; without the
				// padding, 10 would sort before 2.
				GameObject rankItem = NGUITools.AddChild(rankListGrid.gameObject, rankPrefab);
				rankItem.SetActive(true);
				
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
				// The reward entry is attached to the row through its UISaveData component, which
				// is added when the prefab lacks one.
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

        // Rows from an earlier call are removed before the new ones are added.
        StartCoroutine(DelayCloseLoading());
        
        isListReady = true;
        Invoke("SetupPlayerPosition", 0.5f);

        currentRank.text = TeldatiaModuleManager.dataModule.arenaService.NowRanking.ToString();
        EventDelegate.Set(SelfButton.onClick, OnSelfClick);
        EventDelegate.Set(closeButton.onClick, OnCloseClicked);
        // Sets the list panel's depth one above the value returned for the Depth500 priority.
        scrollView.panel.depth = GetTopDepthByPriority(FrontView.Priority.Depth500) + 1;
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
   		        // posIdx is one-based, so the matching row is rankList[posIdx - 1]. Only the
   		        // marker's y coordinate changes.
   		        int posIdx = FindRankingIndex(arenaInfoRes.nowRanking);
   		        float yPos = (rankList[posIdx-1]).transform.position.y;
   		        PlayerPosition.transform.position = new Vector3(PlayerPosition.transform.position.x, yPos, PlayerPosition.transform.position.z);
      	    });
	}

	/// <summary>
	/// Returns the one-based position of the first reward range that contains the rank. Example:
	/// with ranges 1-1, 2-3 and 4-10, rank 5 gives 3. A rank outside every range, such as 50, falls
	/// back to the entry count, which selects the last row.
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
			// Stops any running spring animation, then scrolls by the vertical distance between
			// this window and the marker to bring the marker's row into view.
			scrollView.MoveAbsolute(new Vector3(0f, gameObject.transform.position.y - PlayerPosition.transform.position.y, 0f));
		}
	}

    private void OnCloseClicked()
    {
        scrollView.transform.localPosition = Vector3.zero;
        scrollView.panel.clipOffset = Vector2.zero;
        OnClose();
    }
}
