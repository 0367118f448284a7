/*
 * Item slot for the draw screen that shows the item tooltip while pressed and closes the detail
 * windows when released or disabled.
 */
using UnityEngine;

public class KachaItemObject : ItemObject
{
	[HideInInspector]
	public Camera useCamera = null;
	
	#region Life & Death Cycle
	
	public void OnDisable ()
	{
		ItemDetailWindow.Close();
		EquipmentDetailWindow.Close();
		TreasureDetailWindow.Close();
	}
	
	#endregion
	
	#region Event
	
	// 道具長按 / 放開事件觸發時，顯示道具資訊框或關閉
	protected override void OnItemLongPress (GameObject button, bool isPress)
	{
		if (ItemData == null || !gameObject.activeInHierarchy) return;
		
		if (isPress)
		{
			// 長按時，顯示物品資訊框；放開時，關閉物品資訊框
			Transform tf = transform.parent.parent.parent.parent.parent.parent.parent.parent;
			TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(tf.gameObject, ItemData);
		}
		else
		{
			ItemDetailWindow.Close();
		}
	}
	#endregion
}
