/*
 * Shows one recipe material slot with its icon, its name and an owned-over-required count, and
 * opens the get-item hint window when clicked. SetItemCompositeMaterial fills the slot,
 * UpdateCount refreshes the count for a chosen number of composites, and Close empties it. A null
 * itemData marks an empty slot, which makes UpdateCount and clicks do nothing.
 */
using Packet;
using System.Linq;
using UnityEngine;

public class SingleItemCompositeMaterialController : MonoBehaviour
{
    private ItemData itemData;
    private int reqAmount;
    [SerializeField]
    private UITexture itemIcon;
    [SerializeField]
    private UILabel itemName;
    [SerializeField]
    private UILabel itemAmount;
    [SerializeField]
    private LongPressListener longPressListener;

    /// <summary>
    /// The count label is not written here; it keeps its old text until UpdateCount is called.
    /// </summary>
    public void SetItemCompositeMaterial(ItemData _itemData, int _reqAmount)
    {
        base.gameObject.SetActive(true);
        this.itemData = _itemData;
        this.reqAmount = _reqAmount;
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.itemData.spriteName, delegate (Texture2D _tex)
        {
            this.itemIcon.mainTexture = _tex;
        }));
        this.itemName.text = this.itemData.name;
        this.longPressListener.onClick = new UIEventListener.VoidDelegate(this.OnItemClick);
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
        this.itemData = null;
        // Resets the icon to the fixed asset named here, so the last material's texture is not
        // left showing.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>("ImgIcon_000", delegate (Texture2D _tex)
        {
            this.itemIcon.mainTexture = _tex;
        }));
        this.itemName.text = string.Empty;
        this.itemAmount.text = string.Empty;
    }

    public void UpdateCount(int _compositeAmount)
    {
        if (this.itemData == null)
        {
            return;
        }
        Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.itemData.id);
        // The required total scales with the number of composites: reqAmount 3 and
        // _compositeAmount 2 need 6, so owning 5 takes the red branch and shows
        // [FF0000]5[9F1F00]/6[-] in NGUI color markup.
        if (pack.amount < this.reqAmount * _compositeAmount)
        {
            this.itemAmount.text = string.Concat(new object[]
            {
                "[FF0000]",
                pack.amount,
                "[9F1F00]/",
                this.reqAmount * _compositeAmount,
                "[-]"
            });
        }
        else
        {
            this.itemAmount.text = string.Concat(new object[]
            {
                "[9F1F00]",
                pack.amount,
                "/",
                this.reqAmount * _compositeAmount,
                "[-]"
            });
        }
    }

    private void OnItemClick(GameObject _obj)
    {
        if (this.itemData == null)
        {
            return;
        }
        GetEquipMaterialHintWindow.OpenByResources(this.itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null);
    }
}
