/*
 * One reward item tile. SetItem loads the item's icon, shows the amount in yellow for the leader
 * and white otherwise, and hooks up a long press that opens the item's detail window.
 */
using UnityEngine;


public class SingleCobattleRewardItemUI : MonoBehaviour
{
    ItemData itemData;
    [SerializeField] Animator treasureBoxAnimator;
    [SerializeField] UITexture itemIcon;
    [SerializeField] UILabel itemAmount;
    [SerializeField] LongPressListener longPressListener;

    public void SetItem(long itemId,int amount, bool isLeader)
    {
        itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.spriteName, (tex) => itemIcon.mainTexture = tex));
        itemAmount.color = isLeader ? Color.yellow : Color.white;
        itemAmount.text = amount.ToString();

        longPressListener.onLongPress += OnLongPress;
    }

    void OnLongPress(GameObject obj,bool isPress)
    {
        // The listener reports both the press and the release; only the press opens the window.
        if (isPress == true)
        {
            ItemDetailWindow.OpenByResources(itemData);
        }
    }
}
