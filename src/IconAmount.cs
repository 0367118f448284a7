/*
 * Shows one mail attachment as an item icon, an amount label and a fragment marker, with a tooltip
 * on long press. UpdateData reads the bound attachment from saveObj, looks the item up in the bag
 * service and fills whichever optional widgets are assigned. ClearData hides those widgets and
 * unhooks the long-press handler, and it runs in place of the update whenever no attachment is
 * bound.
 */
using UnityEngine;

/// <summary>
/// 可以拿來做圖示+數量文字顯示的類別
/// 尤其是道具類
/// 使用方法: 隨便寫一個類別繼承這個類別
/// </summary>
public class IconAmount : UIGetSaveData
{
	[Tooltip("道具圖示")]
	public UITexture IconTexture;
	[Tooltip("道具圖示")]
	public UISprite IconSprite;
	[Tooltip("道具數量")]
	public UILabel AmountLabel;

	[Tooltip("碎片icon")]
	public UISprite sliceIcon;

	protected Packet.ItemAmount thisItem;

	protected Packet.MailAttachment thisMailItem;
	MailWindow view { get { return MailWindow.Inst; } }

	private bool needToDoLongPressEvent;
	public override void ClearData()
	{
		if (IconTexture != null)
		{
			IconTexture.gameObject.SetActive(false);
		}

		if (IconSprite != null)				   
		{
			IconSprite.gameObject.SetActive(false);
		}

		if (AmountLabel != null)			   
		{
			AmountLabel.gameObject.SetActive(false);
		}

		// The listener is optional. Clearing its handler stops a reused slot from showing the
		// previous item's tooltip.
		LongPressListener press = gameObject.GetComponent<LongPressListener>();
		if(press != null)
		{
			press.onLongPress = null;
		}
	}

	[ContextMenu("更新資料")]
	public override void UpdateData()
	{
		// This cast requires saveObj to hold a Packet.MailAttachment or null.
		thisMailItem = (Packet.MailAttachment)saveObj;
		if (thisMailItem == null)
		{
			ClearData();
			return;
		}

		ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(thisMailItem.itemId);

		if (IconTexture != null)
		{
			IconTexture.gameObject.SetActive(true);
			view.SetIcon(itemData.spriteName, IconTexture);
		}

		if (IconSprite != null)							
		{
			GUIModule.CheckActivityIconAndChangeIcon(IconSprite, itemData);
		}

		if (AmountLabel != null)						
		{
			AmountLabel.gameObject.SetActive(true);
			AmountLabel.text = thisMailItem.amount.ToString();
		}

		TeldatiaNGUITools.SetSliceIcon(sliceIcon, itemData);

		LongPressListener press = gameObject.GetComponent<LongPressListener>();
		if(press != null)
		{
			press.onLongPress = ShowTooltip;
		}
	}

	/// <summary>
	/// Called on press changes, and only the press-down state opens the tooltip. The item is looked
	/// up again from the attachment bound at that moment.
	/// </summary>
	public void ShowTooltip(GameObject obj, bool isPress)
	{
		if(isPress)
		{
			ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(thisMailItem.itemId);
			TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(obj, itemData);
		}
	}

}
