/*
 * Shows one of three lists of Facebook friend rewards, selected by reward type from the loaded
 * FaceBookRewardData, as clones of a hidden template under a grid. Each Open method stores the
 * close callback, keeps the scroll panel a fixed depth gap above this panel and rebuilds the
 * items. Rebuilding opens the loading animation, which the delayed grid reposition closes two
 * frames later.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class FBInviteRewardController : FrontView {

	[Tooltip("獎勵顯示實體")]
	public GameObject InviteItem;

	[Tooltip("獎勵上層Grid排序用")]
	public UIGrid InviteGrid;

	[Tooltip("ScrollView上層的Panel")]
	public UIPanel ScrollViewPanel;

	private FriendSystemUIControl friendControl;
	private Action onCloseEvent;
	private List<FaceBookRewardData> fbRewardDatas = new List<FaceBookRewardData>();
	private List<FBInviteRewardItem> fbRewardItemList = new List<FBInviteRewardItem>();
	private int gapDepth;


	void Awake() {
		if (ScrollViewPanel != null) {
			// The gap is measured once from the scene setup; for example, own depth 10 and scroll
			// panel depth 12 give a gap of 2.
			gapDepth = ScrollViewPanel.depth - GetComponent<UIPanel>().depth;
		}

		// With no scroll panel, or one not above this panel, the gap falls back to 5.
		if (gapDepth <= 0) {
			gapDepth = 5;
		}

		if (InviteItem != null) {
			InviteItem.SetActive(false);
		}
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	public void OpenInviteReward(Action closeEvent) {
		Open();

		if (ScrollViewPanel != null) {
			// Reapplies the gap in case this panel's depth changed: own depth 20 with a gap of 2
			// puts the scroll panel at 22.
			ScrollViewPanel.depth = GetComponent<UIPanel>().depth + gapDepth;
		}

		onCloseEvent = closeEvent;

		fbRewardDatas.Clear();
		fbRewardDatas.AddRange(
			TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>()
				.Where(x => x.type == Constants.FacebookFriendConstant.Type_FriendCount)
		);

		CreateItems();
	}

	public void OpenLevelReward(Action closeEvent) {
		Open();

		if (ScrollViewPanel != null) {
			ScrollViewPanel.depth = GetComponent<UIPanel>().depth + gapDepth;
		}

		onCloseEvent = closeEvent;

		fbRewardDatas.Clear();
		fbRewardDatas.AddRange(
			TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>()
				.Where(x => x.type == Constants.FacebookFriendConstant.Type_FriendCountLevel)
		);

		CreateItems();
	}

	public void OpenNewReward(Action closeEvent) {
		Open();

		if (ScrollViewPanel != null) {
			ScrollViewPanel.depth = GetComponent<UIPanel>().depth + gapDepth;
		}

		onCloseEvent = closeEvent;

		fbRewardDatas.Clear();
		fbRewardDatas.AddRange(
			TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>()
				.Where(x => x.type == Constants.FacebookFriendConstant.Type_FriendNewCountLevel)
		);

		CreateItems();
	}

	#region - Unity Method -
	/// <summary>
	/// A stored close callback replaces the base close behaviour entirely.
	/// </summary>
	public override void OnClose() {
		if (onCloseEvent != null) {
			onCloseEvent();
		}
		else {
			base.OnClose();
		}
	}
	#endregion

	private void CreateItems() {
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		if (fbRewardItemList.Count > 0) {
			foreach (FBInviteRewardItem item in fbRewardItemList) {
				// Old items are destroyed immediately so the grid holds only the new ones when it
				// is repositioned.
				DestroyImmediate(item.gameObject);
			}

			fbRewardItemList.Clear();
		}

		foreach (FaceBookRewardData data in fbRewardDatas) {
			GameObject itemObj = NGUITools.AddChild(InviteGrid.gameObject, InviteItem);
			// A clone named Item(Clone) for data id 3 becomes Item3.
			itemObj.name = itemObj.name.Replace("(Clone)", data.id.ToString());

			FBInviteRewardItem rewardItem = itemObj.GetComponent<FBInviteRewardItem>();

			if (rewardItem != null) {
				rewardItem.SetupData(data);

				fbRewardItemList.Add(rewardItem);
			}

			itemObj.SetActive(true);
		}

		StartCoroutine(delayUpdate());
	}

	private IEnumerator delayUpdate() {
		// Waits one frame before repositioning the grid and another before closing the loading
		// animation CreateItems opened.
		yield return null;
		InviteGrid.Reposition();
		yield return null;
		LoadingAnimation.Close();
	}
}
