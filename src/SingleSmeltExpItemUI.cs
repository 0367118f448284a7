/*
 * Displays one experience item as a list row with icon, owned amount, name, its value and a
 * can-composite mark, and forwards a click to the owning SmeltExpItemController. SetItemData must
 * run before the two update methods, which read itemData without a null check.
 */
using Packet;
using UnityEngine;

public class SingleSmeltExpItemUI : MonoBehaviour
{
    private ItemData itemData;
    [SerializeField]
    private UITexture itemIcon;
    [SerializeField]
    private UILabel itemAmount;
    [SerializeField]
    private UILabel itemName;
    [SerializeField]
    private UILabel expValueText;
    [SerializeField]
    private GameObject canCompositeHitObject;
    [SerializeField]
    private UIButton button;
    private SmeltExpItemController smeltExpItemController;

    public ItemData ITEM_DATA
    {
        get
        {
            return this.itemData;
        }
    }

    /// <summary>
    /// SmeltExpItemController.CreateUI reuses rows for different items, so this rewrites every
    /// field. EventDelegate.Set replaces the previous click handler instead of adding another.
    /// </summary>
    public void SetItemData(ItemData _itemData, SmeltExpItemController _smeltExpItemController)
    {
        this.itemData = _itemData;
        this.smeltExpItemController = _smeltExpItemController;
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.itemData.spriteName, delegate (Texture2D _tex)
        {
            this.itemIcon.mainTexture = _tex;
        }));
        this.UpdateAmount();
        this.itemName.text = this.itemData.name;
        // Shows the item's value field as its plain number text.
        this.expValueText.text = this.itemData.value.ToString();
        this.UpdateCanCompositeHint();
        EventDelegate.Set(this.button.onClick, new EventDelegate.Callback(this.OnButtonClicked));
    }

    public void UpdateCanCompositeHint()
    {
        this.canCompositeHitObject.SetActive(TeldatiaModuleManager.dataModule.smeltService.IsThisItemCanComposite(this.itemData.id));
    }

    public void UpdateAmount()
    {
        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.itemData.id);
        this.itemAmount.text = pack.amount.ToString();
    }

    private void OnButtonClicked()
    {
        this.smeltExpItemController.ItemSelected(this.itemData);
    }
}
