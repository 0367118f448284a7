/*
 * Runs a three-tab composite screen for gems, equipment evolve crystals and experience items, with
 * one tab's panel open at a time. Opening takes an optional list of ints. Its first entry picks a
 * tab, and for the composite cases its second entry is an item id to jump straight to. The
 * compositeTag field records the open tab, and each tab switch opens the chosen panel, closes the
 * other two and refreshes the selection marks. Jumping to an item checks the item's open recipes,
 * then either hands the item to that tab's panel or opens the get-item hint window.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemCompositeController : MonoBehaviour
{
    /// <summary>
    /// Which tab is open; None means no tab has been chosen yet, and UpdateSelectHint then shows no
    /// mark at all.
    /// </summary>
    private enum CompositeTag
    {
        None,
        gem,
        equipEvolveCrystal,
        expItem
    }

    private ItemCompositeController.CompositeTag compositeTag;
    [SerializeField]
    private SmeltGemController smeltGemController;
    [SerializeField]
    private SmeltEquipEvolveCrystalController smeltEquipEvolveCrystalController;
    [SerializeField]
    private SmeltExpItemController smeltExpItemController;
    [SerializeField]
    private UIButton openSmeltGemControllerButton;
    [SerializeField]
    private UIButton openSmeltEquipEvolveCrystalControllerButton;
    [SerializeField]
    private UIButton openSmeltExpItemControllerButton;
    [SerializeField]
    private GameObject openSmeltGemControllerSelectHint;
    [SerializeField]
    private GameObject openSmeltEquipEvolveCrystalControllerSelectHint;
    [SerializeField]
    private GameObject openSmeltExpItemControllerSelectHint;

    /// <summary>
    /// Wires each tab button to its handler; EventDelegate.Set replaces any handlers already on the
    /// button rather than adding to them.
    /// </summary>
    private void Start()
    {
        EventDelegate.Set(this.openSmeltGemControllerButton.onClick, new EventDelegate.Callback(this.OnOpenSmeltGemControllerButtonClicked));
        EventDelegate.Set(this.openSmeltEquipEvolveCrystalControllerButton.onClick, new EventDelegate.Callback(this.OnOpenSmeltEquipEvolveCrystalControllerButtonClicked));
        EventDelegate.Set(this.openSmeltExpItemControllerButton.onClick, new EventDelegate.Callback(this.OnOpenSmeltExpItemControllerButtonClicked));
    }

    /// <summary>
    /// Shows the screen and chooses a tab from param: null opens the gem tab, otherwise args[0] is
    /// read as a SmeltSystemEntrance tag and, for the three composite tags, args[1] as the item id.
    /// A tag not listed in the switch leaves the screen shown with no tab opened.
    /// </summary>
    public void OpenItemCompositeController(object param)
    {
        base.gameObject.SetActive(true);
        // Cleared before the switch so the tab handlers' already-open guard never skips the panel
        // the caller asks for, even when that tab was the last one used.
        this.compositeTag = ItemCompositeController.CompositeTag.None;
        if (param != null)
        {
            List<int> args = param as List<int>;
            SmeltSystemEntrance.SmeltSystemTagEnum smeltSystemTagEnum = (SmeltSystemEntrance.SmeltSystemTagEnum)args[0];
            switch (smeltSystemTagEnum)
            {
                case SmeltSystemEntrance.SmeltSystemTagEnum.gemList:
                    this.OnOpenSmeltGemControllerButtonClicked();
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.gemComposite:
                    this.OnOpenSmeltGemControllerButtonClicked();
                    {
                        // The gem panel is opened on the line above, then the item is handed to it
                        // through the recipe check in OpenGemCompositeWindow.
                        this.OpenGemCompositeWindow(Convert.ToInt64(args[1]));
                    }
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.equipEvolveCrystalList:
                    this.OnOpenSmeltEquipEvolveCrystalControllerButtonClicked();
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.equipEvolveCrystalComposite:
                    this.OnOpenSmeltEquipEvolveCrystalControllerButtonClicked();
                    {
                        this.OpenEquipEvolveCrystalCompositeWindow(Convert.ToInt64(args[1]));
                    }
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.expItemList:
                    this.OnOpenSmeltExpItemControllerButtonClicked();
                    break;
                case SmeltSystemEntrance.SmeltSystemTagEnum.expItemComposite:
                    {
                        long itemId = Convert.ToInt64(args[1]);
                        ItemData itemDataById = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
                        // The item's effect value picks the element the experience panel opens
                        // with, matched against the four EXP_ADDITION parameters; an effect
                        // matching none of them falls back to earth. The item then goes through
                        // OpenExpItemCompositeWindow.
                        if (itemDataById.effect == (int)ParameterData.Find(ParameterEnum.EXP_ADDITION_EARTH))
                        {
                            this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.earth);
                        }
                        else if (itemDataById.effect == (int)ParameterData.Find(ParameterEnum.EXP_ADDITION_WATER))
                        {
                            this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.water);
                        }
                        else if (itemDataById.effect == (int)ParameterData.Find(ParameterEnum.EXP_ADDITION_FIRE))
                        {
                            this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.fire);
                        }
                        else if (itemDataById.effect == (int)ParameterData.Find(ParameterEnum.EXP_ADDITION_WIND))
                        {
                            this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.wind);
                        }
                        else
                        {
                            this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.earth);
                        }
                        this.OpenExpItemCompositeWindow(itemId);
                    }
                    break;
            }
        }
        else
        {
            this.OnOpenSmeltGemControllerButtonClicked();
        }
    }

    public void CloseItemCompositeController()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Filters the loaded CompositeData to open gem recipes whose product is this item; the gem
    /// panel gets the item only when the loop below finds a recipe with a material, else the hint
    /// window about obtaining it is shown.
    /// </summary>
    private void OpenGemCompositeWindow(long _itemId)
    {
        ItemData _itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(_itemId);
        bool noRecipeHasMaterial = true;
        List<CompositeData> recipes = (from x in TeldatiaModuleManager.dataModule.LoadSourceData<CompositeData>()
                                    where x.productType == (int)ProductType.GEM && x.open == 1 && x.product.id == _itemData.id
                                    select x).ToList<CompositeData>();
        for (int i = 0; i < recipes.Count; i++)
        {
            // A recipe counts as combinable if any one of its three material slots is set. An
            // empty recipe list leaves noRecipeHasMaterial true.
            if (recipes[i].material1 != null || recipes[i].material2 != null || recipes[i].material3 != null)
            {
                noRecipeHasMaterial = false;
                break;
            }
        }
        if (noRecipeHasMaterial)
        {
            GetEquipMaterialHintWindow.OpenByResources(_itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null);
        }
        else
        {
            this.smeltGemController.OnSmeltGemWindows(_itemData);
        }
    }

    /// <summary>
    /// Same check as OpenGemCompositeWindow but over EQUIP_EVOLVE_CRYSTAL recipes; the crystal
    /// panel's ItemSelected repeats this check itself before opening its composite window.
    /// </summary>
    private void OpenEquipEvolveCrystalCompositeWindow(long _itemId)
    {
        ItemData _itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(_itemId);
        bool noRecipeHasMaterial = true;
        List<CompositeData> recipes = (from x in TeldatiaModuleManager.dataModule.LoadSourceData<CompositeData>()
                                    where x.productType == (int)ProductType.EQUIP_EVOLVE_CRYSTAL && x.open == 1 && x.product.id == _itemData.id
                                    select x).ToList<CompositeData>();
        for (int i = 0; i < recipes.Count; i++)
        {
            if (recipes[i].material1 != null || recipes[i].material2 != null || recipes[i].material3 != null)
            {
                noRecipeHasMaterial = false;
                break;
            }
        }
        if (noRecipeHasMaterial)
        {
            GetEquipMaterialHintWindow.OpenByResources(_itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null);
        }
        else
        {
            this.smeltEquipEvolveCrystalController.ItemSelected(_itemData);
        }
    }

    /// <summary>
    /// Same material check, but the recipes come from smeltService.GetCompositeDatasByItemId rather
    /// than a filter over the loaded source data, and the item goes to the experience panel's
    /// ItemSelected.
    /// </summary>
    private void OpenExpItemCompositeWindow(long _itemId)
    {
        ItemData itemDataById = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(_itemId);
        bool noRecipeHasMaterial = true;
        List<CompositeData> compositeDatasByItemId = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByItemId(_itemId);
        for (int i = 0; i < compositeDatasByItemId.Count; i++)
        {
            if (compositeDatasByItemId[i].material1 != null || compositeDatasByItemId[i].material2 != null || compositeDatasByItemId[i].material3 != null)
            {
                noRecipeHasMaterial = false;
                break;
            }
        }
        if (noRecipeHasMaterial)
        {
            GetEquipMaterialHintWindow.OpenByResources(itemDataById, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null);
        }
        else
        {
            this.smeltExpItemController.ItemSelected(itemDataById);
        }
    }

    /// <summary>
    /// Shows the mark only on the tab matching compositeTag; with None all three are hidden.
    /// </summary>
    private void UpdateSelectHint()
    {
        this.openSmeltGemControllerSelectHint.SetActive(this.compositeTag == ItemCompositeController.CompositeTag.gem);
        this.openSmeltEquipEvolveCrystalControllerSelectHint.SetActive(this.compositeTag == ItemCompositeController.CompositeTag.equipEvolveCrystal);
        this.openSmeltExpItemControllerSelectHint.SetActive(this.compositeTag == ItemCompositeController.CompositeTag.expItem);
    }

    /// <summary>
    /// The guard makes a click on the already open tab a no-op; OpenItemCompositeController clears
    /// compositeTag first so its call here is never skipped.
    /// </summary>
    private void OnOpenSmeltGemControllerButtonClicked()
    {
        if (this.compositeTag == ItemCompositeController.CompositeTag.gem)
        {
            return;
        }
        this.compositeTag = ItemCompositeController.CompositeTag.gem;
        this.smeltGemController.OpenSmeltGemController();
        this.smeltEquipEvolveCrystalController.CloseSmeltEquipEvolveCrystalController();
        this.smeltExpItemController.CloseSmeltExpItemController();
        this.UpdateSelectHint();
    }

    /// <summary>
    /// The guard matters here because OpenSmeltEquipEvolveCrystalController instantiates a new row
    /// per product on every call without clearing existing ones, so opening twice would list each
    /// crystal twice.
    /// </summary>
    private void OnOpenSmeltEquipEvolveCrystalControllerButtonClicked()
    {
        if (this.compositeTag == ItemCompositeController.CompositeTag.equipEvolveCrystal)
        {
            return;
        }
        this.compositeTag = ItemCompositeController.CompositeTag.equipEvolveCrystal;
        this.smeltEquipEvolveCrystalController.OpenSmeltEquipEvolveCrystalController();
        this.smeltExpItemController.CloseSmeltExpItemController();
        this.smeltGemController.CloseSmeltGemController();
        this.UpdateSelectHint();
    }

    /// <summary>
    /// Opening the tab by button passes none, which the experience panel turns into earth.
    /// </summary>
    private void OnOpenSmeltExpItemControllerButtonClicked()
    {
        this.OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType.none);
    }

    /// <summary>
    /// Shared by the button and the jump-to-item path; when the experience tab is already open,
    /// elementType is ignored and the current element stays.
    /// </summary>
    private void OpenSmeltExpItemController(SmeltExpItemController.ExpItemElementType elementType)
    {
        if (this.compositeTag == ItemCompositeController.CompositeTag.expItem)
        {
            return;
        }
        this.compositeTag = ItemCompositeController.CompositeTag.expItem;
        this.smeltExpItemController.OpenSmeltExpItemController(elementType);
        this.smeltEquipEvolveCrystalController.CloseSmeltEquipEvolveCrystalController();
        this.smeltGemController.CloseSmeltGemController();
        this.UpdateSelectHint();
    }
}
