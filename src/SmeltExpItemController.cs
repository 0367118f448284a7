/*
 * Lists experience items produced by recipes, filtered by one of four elements chosen with tab
 * buttons, and opens the composite window for a selected item. Opening caches the EXP_ITEM recipes
 * sorted by id and picks the element. CreateUI builds the rows for that element, and the element
 * buttons rebuild them in place. Rows are pooled in smeltSmeltExpItemUIs and reused across element
 * switches, and closing destroys them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SmeltExpItemController : MonoBehaviour
{
    /// <summary>
    /// none is only a request value meaning no preference; OpenSmeltExpItemController replaces it
    /// with earth, so currentType never holds none after an open.
    /// </summary>
    public enum ExpItemElementType
    {
        none,
        earth,
        water,
        fire,
        wind
    }

    private SmeltExpItemController.ExpItemElementType currentType;
    /// <summary>
    /// Set only by OpenSmeltExpItemController; CreateUI filters this cache, so an element switch
    /// reads the recipes fetched at open time.
    /// </summary>
    private List<CompositeData> compositeDatas;
    [SerializeField]
    private GameObject tempSmeltExpItemObject;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UIButton earthTypeButton;
    [SerializeField]
    private UIButton waterTypeButton;
    [SerializeField]
    private UIButton fireTypeButton;
    [SerializeField]
    private UIButton windTypeButton;
    [SerializeField]
    private CompositeItemWindow compositeItemWindow;
    private List<SingleSmeltExpItemUI> smeltSmeltExpItemUIs = new List<SingleSmeltExpItemUI>();

    private void Start()
    {
        EventDelegate.Set(this.earthTypeButton.onClick, new EventDelegate.Callback(this.OnEarthTypeButtonClick));
        EventDelegate.Set(this.waterTypeButton.onClick, new EventDelegate.Callback(this.OnWaterTypeButtonClick));
        EventDelegate.Set(this.fireTypeButton.onClick, new EventDelegate.Callback(this.OnFireTypeButtonClick));
        EventDelegate.Set(this.windTypeButton.onClick, new EventDelegate.Callback(this.OnWindTypeButtonClick));
    }

    /// <summary>
    /// Must run before CreateUI or any element button click, since those read compositeDatas.
    /// </summary>
    public void OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType type)
    {
        this.compositeDatas = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByProductType((int)ProductType.EXP_ITEM);
        this.compositeDatas = (from x in this.compositeDatas
                               orderby x.id
                               select x).ToList<CompositeData>();
        base.gameObject.SetActive(true);
        if (type != SmeltExpItemController.ExpItemElementType.none)
        {
            this.currentType = type;
        }
        else
        {
            this.currentType = SmeltExpItemController.ExpItemElementType.earth;
        }
        this.CreateUI();
        this.UpdateSelectHint();
    }

    private void CreateUI()
    {
        // Maps the element to the product effect value that marks it, from the EXP_ADDITION
        // parameters; the default branch covers none and uses earth.
        int expAdditionType_;
        switch (this.currentType)
        {
            case SmeltExpItemController.ExpItemElementType.earth:
                expAdditionType_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
                break;
            case SmeltExpItemController.ExpItemElementType.water:
                expAdditionType_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER));
                break;
            case SmeltExpItemController.ExpItemElementType.fire:
                expAdditionType_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE));
                break;
            case SmeltExpItemController.ExpItemElementType.wind:
                expAdditionType_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND));
                break;
            default:
                expAdditionType_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH));
                break;
        }
        // Keeps recipes whose product carries that effect, then reduces them to distinct products
        // in the order of each product's first recipe id.
        List<CompositeData> elementCompositeDatas = (from x in this.compositeDatas
                                    where x.product.effect == expAdditionType_
                                    select x).ToList<CompositeData>();
        List<ItemData> products = new List<ItemData>();
        for (int i = 0; i < elementCompositeDatas.Count; i++)
        {
            if (!products.Contains(elementCompositeDatas[i].product))
            {
                products.Add(elementCompositeDatas[i].product);
            }
        }
        // Resizes the row pool to the product count before filling it: with 5 rows and 3 products
        // rowDifference is 2 and the first two rows are destroyed; with 2 rows and 4 products two
        // rows are instantiated. Equal counts reuse every row.
        int rowDifference = Mathf.Abs(products.Count - this.smeltSmeltExpItemUIs.Count);
        if (products.Count > this.smeltSmeltExpItemUIs.Count)
        {
            for (int j = 0; j < rowDifference; j++)
            {
                GameObject rowObject = UnityEngine.Object.Instantiate<GameObject>(this.tempSmeltExpItemObject);
                // Reparenting keeps the world transform, so scale and position are reset in local
                // space before the grid repositions.
                rowObject.transform.parent = this.grid.transform;
                rowObject.transform.localScale = Vector3.one;
                rowObject.transform.localPosition = Vector3.zero;
                this.smeltSmeltExpItemUIs.Add(rowObject.GetComponent<SingleSmeltExpItemUI>());
            }
        }
        else if (products.Count < this.smeltSmeltExpItemUIs.Count)
        {
            for (int k = 0; k < rowDifference; k++)
            {
                // Always removes from the front, so the surviving rows keep their order and are
                // overwritten below.
                UnityEngine.Object.DestroyImmediate(this.smeltSmeltExpItemUIs[0].gameObject);
                this.smeltSmeltExpItemUIs.Remove(this.smeltSmeltExpItemUIs[0]);
            }
        }
        // Every pooled row gets new data, since a reused row may still show an item from the
        // previous element.
        for (int l = 0; l < products.Count; l++)
        {
            this.smeltSmeltExpItemUIs[l].SetItemData(products[l], this);
        }
        this.grid.Reposition();
        this.scrollView.ResetPosition();
    }

    /// <summary>
    /// Destroys the whole pool, so the next open's CreateUI instantiates every row afresh.
    /// </summary>
    public void CloseSmeltExpItemController()
    {
        for (int i = 0; i < this.smeltSmeltExpItemUIs.Count; i++)
        {
            UnityEngine.Object.DestroyImmediate(this.smeltSmeltExpItemUIs[i].gameObject);
        }
        this.smeltSmeltExpItemUIs.Clear();
        base.gameObject.SetActive(false);
    }

    public void UpdateSpecificItemAmount(long _itemId)
    {
        SingleSmeltExpItemUI singleSmeltExpItemUI = this.smeltSmeltExpItemUIs.FirstOrDefault((SingleSmeltExpItemUI x) => x.ITEM_DATA.id == _itemId);
        if (singleSmeltExpItemUI != null)
        {
            singleSmeltExpItemUI.UpdateAmount();
            singleSmeltExpItemUI.UpdateCanCompositeHint();
        }
    }

    /// <summary>
    /// Disables the button of the current element, so only the other three can be pressed.
    /// </summary>
    private void UpdateSelectHint()
    {
        this.earthTypeButton.isEnabled = (this.currentType != SmeltExpItemController.ExpItemElementType.earth);
        this.waterTypeButton.isEnabled = (this.currentType != SmeltExpItemController.ExpItemElementType.water);
        this.fireTypeButton.isEnabled = (this.currentType != SmeltExpItemController.ExpItemElementType.fire);
        this.windTypeButton.isEnabled = (this.currentType != SmeltExpItemController.ExpItemElementType.wind);
    }

    /// <summary>
    /// Unlike the crystal panel, the recipes come from smeltService.GetCompositeDatasByItemId; with
    /// no recipe or none with a material, the get-item hint window opens instead of the composite
    /// window. The window callback refreshes all rows, not only the ids it passes.
    /// </summary>
    public void ItemSelected(ItemData _itemData)
    {
        bool hasNoMaterials = true;
        List<CompositeData> compositeDatasByItemId = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByItemId(_itemData.id);
        for (int i = 0; i < compositeDatasByItemId.Count; i++)
        {
            if (compositeDatasByItemId[i].material1 != null || compositeDatasByItemId[i].material2 != null || compositeDatasByItemId[i].material3 != null)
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
                for (int l = 0; l < this.smeltSmeltExpItemUIs.Count; l++)
                {
                    this.smeltSmeltExpItemUIs[l].UpdateAmount();
                    this.smeltSmeltExpItemUIs[l].UpdateCanCompositeHint();
                }
            };
            this.compositeItemWindow.OpenByScene(_itemData, action);
        }
    }

    /// <summary>
    /// Each element handler returns early on the current element; otherwise it sets the element,
    /// rebuilds the rows through the pool and updates which button is disabled.
    /// </summary>
    private void OnEarthTypeButtonClick()
    {
        if (this.currentType == SmeltExpItemController.ExpItemElementType.earth)
        {
            return;
        }
        this.currentType = SmeltExpItemController.ExpItemElementType.earth;
        this.CreateUI();
        this.UpdateSelectHint();
    }

    private void OnWaterTypeButtonClick()
    {
        if (this.currentType == SmeltExpItemController.ExpItemElementType.water)
        {
            return;
        }
        this.currentType = SmeltExpItemController.ExpItemElementType.water;
        this.CreateUI();
        this.UpdateSelectHint();
    }

    private void OnFireTypeButtonClick()
    {
        if (this.currentType == SmeltExpItemController.ExpItemElementType.fire)
        {
            return;
        }
        this.currentType = SmeltExpItemController.ExpItemElementType.fire;
        this.CreateUI();
        this.UpdateSelectHint();
    }

    private void OnWindTypeButtonClick()
    {
        if (this.currentType == SmeltExpItemController.ExpItemElementType.wind)
        {
            return;
        }
        this.currentType = SmeltExpItemController.ExpItemElementType.wind;
        this.CreateUI();
        this.UpdateSelectHint();
    }
}
