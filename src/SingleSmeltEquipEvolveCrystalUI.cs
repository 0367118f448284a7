/*
 * Displays one equipment evolve crystal as a list row with icon, owned amount, name and a
 * can-composite mark, and forwards a click to the owning SmeltEquipEvolveCrystalController.
 * SetItemData must run first, because UpdateAmount and UpdateCanCompositeHint read itemData
 * without a null check.
 */
using Packet;
using UnityEngine;

public class SingleSmeltEquipEvolveCrystalUI : MonoBehaviour
{
    private ItemData itemData;
    [SerializeField]
    private UITexture itemIcon;
    [SerializeField]
    private UILabel itemAmount;
    [SerializeField]
    private UILabel itemName;
    [SerializeField]
    private GameObject canCompositeHitObject;
    [SerializeField]
    private UIButton button;
    private SmeltEquipEvolveCrystalController smeltEquipEvolveCrystalController;

    public ItemData ITEM_DATA
    {
        get
        {
            return this.itemData;
        }
    }

    /// <summary>
    /// Stores the owner so the click handler can call back into it; EventDelegate.Set replaces
    /// earlier click handlers, so calling this again does not stack callbacks.
    /// </summary>
    public void SetItemData(ItemData _itemData, SmeltEquipEvolveCrystalController _smeltEquipEvolveCrystalController)
    {
        this.itemData = _itemData;
        this.smeltEquipEvolveCrystalController = _smeltEquipEvolveCrystalController;
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.itemData.spriteName, delegate (Texture2D _tex)
        {
            this.itemIcon.mainTexture = _tex;
        }));
        this.UpdateAmount();
        this.itemName.text = this.itemData.name;
        this.UpdateCanCompositeHint();
        EventDelegate.Set(this.button.onClick, new EventDelegate.Callback(this.OnButtonClicked));
    }

    public void UpdateCanCompositeHint()
    {
        // Mark visibility comes from smeltService.IsThisItemCanComposite for this item's id.
        this.canCompositeHitObject.SetActive(TeldatiaModuleManager.dataModule.smeltService.IsThisItemCanComposite(this.itemData.id));
    }

    public void UpdateAmount()
    {
        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.itemData.id);
        this.itemAmount.text = pack.amount.ToString();
    }

    private void OnButtonClicked()
    {
        this.smeltEquipEvolveCrystalController.ItemSelected(this.itemData);
    }
}
