/*
 * Each time it is enabled, shows a loading animation, asks the arena service for the top-ten
 * ranking and refreshes the personal info panel. The ranking reply fills the grid, reusing rows
 * from earlier replies and creating new ones from the prefab only when the list is longer. It then
 * closes the loading animation after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaRankingList : MonoBehaviour 
{
	[Tooltip("拖曳列表")]
	public GameObject ScrollViewTop;
	[Tooltip("列表排序用Grid")]
	public UIGrid ScrollViewGrid;
	[Tooltip("拖曳項目預置物件")]
	public GameObject ScrollItemPrefab;
	[Tooltip("個人資訊")]
	public ArenaPersonalRankingInfo personalRankingInfo;
	
	private List<RivalItem> rivalList = new List<RivalItem>();
	
	void Start ()
	{
	}

	public void OnEnable()
	{
		LoadingAnimation.Open(LoadingAnimationType.FullScreen);
		TeldatiaModuleManager.dataModule.arenaService.GetTopTenList(OnRankingListResponse);
		UpdateSelfInfo();
	}
	
	void OnRankingListResponse(object _resPacket)
	{
		Packet.ArenaGetRankingListPacketRes res = _resPacket as Packet.ArenaGetRankingListPacketRes;
		UpdateList(res.playerBasicInfo);
	}

	void UpdateList(List<Packet.ChartsPlayerInfo> infoList)
	{
		// Without these references the method returns early, before the loading close is
		// scheduled.
		if (ScrollViewTop == null ||
		ScrollViewGrid == null ||
		ScrollItemPrefab == null)
			return;
		for(int i=0; i<infoList.Count; i++)
		{
			if (rivalList.Count <= i)
			{
				GameObject gItem = NGUITools.AddChild(ScrollViewGrid.gameObject, ScrollItemPrefab);
				// Two-digit names such as 07 keep the grid order matching the list index.
				gItem.name = string.Format ("{0:00}", i);
				gItem.SetActive(true);
				RivalItem item = gItem.GetComponent<RivalItem>();
				item.UpdateData(infoList[i]);
				rivalList.Add(item);
			}
			else
			{
				rivalList[i].UpdateData(infoList[i]);
			}
		}
		
		ScrollItemPrefab.SetActive(false);
		ScrollViewGrid.Reposition();
		StartCoroutine(DelayCloseLoading());
	}

	void UpdateSelfInfo()
	{
		personalRankingInfo.UpdatePersonalRankingInfo();
	}

	IEnumerator DelayCloseLoading()
	{
		yield return new WaitForSeconds(0.3f);
		LoadingAnimation.Close();
	}
}
