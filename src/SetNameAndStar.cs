/*
 * Shows a partner's name, arena level text and star count, taking the partner from saveObj. A
 * missing partner blanks the fields.
 */
using UnityEngine;

/// <summary>
/// 設定名稱與星星
/// </summary>
[RequireComponent(typeof(UISaveData))]
public class SetNameAndStar : UIGetSaveData 
{
	[Tooltip("名字")]
	public UILabel partnerName;

	[Tooltip("等級")]
	public UILabel partnerLv;

	[Tooltip("星星")]
	public GameObject[] starList;

	/// <summary>
	/// 設定名稱與星等
	/// </summary>
	/// <param name="name"></param>
	/// <param name="lv"></param>
	/// <param name="starValue">星等</param>
	public void SetNameAndStars(string name,int lv, int starValue)
	{
		GUIModule.SetupText(partnerName, name);
        GUIModule.SetupText(partnerLv, TeldatiaModuleManager.dataModule.GetGameText("ARENA_PARTNER_LV", lv));

		for (int i = 0; i < starList.Length; i++)
		{
			if (starList[i] != null)
			{
				// Star i shows while i is below starValue; for example, starValue 3 over five
				// stars turns on stars 0 to 2. Null slots are skipped.
				starList[i].SetActive(i < starValue);
			}
		}
	}

	/// <summary>
	/// 清空資料
	/// </summary>
	public override void ClearData()
	{
		GUIModule.SetupText(partnerName, string.Empty);
		GUIModule.SetupText(partnerLv, string.Empty);

		for (int i = 0; i < starList.Length; i++)
		{
			if (starList[i] != null)
			{
				starList[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// 資料更新
	/// </summary>
	public override void UpdateData()
	{
		// Because this is an explicit cast, null passes through to ClearData, but an object of
		// another type throws InvalidCastException.
		var partner = (Packet.Partner) saveObj;

		if (partner == null)
		{
			ClearData();
			return;
		}

		SetNameAndStars(
			partner.detail.name,
			partner.lv,
			partner.starRank
			);
	}
}
