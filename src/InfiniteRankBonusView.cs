/*
 * Builds the rank reward list once per view: one row per entry of GetRankDataList, each cloned
 * from rankPrefab, holding its entry in UISaveData and named so the grid's alphabetic sort keeps
 * list order. After building, the PlayerPosition marker is moved to the height of the row whose
 * rank range holds the player's weekly rank. OnSelfClick scrolls the list so that marker lines up
 * with the view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 排行榜獎勵View
/// </summary>
public class InfiniteRankBonusView : View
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

	[Tooltip("Live2d位置")]
	public Transform Live2dPosition;

	[Tooltip("CG位置")]
	public Transform CGPosition;

	//是否已完成建立表格
	private bool CreateListFinish;

	//玩家排名
	private int playerRank;

	//所有排名按鈕
	private List<GameObject> rankList = new List<GameObject>();

	protected override IEnumerator OnStart(object param)
	{
		CreateLive2D();

		var rewardList = dataModule.infiniteService.GetRankDataList();

		// CreateListFinish is set even when the grid is missing, so later starts never build rows.
		if (rankListGrid != null && !CreateListFinish)
		{

			rankListGrid.sorting = UIGrid.Sorting.Alphabetic;

			for (int i = 0; i < rewardList.Length; i++)
			{
				GameObject rankObj = NGUITools.AddChild(rankListGrid.gameObject, rankPrefab);
				// Zero padding keeps alphabetic order equal to list order: row 7 is named 007_...,
				// so it sorts before 010_...; without padding, 10 would sort before 7.
				rankObj.name = string.Format("{0:000}_{1}", i, rankObj.name);
				ArenaRankBonusItem arbi = rankObj.GetComponent<ArenaRankBonusItem>();

				if (arbi != null)
					arbi.Index = i;

				UISaveData saveData = rankObj.GetComponent<UISaveData>();

				if (saveData == null)
					saveData = rankObj.AddComponent<UISaveData>();

				saveData.SetData(rewardList[i]);

				rankObj.SetActive(true);

				rankList.Add(rankObj);
			}

			rankPrefab.SetActive(false);

			rankListGrid.Reposition();
		}

		CreateListFinish = true;

		if (PlayerPosition != null)
		{
			SetupPlayerPosition();
		}

		yield break;
	}

	/// <summary>
	/// 設定玩家所在排名位置
	/// </summary>
	private void SetupPlayerPosition()
	{
		playerRank = dataModule.infiniteService.WeekRank;
		// FindRankingIndex returns a 1-based position, hence the -1: with ranges 1–1, 2–5 and
		// 6–10, rank 4 matches entry 1, returns 2 and reads rankList[1]. A rank outside every
		// range maps to the last row.
		var itemIndex = FindRankingIndex(playerRank);
		// Only the marker's y changes, and rankList has to be filled in OnStart first.
		var tY = rankList[itemIndex - 1].transform.position.y;
		PlayerPosition.transform.position = new UnityEngine.Vector3(PlayerPosition.transform.position.x, tY, PlayerPosition.transform.position.z);
	}

	/// <summary>
	/// 取得首次開啟UI的起始index
	/// </summary>
	private int FindRankingIndex(int nowRanking)
	{
		// Ranges are matched against the same rewards list used to build the rows.
		var RewardList = dataModule.infiniteService.GetRankDataList();
		for (int i = 0; i < RewardList.Count(); i++)
		{
			if (RewardList[i].rankStart <= nowRanking &&
				RewardList[i].rankEnd >= nowRanking)
				return i + 1;
		}
		return RewardList.Count();
	}

	/// <summary>
	/// 資料釋放
	/// </summary>
	public void ClearData()
	{

	}

	/// <summary>
	/// 建立Live2D
	/// </summary>
	private void CreateLive2D()
	{
		PartnerData partner = TeldatiaModuleManager.dataModule.teamService.GetLeader().detail;
		GUIModule.CreateLive2DModel(partner, Live2dPosition, CGPosition, null);
	}

	/// <summary>
	/// 按下SelfButton事件
	/// </summary>
	public void OnSelfClick()
	{
		if (PlayerPosition != null)
		{
			// The spring is disabled so a running spring does not pull the list away from the new
			// position; the offset is the gap between the view's y and the marker's y.
			scrollView.DisableSpring();
			scrollView.MoveAbsolute(new Vector3(0, gameObject.transform.position.y - PlayerPosition.transform.position.y, 0));
		}
	}
}
