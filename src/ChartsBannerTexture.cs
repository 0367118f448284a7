/*
 * Displays one ranking activity banner. SetBanner stores the activity, and it hides the texture
 * and starts a download only when the URL differs from the last one. The download callback shows
 * the texture, or shows the fallback object when the texture is null. A click stores the activity
 * as the jump target and switches to the charts view.
 */
using UnityEngine;

/// <summary>控制排行榜Banner物件</summary>
public class ChartsBannerTexture : MonoBehaviour
{
	[SerializeField]
	private UITexture bannerTexture;

	/// <summary>當沒有取得Banner時顯示的物件</summary>
	[SerializeField]
	private GameObject visibleSprite;

	/// <summary>request trigger</summary>
	private Packet.ChartsActivityDetail activityDetail;

	private string cacheBannerUrl;

	public void SetBanner(Packet.ChartsActivityDetail _data)
	{
		if (_data == null)
		{
			// Null data hides the banner but keeps the cached URL.
			gameObject.SetActive(false);
			return;
		}

		activityDetail = _data;
		gameObject.SetActive(true);

		// 檢查是否為相同URL
		if (cacheBannerUrl != activityDetail.bannerURL)
		{
			// 先關閉貼圖
			bannerTexture.enabled = false;

			// Cached before the download, so a repeat call with the same URL starts no second
			// request.
			cacheBannerUrl = activityDetail.bannerURL;
			StartCoroutine(
					TeldatiaModuleManager.dataModule.chartsService.GetBannerTexture(activityDetail.bannerURL, OnGetBanner));
		}
	}

	private void OnGetBanner(Texture2D tex)
	{
		bannerTexture.mainTexture = tex;
		bannerTexture.enabled = tex != null;
		visibleSprite.SetActive(tex == null);
	}

	/// <summary>跳到指定的活動</summary>
	private void OnClick()
	{
		var chartsService = TeldatiaModuleManager.dataModule.chartsService;
		chartsService.JumpActivity = activityDetail;
		TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
	}
}
