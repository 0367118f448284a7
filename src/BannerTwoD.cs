/*
 * Runs a homepage banner carousel built on NGUI. Start wires the wrap object's UICenterOnChild and
 * parent UIScrollView, hides the banner root and requests data. ShowBanner later copies the
 * manager's URL list, rebuilds the banner children and starts automatic scrolling. Each built
 * banner hands clicks, drags and its creation callback back to the base-class handlers.
 * BannerMoveNext centers the next banner in horizontal order, wrapping to the first, and
 * OnCenterFinished enables only the centered banner's collider.
 */
using System;
using UnityEngine;

public class BannerTwoD : HomepageBanner
{
	#region implemented abstract members of HomepageBanner
	private void Start()
	{
		if (WrapContectObj != null)
		{
			BannerWrap = WrapContectObj;
			BannerCenter = BannerWrap.GetComponent<UICenterOnChild>();
			BannerCenter.onCenter = OnCenterFinished;
			bannerScrollView = BannerWrap.transform.parent.GetComponent<UIScrollView>();
		}

		if (BannerTop != null)
		{
			// Stays hidden until ShowBanner finds at least one URL.
			BannerTop.SetActive(false);
			GetBannerData();
		}
	}

	protected override void CreateBanner()
	{
		// Needs a container (wrap or grid) and a default object; otherwise nothing is built.
		if ((BannerWrap == null && BannerGrid == null) || BannerDefaultObj == null)
		{
			return;
		}

		// Old banner objects are destroyed before rebuilding, so repeated ShowBanner calls do not
		// stack copies.
		if (BannerObjList.Count > 0)
		{
			foreach (var child in BannerObjList)
			{
				NGUITools.Destroy(child);
			}
			BannerObjList.Clear();
		}

		foreach (var bannerData in BannerUrlList)
		{
			// 產生後就放上去給Grid就會自動調整了
			var newObj = NGUITools.AddChild(BannerTop, BannerPrefab);
			newObj.SetActive(true);
			newObj.transform.localEulerAngles = Vector3.zero;
			newObj.transform.localScale = BannerPrefab.transform.localScale;
			// 底圖貼圖給他
			var newDisplayWebTexture = newObj.GetComponentsInChildren<DisplayWebTexture>(true)[0];
			newDisplayWebTexture.BannerParent = BannerWrap.gameObject;
			// Elements 0 and 1 of every entry are read, so each entry needs at least two strings.
			newDisplayWebTexture.SetupUrl(bannerData[0], bannerData[1]);
			newDisplayWebTexture.clickCheckEvent = OnBannerClick;
			newDisplayWebTexture.onDragStart = OnDragStarted;
			newDisplayWebTexture.onDragEnd = OnDragFinished;
			newDisplayWebTexture.OnCreateFinished = OnBannerCreateFinished;
		}
	}

	public override void OnCenterFinished(GameObject obj)
	{
		BannerMoveAuto(true);
		if (BannerObjList.Count > 0)
		{
			for (int i = 0; i < BannerObjList.Count; i++)
			{
				if (obj == BannerObjList[i])
				{
					// Takes the first BoxCollider among the children, inactive ones included; a
					// banner with none would throw here.
					BannerObjList[i].GetComponentsInChildren<BoxCollider>(true)[0].enabled = true;
				}
				else
				{
					BannerObjList[i].GetComponentsInChildren<BoxCollider>(true)[0].enabled = false;
				}
			}
		}
	}

	public override bool OnBannerClick(string url)
	{
		// Returns false while the homepage blocks clicks, so the caller can tell the click was
		// ignored.
		if (!HomepageManager.manager.CanClick())
		{
			return false;
		}
		placard.OpenByResources(url, null);
		return true;
	}

	protected override void BannerMoveNext()
	{
		if (BannerObjList.Count <= 0)
		{
			return;
		}
		var centerIndex = 0;
		// The sorted cache is rebuilt only when its count differs from the banner list, for
		// example 3 banners against an empty cache.
		if (BannerObjList.Count != childList.Count)
		{
			childList.Clear();
			foreach (var banner in BannerObjList)
			{
				childList.Add(banner.transform);
			}
			childList.Sort(UIGrid.SortHorizontal);
		}
		for (var i = 0; i < childList.Count; i++)
		{
			if (childList[i].gameObject == BannerCenter.centeredObject)
			{
				centerIndex = i;
				break;
			}
		}
		// Example: with 3 banners and index 1 centered, index 2 is centered next; from index 2 it
		// wraps to 0. If no child matches, centerIndex stays 0 and index 1 is centered.
		if (centerIndex < childList.Count - 1)
		{
			BannerCenter.CenterOn(childList[centerIndex + 1]);
		}
		else
		{
			BannerCenter.CenterOn(childList[0]);
		}
	}

	public override void ShowBanner()
	{
		if (BannerTop == null)
		{
			return;
		}
        BannerUrlList.Clear();
        var bannerList = HomepageManager.manager.BannerUrlList;
        if(bannerList.Count > 0)
        {
            BannerTop.SetActive(true);
            foreach (var bannerUrl in bannerList)
            {
                BannerUrlList.Add(bannerUrl);
            }
            CreateBanner();
            BannerMoveAuto(true);
        }
        else
        {
            BannerTop.SetActive(false);
        }
        
        // Runs in both branches, so the view is told even when there are no banners.
        HomepageManager.manager.homepageView.ShowBanner();        
	}
	#endregion
}
