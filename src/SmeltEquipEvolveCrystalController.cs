/*
 * Lists each equipment evolve crystal produced by a recipe of this product type, one row per
 * distinct product, and opens the composite window for a row that has materials. Opening builds
 * the rows and closing destroys them, so the two must alternate; smeltEquipEvolveCrystalUIs tracks
 * the live rows for refreshes. After a composite, the window's callback refreshes every row's
 * amount and mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SmeltEquipEvolveCrystalController : MonoBehaviour
{
    [SerializeField]
    private GameObject tempSmeltEquipEvolveCrystalObject;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private CompositeItemWindow compositeItemWindow;
    private List<SingleSmeltEquipEvolveCrystalUI> smeltEquipEvolveCrystalUIs = new List<SingleSmeltEquipEvolveCrystalUI>();

    /// <summary>
    /// Recipes are sorted by id and then reduced to distinct products with List.Contains, so each
    /// product appears once, in the order of its lowest-id recipe; e.g. recipes 7→A, 3→B, 5→A give
    /// rows B, A.
    /// </summary>
    public void OpenSmeltEquipEvolveCrystalController()
    {
        List<CompositeData> compositeDatasByProductType = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByProductType((int)ProductType.EQUIP_EVOLVE_CRYSTAL);
        compositeDatasByProductType = (from x in compositeDatasByProductType
                                       orderby x.id
                                       select x).ToList<CompositeData>();
        List<ItemData> products = new List<ItemData>();
        for (int i = 0; i < compositeDatasByProductType.Count; i++)
        {
            if (!products.Contains(compositeDatasByProductType[i].product))
            {
                products.Add(compositeDatasByProductType[i].product);
            }
        }
        base.gameObject.SetActive(true);
        for (int j = 0; j < products.Count; j++)
        {
            GameObject rowObject = UnityEngine.Object.Instantiate<GameObject>(this.tempSmeltEquipEvolveCrystalObject);
            // Setting transform.parent keeps the world transform, so local scale and position are
            // reset before grid.Reposition lays the rows out.
            rowObject.transform.parent = this.grid.transform;
            rowObject.transform.localScale = Vector3.one;
            rowObject.transform.localPosition = Vector3.zero;
            SingleSmeltEquipEvolveCrystalUI crystalUI = rowObject.GetComponent<SingleSmeltEquipEvolveCrystalUI>();
            crystalUI.SetItemData(products[j], this);
            this.smeltEquipEvolveCrystalUIs.Add(crystalUI);
        }
        this.grid.Reposition();
        this.scrollView.ResetPosition();
    }

    public void CloseSmeltEquipEvolveCrystalController()
    {
        for (int i = 0; i < this.smeltEquipEvolveCrystalUIs.Count; i++)
        {
            // DestroyImmediate takes the rows out of the grid at once rather than at frame end, so
            // a following open in the same frame does not lay out the old children.
            UnityEngine.Object.DestroyImmediate(this.smeltEquipEvolveCrystalUIs[i].gameObject);
        }
        this.smeltEquipEvolveCrystalUIs.Clear();
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes only the row showing _itemId and does nothing if that item has no row, for example
    /// while the panel is closed.
    /// </summary>
    public void UpdateSpecificItemAmount(long _itemId)
    {
        SingleSmeltEquipEvolveCrystalUI singleSmeltEquipEvolveCrystalUI = this.smeltEquipEvolveCrystalUIs.FirstOrDefault((SingleSmeltEquipEvolveCrystalUI x) => x.ITEM_DATA.id == _itemId);
        if (singleSmeltEquipEvolveCrystalUI != null)
        {
            singleSmeltEquipEvolveCrystalUI.UpdateAmount();
            singleSmeltEquipEvolveCrystalUI.UpdateCanCompositeHint();
        }
    }

    /// <summary>
    /// Re-queries the open crystal recipes for the item with the same filter as
    /// ItemCompositeController, so row clicks get the same material check. The refresh callback
    /// ignores the ids it is passed and updates every row rather than only those.
    /// </summary>
    public void ItemSelected(ItemData _itemData)
    {
        bool hasNoMaterials = true;
        List<CompositeData> openCompositeDatas = (from x in TeldatiaModuleManager.dataModule.LoadSourceData<CompositeData>()
                                    where x.productType == (int)ProductType.EQUIP_EVOLVE_CRYSTAL && x.open == 1 && x.product.id == _itemData.id
                                    select x).ToList<CompositeData>();
        for (int i = 0; i < openCompositeDatas.Count; i++)
        {
            if (openCompositeDatas[i].material1 != null || openCompositeDatas[i].material2 != null || openCompositeDatas[i].material3 != null)
            {
                hasNoMaterials = false;
                break;
            }
        }
        if (hasNoMaterials)
        {
            GetEquipMaterialHintWindow.OpenByResources(_itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null);
        }
        else
        {
            Action<List<long>> action = delegate (List<long> updateMaterialIds)
            {
                for (int l = 0; l < this.smeltEquipEvolveCrystalUIs.Count; l++)
                {
                    this.smeltEquipEvolveCrystalUIs[l].UpdateAmount();
                    this.smeltEquipEvolveCrystalUIs[l].UpdateCanCompositeHint();
                }
            };
            this.compositeItemWindow.OpenByScene(_itemData, action);
        }
    }
}
