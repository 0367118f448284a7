/*
 * Shows the reward choices of a demand box item. OpenByResources fetches or reuses the view, and
 * OpenByScene stores the pack and opens it. Initialize then filters the DemandBoxData table by the
 * pack's detail.value as exchange group, and CreateRewardList sizes the grid and fills one entry
 * per choice. Clicking a choice hands the pack and that entry to UseItemWindow and closes this
 * view.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class DemandBoxFrontView : FrontView
{
	#region fields
	private static DemandBoxFrontView inst;

	private List<DemandBoxData> demandBoxDataList;
	private List<DemandBoxData> boxRewardData = new List<DemandBoxData>();
	public Packet.Pack thisPack = new Packet.Pack();

	public UIScrollView scrollView;
	public UIGrid grid;
	public GameObject demandListObject;

	#endregion fields
	#region MonoBehaviour_ functions


	private void Awake()
	{
		// The instance is recorded on Awake, so later OpenByResources calls reuse this view.
		inst = this;		
	}
	#endregion MonoBehaviour_ functions

	#region public function

	public static void OpenByResources(Packet.Pack box)
	{		
		if (inst == null)
		{	
			GetFrontView<DemandBoxFrontView>((demandBoxFrontView) =>
			{	
				demandBoxFrontView.OpenByScene(box);
			});
		}
		else
		{	
			inst.OpenByScene(box);
		}
	}
	#endregion public function

	#region private function

	private void OpenByScene(Packet.Pack box)
	{
		thisPack = box;

		Open();
		scrollView.panel.depth = panel.depth + 1;

		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		if (demandBoxDataList == null)
		{
			// The source table is loaded once per view and kept; each open only filters it again.
			demandBoxDataList = TeldatiaModuleManager.dataModule.LoadSourceData<DemandBoxData>().ToList();
		}
		boxRewardData = demandBoxDataList.Where(x => x.exchangeGroup == thisPack.detail.value).ToList();
		CreateRewardList();
		yield return null;
	}

	void CreateRewardList()
	{
		if (grid == null || demandListObject == null)
		{
			return;
		}

		// Update grid layout
		int count = grid.transform.childCount;
		// Same resize as the bag grid: surplus children are deleted from the end and missing ones
		// cloned from demandListObject.
		if (count > boxRewardData.Count)
		{
			for (int i = count; i > boxRewardData.Count; i--)
			{
				Transform more = grid.transform.GetChild(i - 1);
				NGUITools.Destroy(more.gameObject);
			}
		}
		else if (boxRewardData.Count > count)
		{
			for (int i = count; i < boxRewardData.Count; i++)
			{
				GameObject more = NGUITools.AddChild(grid.gameObject, demandListObject);
				more.name = more.name.Replace("(Clone)", i.ToString());
				more.SetActive(true);
			}
		}
		// List check
		if (boxRewardData.Count != grid.gameObject.transform.childCount)
		{
			Debug.LogError("UpdateTypeItem Count Error....");
		}

		for (int i = 0; i < boxRewardData.Count; i++)
		{
			Transform more = grid.gameObject.transform.GetChild(i);
			DemandBoxRewardItem item = more.GetComponent<DemandBoxRewardItem>();

			if (item == null)
			{
				item = more.gameObject.AddComponent<DemandBoxRewardItem>();
			}
			item.Show(boxRewardData[i]);
		}
		grid.Reposition();
	}
		
	public void OnRewardItemClick(DemandBoxData _index)
	{
		// The chosen entry goes to UseItemWindow together with the box pack, and this view closes
		// right away.
		UseItemWindow.OpenByResources(thisPack, false, _index);
		OnClose();
	}
	#endregion private function
}
