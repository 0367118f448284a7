/*
 * Shows one item's icon, name and amount, plus a corner marker for fragments or talent crystals.
 */
using UnityEngine;
using Packet;

public class UIItemInfo : MonoBehaviour 
{
	[Tooltip("圖示")]
	public UITexture ItemIcon;

	[Tooltip("名稱")]
	public UILabel ItemName;

	[Tooltip("數量")]
	public UILabel ItemAmount;
    
    [Tooltip("碎片圖示")]
    public UISprite sliceImg;

    /// <summary>
    /// 設定物品資訊
    /// </summary>
    /// <param name="textureName"></param>
    /// <param name="name"></param>
    /// <param name="amount"></param>
    /// <param name="itemData_"></param>
    public void SetupItem(string textureName, string name, int amount, ItemData itemData_)
    {
        // An empty texture, empty name and zero amount together mean an empty slot. itemData_ is
        // not read on this path, while every other path dereferences it.
        if (textureName == string.Empty && name == string.Empty && amount == 0)
        {
            ClearData();
            return;
        }

        GUIModule.SetTexture(ItemIcon, textureName);
        GUIModule.SetupText(ItemName, name);
        GUIModule.SetupText(ItemAmount, amount.ToString());
        
        // 設定碎片
        if (itemData_.IsSlice())
        {
            sliceImg.enabled = true;
            sliceImg.spriteName = "ImgFragmentIcon";
        }
        // 設定天賦結晶
        else if (itemData_.IsTalentCrystal())
        {
            sliceImg.enabled = true;
            sliceImg.spriteName = "ImgTalentStoneIcon";
        }
        else
        { 
            sliceImg.enabled = false;
        }
    }

	/// <summary>
	/// 清空資料
	/// </summary>
	public void ClearData()
	{
		// sliceImg is left as it was, so a marker from a previous item stays until the next
		// SetupItem call.
		GUIModule.SetTexture(ItemIcon, string.Empty);
		GUIModule.SetupText(ItemName, string.Empty);
		GUIModule.SetupText(ItemAmount, string.Empty);
	}
}
