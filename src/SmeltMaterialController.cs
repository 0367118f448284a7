/*
 * Holds the item shown in one material slot. A click through the long-press listener opens a hint
 * window for that item, and clicks are ignored while the slot is cleared.
 */
using UnityEngine;

public class SmeltMaterialController : MonoBehaviour
{
	[SerializeField]
	private ItemData materialItemData;

	[SerializeField]
	private LongPressListener longPressListener;

	private void Start()
	{
		longPressListener.onClick += OnItemClick;
	}

	public void SetItemData(ItemData _itemData)
	{
		materialItemData = _itemData;
	}

	public void ClearItemData()
	{
		materialItemData = null;
	}

	private void OnItemClick(GameObject _obj)
	{
		if(materialItemData == null)
		{
			return;
		}

		// The item is passed with the GetHint title type.
		GetEquipMaterialHintWindow.OpenByResources(materialItemData,GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint);
	}
}
