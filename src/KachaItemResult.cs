/*
 * Shows one drawn item. ShowItem fills the name, the New icon and the amount, and hides all stars
 * and the touch tip. The partner overload then reveals the stars one by one. OpenTouchTip shows
 * the tip later, and Close hides the whole object.
 */
using UnityEngine;
using System.Collections;
using Packet;

public class KachaItemResult : MonoBehaviour
{
	private const float STAR_DELAY_TIME = 0.5f;
	
	[SerializeField]
	private UILabel itemNameText = null;
	
	[SerializeField]
	private UISprite newIcon = null;
	
	[SerializeField]
	private UILabel getAmountText = null;
		
	[SerializeField]
	private UILabel touchTipText = null;
	
	[Tooltip("角色碎片星等")]
	public GameObject[] stars = null;
	public UIGrid starGrid = null;
	
	public void ShowItem(ItemAmount itemAmount, bool isNew)
	{
		// A null entry or a missing item hides the result and logs the id when one is available,
		// instead of showing stale data.
		if (itemAmount == null || itemAmount.item == null)
		{
			// 關閉卡查抽到的物品
			Close();
			TeldatiaDebug.LogWarning("KachaItemResult.ShowItem()：ItemAmount.item = null！！ItemId = " + (itemAmount == null ? "null" : itemAmount.itemId.ToString()));
			return;
		}
		
		// 顯示卡查抽到的物品
		gameObject.SetActive(true);
		
		// 道具名稱
		itemNameText.text = itemAmount.item.name;
		
		// New 圖示
		newIcon.enabled = isNew;
		
		// Example: an equipment with amount 1 shows no count, the same equipment with amount 3
		// shows X3, and a non-equipment with amount 1 shows X1.
		if (itemAmount.item.IsEquipment() && itemAmount.amount <= 1)
		{
			// 是裝備，且數量小於等於 1 時，數量就不顯示
			getAmountText.text = string.Empty;
			getAmountText.gameObject.SetActive(false);
		}
		else
		{
			// 其他顯示數字
			getAmountText.gameObject.SetActive(true);
			getAmountText.text = string.Format("X{0}", itemAmount.amount);
		}
		
		// 星等
		if (stars != null)
		{
			for (int i=0;i<stars.Length;++i)
			{
				stars[i].SetActive(false);
			}
		}
		
		// 前往下個畫面文字
		touchTipText.enabled = false;
	}
	
	public void ShowItem (ItemAmount itemAmount, bool isNew, PartnerData partnerData_)
	{
		// ShowItem resets the stars before the coroutine lights them.
		ShowItem(itemAmount, isNew);
		// 星等
		StartCoroutine(ShowStar(partnerData_));
	}
	
	private IEnumerator ShowStar (PartnerData partnerData_)
	{
		// 初始化
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActive(false);
		}

		// Lights the first initialRank stars, playing a sound and repositioning the grid for each
		// and waiting 0.5 seconds after each. A rank above the star count is capped at the number
		// of stars. Example: rank 3 with five stars shows three stars over about 1.5 seconds.
		for (int i = 0; i < stars.Length; ++i)
		{
			if (i < partnerData_.initialRank)
			{
				// 延遲星等顯示
				TeldatiaModuleManager.audioMoule.PlaySE("se_kacha_star");//"星星動畫音效"
				stars[i].SetActive(true);
				starGrid.Reposition();//特效會調整位置可以邊做等移動
				yield return new WaitForSeconds(STAR_DELAY_TIME);
			}
		}
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	// 顯示前往下個畫面文字提示
	public void OpenTouchTip ()
	{
		touchTipText.enabled = true;
	}
}
