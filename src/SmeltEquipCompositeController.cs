/*
 * Shows the equipment slices in the bag as a scrollable list and passes the chosen one to the
 * composite info panel. OpenEquipComposite activates the panel and starts a coroutine. That
 * coroutine builds a shared batched icon texture once, then rebuilds the list. The list reuses a
 * pool of row objects, grows or shrinks it to match the bag, and hands each row this controller.
 * Stacks that can be composed come ahead of the rest. currentSelectedEquipSliceID links selection,
 * close and rebuild: while it is not positive, a rebuild clears the info panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SmeltEquipCompositeController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleEquipSliceObject;

    [SerializeField]
    private SmeltEquipCompositeInfo compositeEquipInfo;

    [SerializeField]
    private UIScrollView equipSliceScrollView;

    [SerializeField]
    private UIGrid equipSliceGrid;

    [SerializeField]
    private SliceCompositeController sliceCompositeController;

    /// <summary>
    /// 显示没有合成数据时的提示
    /// </summary>
    [SerializeField]
    private GameObject nothingHintObject;

    /// <summary>
    /// Batched icon texture for the equipment slice sprites in the bag at first load; once set, it
    /// is reused for later openings.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    /// <summary>
    /// -1 means nothing is selected; EquipSliceSelected sets it from the picked pack's itemId and
    /// CloseEquipComposite resets it.
    /// </summary>
    private long currentSelectedEquipSliceID = -1;

    /// <summary>
    /// Pool of row components in grid order; CreateSingleCompositeEquip resizes it to the bag count
    /// and rebinds every row.
    /// </summary>
    private List<SingleSmeltEquipSliceUI> equipSliceUIs = new List<SingleSmeltEquipSliceUI> ();

    public void OpenEquipComposite ()
    {
        gameObject.SetActive (true);

        // The coroutine runs on ViewManager.Inst, so its lifetime follows ViewManager's object
        // rather than this panel's.
        ViewManager.Inst.StartCoroutine (LoadDynamicBatchingTexture ());
    }

    private System.Collections.IEnumerator LoadDynamicBatchingTexture ()
    {
        // Only the first opening builds the texture, and its icon names come from the bag as it is
        // at that moment.
        if (dbTexture == null) {
            LoadingAnimation.Open (LoadingAnimationType.NoMask);

            List<string> _iconNames = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type==(int)Constants.ItemType.SLICE_EQUIPMENT).Select (x => x.detail.spriteName).ToList ();
            // Yielding on the nested coroutine makes the list build below wait until the callback
            // has stored the texture.
            yield return ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture (_iconNames.ToArray (), (DynamicBatchingTexture tex_) => {
                dbTexture = tex_;
            }));

            LoadingAnimation.Close ();
        }

        CreateSingleCompositeEquip ();
    }

    private void CreateSingleCompositeEquip ()
    {
        var bagItems = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT).ToList ();
        var canCompoundItems = new List<Packet.Pack> ();
        var cannotCompoundItems = new List<Packet.Pack> ();
        var equipSlService = TeldatiaModuleManager.dataModule.equipService;
        // The level-0 evolve material cost is the count a stack must reach to be composable; with
        // a cost of 30, a stack of 29 goes to cannotCompoundItems and a stack of 30 to
        // canCompoundItems.
        var costMat = equipSlService.GetEquipEvolveMaterialCost (0);

        for (int i = 0; i < bagItems.Count; i++) {
            var eqData = equipSlService.GetEquipDataBySliceID (bagItems [i].detail.id);
            if (bagItems [i].amount < costMat) {
                cannotCompoundItems.Add (bagItems [i]);
            } else {
                canCompoundItems.Add (bagItems [i]);
            }
        }

        // The pool is matched to the bag count: 5 slices and 3 rows creates 2 rows, while 2 slices
        // and 5 rows destroys 3.
        if (bagItems.Count != equipSliceUIs.Count) {
            if (bagItems.Count > equipSliceUIs.Count) {
                int createCount = bagItems.Count - equipSliceUIs.Count;
                for (int i = 0; i < createCount; i++) {
                    GameObject createS = Instantiate (singleEquipSliceObject);
                    SingleSmeltEquipSliceUI singleEquipSliceUI = createS.GetComponent<SingleSmeltEquipSliceUI> ();
                    equipSliceUIs.Add (singleEquipSliceUI);

                    createS.transform.parent = equipSliceGrid.transform;
                    createS.transform.localScale = Vector3.one;
                }
            } else {
                int destroyCount = equipSliceUIs.Count - bagItems.Count;
                for (int i = 0; i < destroyCount; i++) {
                    // Rows are removed from the front; every remaining row is rebound below, so no
                    // row keeps stale data.
                    DestroyImmediate (equipSliceUIs [0].gameObject);
                    equipSliceUIs.Remove (equipSliceUIs [0]);
                }
            }
        }

        nothingHintObject.SetActive (bagItems.Count <= 0);

        // With an empty bag the pool is already emptied and the hint is shown, and the method
        // returns before sorting or repositioning.
        if (bagItems.Count <= 0) {
            // The guide window pointing to missions, PVP and KACHA opens unless the player has
            // reached the configured level and is at exactly the configured tutorial progress.
            if (TeldatiaModuleManager.dataModule.playerService.Level <
                TutorialManager.Inst.sliceCompositeWithoutGuideWindowCondition.level ||
                TeldatiaModuleManager.dataModule.tutorialService.progress !=
                TutorialManager.Inst.sliceCompositeWithoutGuideWindowCondition.progress) {
                string title = TeldatiaModuleManager.dataModule.GetGameText ("EQUIP_GET_HINT_TITLE");
                string message = TeldatiaModuleManager.dataModule.GetGameText ("EQUIP_GET_HINT_MESSAGE");
                GuideWindow.OpenByResources (title, message,
                    new List<SystemIdEnum> { SystemIdEnum.MISSION, SystemIdEnum.PVP, SystemIdEnum.KACHA });
            }

            return;
        }

        // OrderBy is stable, so each later sort is the stronger key and earlier ones only break
        // ties. The final order is rare high to low, then lockType ascending, equipPart ascending,
        // powerLevel high to low, and detail id high to low. For example, two equally rare slices
        // with the same lockType and part show the higher powerLevel first.
        canCompoundItems = canCompoundItems.OrderByDescending (x => x.detail.id).ToList ();
        canCompoundItems = canCompoundItems.OrderByDescending (x => equipSlService.GetEquipDataBySliceID (x.detail.id).powerLevel).ToList ();
        canCompoundItems = canCompoundItems.OrderBy (x => equipSlService.GetEquipDataBySliceID (x.detail.id).equipPart).ToList ();
        canCompoundItems = canCompoundItems.OrderBy (x => equipSlService.GetEquipDataBySliceID (x.detail.id).lockType).ToList ();
        canCompoundItems = canCompoundItems.OrderByDescending (x => x.detail.rare).ToList ();

        // Same key order for the stacks below the cost.
        cannotCompoundItems = cannotCompoundItems.OrderByDescending (x => x.detail.id).ToList ();
        cannotCompoundItems = cannotCompoundItems.OrderByDescending (x => equipSlService.GetEquipDataBySliceID (x.detail.id).powerLevel).ToList ();
        cannotCompoundItems = cannotCompoundItems.OrderBy (x => equipSlService.GetEquipDataBySliceID (x.detail.id).equipPart).ToList ();
        cannotCompoundItems = cannotCompoundItems.OrderBy (x => equipSlService.GetEquipDataBySliceID (x.detail.id).lockType).ToList ();
        cannotCompoundItems = cannotCompoundItems.OrderByDescending (x => x.detail.rare).ToList ();

        // Composable stacks come first; both lists together equal the bag count, which is the pool
        // size, so each row is bound exactly once.
        List<Packet.Pack> finalItems = new List<Packet.Pack> ();
        finalItems.AddRange (canCompoundItems);
        finalItems.AddRange (cannotCompoundItems);

        for (int i = 0; i < finalItems.Count; i++) {
            equipSliceUIs [i].SetSmeltEquipSlice (finalItems [i], this);
        }

        // With no selection, the info panel is updated with nulls so it shows no slice.
        if (currentSelectedEquipSliceID <= 0) {
            compositeEquipInfo.UpdateCompositeEquipInfo (null,null);
        }

        equipSliceGrid.Reposition ();
        equipSliceScrollView.ResetPosition ();
    }

    public void CloseEquipComposite ()
    {
        // Resetting here makes the next rebuild clear the info panel.
        currentSelectedEquipSliceID = -1;

        compositeEquipInfo.ClearCompositeEquipInfo ();

        gameObject.SetActive (false);
    }

    public void EquipSliceSelected (Packet.Pack equipSliceItem_)
    {
        // Packs with a negative id are ignored.
        if (equipSliceItem_.id < 0) {
            return;
        }
        currentSelectedEquipSliceID = equipSliceItem_.itemId;

        // The callback handed to the info panel records {1, id} as the view's current parameter
        // and refreshes the remind marker; 1 is equipComposite in SmeltSystemTagEnum.
        compositeEquipInfo.UpdateCompositeEquipInfo (equipSliceItem_, () => {
            ViewManager.ChangeCurrentParameter (new List<int> { 1, equipSliceItem_.id });
            sliceCompositeController.UpdateRemindObject ();
        });
    }

    public void UpdateSpecificEquipSliceUI (long sliceID_)
    {
        // Finds the row by pack id and rebinds it to its own pack so it redraws; nothing happens
        // when no row matches. SmeltEquipCompositeInfo calls this when its animation ends.
        var uiItem = equipSliceUIs.FirstOrDefault (x => x.SLICE_ITEM.id == sliceID_);

        if (uiItem != null) {
            uiItem.SetSmeltEquipSlice (uiItem.SLICE_ITEM, this);
        }
    }

    public void OpenSpecificEquip (int equipSid_)
    {
        
    }

    public void SetTexture (string _iconName, UITexture _uiTexture)
    {
        // Draws an icon from the shared batched texture, which depends on dbTexture having been
        // set by LoadDynamicBatchingTexture.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture (dbTexture, _iconName, _uiTexture);
    }
}
