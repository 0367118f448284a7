/*
 * Shows a homepage carousel of ranking activities. The Start coroutine fetches activities through
 * the charts service and keeps those flagged for homepage display. It orders running activities by
 * start time, followed by ended ones by start time, then builds one banner per activity under a
 * UIWrapContent and centers the first one. With more than one activity, it auto-advances every
 * five seconds through InvokeRepeating and shows the prev and next buttons. Because the list is
 * reversed before building, Next lowers the index and Prev raises it, and OnCenter keeps
 * currentCenterIndex in step with whatever the center component settles on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

/// <summary>處裡排行榜Banner資訊</summary>
public class ChartsBanner : MonoBehaviour
{
	/// <summary>
	/// Name of Next, cached for the string-based Invoke calls; it is filled on the first
	/// BannerMoveAuto call.
	/// </summary>
	private string BannerMoveNextMethodName = string.Empty;

	/// <summary>BannerPrefab</summary>
	[SerializeField]
	private GameObject bannerPrefab;

	[SerializeField]
	private GameObject bannerObject;

	/// <summary>新排行榜提示物件</summary>
	[SerializeField]
	private GameObject remindObject;

	[SerializeField]
	private UIWrapContent wrapContent;

	[SerializeField]
	private GameObject prevButton;

	[SerializeField]
	private GameObject nextButton;

	private UICenterOnChild bannerCenterAnchor;

	private int currentCenterIndex;

	/// <summary>
	/// Seconds between automatic moves, used both as the first delay and as the repeat interval.
	/// </summary>
	private const int CHANGE_BANNER_SPEED = 5;

	private IChartsService chartsService;

	/// <summary>可用ChartsActivityDetail</summary>
	private List<ChartsActivityDetail> chartsActivityDetailList;

	private List<ChartsBannerTexture> bannerTextureList;

	private IEnumerator Start()
	{
		bannerCenterAnchor = wrapContent.GetComponent<UICenterOnChild>();

		bannerObject.SetActive(false);
		yield return StartCoroutine(GetChartsData());

		// Checked again because GetChartsData's display filter can leave the list empty.
		var isShow = CheckShow();
		if (!isShow)
		{
			yield break;
		}

		SortChartsActivityDetail();
		bannerObject.SetActive(true);
		CreateBanner();
		InitOnCenter();
		var isMoreThanOne = chartsActivityDetailList.Count > 1;
		BannerMoveAuto(isMoreThanOne);
		prevButton.SetActive(isMoreThanOne);
		nextButton.SetActive(isMoreThanOne);

		// 排行榜提示
		remindObject.SetActive(chartsService.CheckChartsHint());
	}


	private IEnumerator GetChartsData()
	{
		chartsService = TeldatiaModuleManager.dataModule.chartsService;
		yield return StartCoroutine(chartsService.SendChartsGetActivityPacket());
		chartsActivityDetailList = chartsService.GetChartsActivityDetail();
		// 檢查是否為空
		var isShow = CheckShow();
		// A null or empty result stops here, before the display filter runs.
		if (!isShow)
		{
			yield break;
		}

		// 檢查是否該顯示此活動
		chartsActivityDetailList = chartsActivityDetailList.Where(x => x.bannerShow == Constants.Charts.HOMEPAGE_BANNER_SHOW_YES).ToList();
	}

	/// <summary>檢查資料是否有顯示</summary>
	private bool CheckShow()
	{
		return chartsActivityDetailList != null && chartsActivityDetailList.Count > 0;
	}

	/// <summary>排序ChartsActivityDetail</summary>
	private void SortChartsActivityDetail()
	{
		var detailList = new List<ChartsActivityDetail>();
		var endedDetailList = new List<ChartsActivityDetail>();
		foreach (var item in chartsActivityDetailList)
		{
			// An activity counts as ended once now reaches its end time converted to local time;
			// an end of 12:00 with now at 12:00 is ended.
			var now = TeldatiaModuleManager.timeModule.Now;
			var endTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(item.endTime);
			if (now < endTime)
			{
				detailList.Add(item);
			}
			else
			{
				endedDetailList.Add(item);
			}
		}

		// 亦是按照網頁開始日商排序，而非按照編號
		detailList.Sort((o1, o2) => o1.startTime.CompareTo(o2.startTime));
		endedDetailList.Sort((o1, o2) => o1.startTime.CompareTo(o2.startTime));

		// Result: running activities first, then ended ones, with the earliest start first within
		// each group.
		chartsActivityDetailList = detailList;
		chartsActivityDetailList.AddRange(endedDetailList);
	}

	private void CreateBanner()
	{
		TeldatiaDebug.Log("首頁 Banner 共:" + chartsActivityDetailList.Count + "筆！");
		bannerTextureList = new List<ChartsBannerTexture>();
		// Reversed in place, so the earliest running activity becomes the last child and the last
		// entry in bannerTextureList.
		chartsActivityDetailList.Reverse();
		foreach (var item in chartsActivityDetailList)
		{
			// 產生一個物件出來
			var newObj = NGUITools.AddChild(wrapContent.gameObject, bannerPrefab);
			var newSingleBunnerTexture = newObj.GetComponent<ChartsBannerTexture>();
			newSingleBunnerTexture.SetBanner(item);
			bannerTextureList.Add(newSingleBunnerTexture);
		}
	}

	/// <summary>初始化OnCenter</summary>
	private void InitOnCenter()
	{
		bannerCenterAnchor.onCenter = OnCenter;
		// Centers the last built banner, which is the first activity once the reverse is accounted
		// for.
		bannerCenterAnchor.CenterOn(bannerTextureList[bannerTextureList.Count - 1].transform);
	}

	private void OnCenter(GameObject centeredObject)
	{
		// IndexOf gives -1 for an object that is not one of these banners; Next then wraps to the
		// last banner and Prev moves to 0.
		currentCenterIndex = bannerTextureList.IndexOf(centeredObject.GetComponent<ChartsBannerTexture>());
	}

	private void BannerMoveAuto(bool auto)
	{
		if (BannerMoveNextMethodName == string.Empty)
		{
			BannerMoveNextMethodName = new Action(Next).Method.Name;
		}

		if (auto)
		{
			// Skips a second InvokeRepeating so that moves do not run twice per interval.
			if (IsInvoking(BannerMoveNextMethodName))
			{
				return;
			}
			InvokeRepeating(BannerMoveNextMethodName, CHANGE_BANNER_SPEED, CHANGE_BANNER_SPEED);
		}
		else
		{
			if (wrapContent != null && !wrapContent.IsInvoking(BannerMoveNextMethodName))
			{
				return;
			}
			CancelInvoke(BannerMoveNextMethodName);
		}
	}

	/// <summary>指到下個排行榜Banner</summary>
	public void Next()
	{
		// Stepping down the reversed list advances in sorted order; with 3 banners, index 0 wraps
		// to 2.
		currentCenterIndex--;
		if (currentCenterIndex < 0)
		{
			currentCenterIndex = bannerTextureList.Count - 1;
		}

		bannerCenterAnchor.CenterOn(bannerTextureList[currentCenterIndex].transform);
	}

	/// <summary>指到上個排行榜Banner </summary>
	public void Prev()
	{
		currentCenterIndex++;
		if (currentCenterIndex >= bannerTextureList.Count)
		{
			currentCenterIndex = 0;
		}

		bannerCenterAnchor.CenterOn(bannerTextureList[currentCenterIndex].transform);
	}

	private void OnDestroy()
	{
		BannerMoveAuto(false);
	}
}
