/*
 * Builds the list of equipment slices in the bag as pooled rows and feeds the chosen slice to an
 * info panel. CreateSingleCompositeEquip splits slices by whether their amount reaches the cost
 * returned by GetEquipEvolveMaterialCost(0), sorts each group by the equipment each slice makes,
 * and lists the sufficient group first. EquipSliceSelected records a picked slice and shows it in
 * the panel, and UpdateSpecificEquipSliceUI redraws a single row. Closing clears the selection and
 * the panel.
 */
using Packet;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipSliceListController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleEquipSliceObject;

    [SerializeField]
    private CompositeEquipInfo compositeEquipInfo;

    [SerializeField]
    private UIScrollView equipSliceScrollView;

    [SerializeField]
    private UIGrid equipSliceGrid;

    [SerializeField]
    private HomepageEquipSystemVer5 homepageEquipSystem;

    /// <summary>
    /// A value of -1 means nothing is selected. It is set from the pack's itemId and reset on
    /// close.
    /// </summary>
    private long currentSelectedEquipSliceID = -1L;

    private List<SingleEquipSliceUI> equipSliceUIs = new List<SingleEquipSliceUI>();

    public void OpenEquipComposite()
    {
        this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipSliceList;
        this.CreateSingleCompositeEquip();
    }

    private void CreateSingleCompositeEquip()
    {
        base.gameObject.SetActive(true);
        List<Packet.Pack> slices = (from x in TeldatiaModuleManager.dataModule.bagService.items
                                  where x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT
                                  select x).ToList<Packet.Pack>();
        List<Packet.Pack> enoughSlices = new List<Packet.Pack>();
        List<Packet.Pack> shortSlices = new List<Packet.Pack>();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        // The level-0 cost is the threshold. For example, with a cost of 10, a slice with amount 9
        // goes to the short group and is listed after every slice with 10 or more, whatever its
        // rarity.
        int equipEvolveMaterialCost = equipService.GetEquipEvolveMaterialCost(0);
        for (int i = 0; i < slices.Count; i++)
        {
            ItemData equipDataBySliceID = equipService.GetEquipDataBySliceID(slices[i].detail.id);
            if (slices[i].amount < equipEvolveMaterialCost)
            {
                shortSlices.Add(slices[i]);
            }
            else
            {
                enoughSlices.Add(slices[i]);
            }
        }
        // The pool is resized to the slice count: missing rows are instantiated under the grid,
        // and surplus rows are destroyed from the front.
        if (slices.Count != this.equipSliceUIs.Count)
        {
            if (slices.Count > this.equipSliceUIs.Count)
            {
                int missingRowCount = slices.Count - this.equipSliceUIs.Count;
                for (int j = 0; j < missingRowCount; j++)
                {
                    GameObject rowObject = UnityEngine.Object.Instantiate<GameObject>(this.singleEquipSliceObject);
                    SingleEquipSliceUI rowUI = rowObject.GetComponent<SingleEquipSliceUI>();
                    this.equipSliceUIs.Add(rowUI);
                    rowObject.transform.parent = this.equipSliceGrid.transform;
                    rowObject.transform.localScale = UnityEngine.Vector3.one;
                }
            }
            else
            {
                int extraRowCount = this.equipSliceUIs.Count - slices.Count;
                for (int k = 0; k < extraRowCount; k++)
                {
                    UnityEngine.Object.DestroyImmediate(this.equipSliceUIs[0].gameObject);
                    this.equipSliceUIs.Remove(this.equipSliceUIs[0]);
                }
            }
        }
        // Stable sorts with the last key highest: rarity descending, then lockType and equipPart
        // ascending, then power level descending, then slice id descending. lockType, equipPart
        // and power level come from the equipment data found by slice id.
        enoughSlices = (from x in enoughSlices
                 orderby x.detail.id descending
                 select x).ToList<Packet.Pack>();
        enoughSlices = (from x in enoughSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).powerLevel descending
                 select x).ToList<Packet.Pack>();
        enoughSlices = (from x in enoughSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).equipPart
                 select x).ToList<Packet.Pack>();
        enoughSlices = (from x in enoughSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).lockType
                 select x).ToList<Packet.Pack>();
        enoughSlices = (from x in enoughSlices
                 orderby x.detail.rare descending
                 select x).ToList<Packet.Pack>();
        // Short slices get the same ordering as the sufficient ones.
        shortSlices = (from x in shortSlices
                 orderby x.detail.id descending
                 select x).ToList<Packet.Pack>();
        shortSlices = (from x in shortSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).powerLevel descending
                 select x).ToList<Packet.Pack>();
        shortSlices = (from x in shortSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).equipPart
                 select x).ToList<Packet.Pack>();
        shortSlices = (from x in shortSlices
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).lockType
                 select x).ToList<Packet.Pack>();
        shortSlices = (from x in shortSlices
                 orderby x.detail.rare descending
                 select x).ToList<Packet.Pack>();
        List<Packet.Pack> sortedSlices = new List<Packet.Pack>();
        sortedSlices.AddRange(enoughSlices);
        sortedSlices.AddRange(shortSlices);
        for (int l = 0; l < sortedSlices.Count; l++)
        {
            this.equipSliceUIs[l].SetEquipSlice(sortedSlices[l], this);
        }
        // Each rebuild clears the info panel of any slice, though currentSelectedEquipSliceID
        // keeps its value.
        this.compositeEquipInfo.UpdateCompositeEquipInfo(null, null);
        this.equipSliceGrid.Reposition();
        this.equipSliceScrollView.ResetPosition();
    }

    public void CloseEquipComposite()
    {
        this.currentSelectedEquipSliceID = -1L;
        this.compositeEquipInfo.ClearCompositeEquipInfo();
        base.gameObject.SetActive(false);
    }

    public void EquipSliceSelected(Packet.Pack equipSliceItem_)
    {
        // Packs with a negative id are ignored, leaving the previous selection and panel as they
        // were.
        if (equipSliceItem_.id < 0)
        {
            return;
        }
        this.currentSelectedEquipSliceID = equipSliceItem_.itemId;
        this.compositeEquipInfo.UpdateCompositeEquipInfo(equipSliceItem_, null);
    }

    /// <summary>
    /// Finds the row whose pack has this itemId and re-applies that same pack to redraw it. Does
    /// nothing if no row matches.
    /// </summary>
    public void UpdateSpecificEquipSliceUI(long sliceID_)
    {
        SingleEquipSliceUI singleEquipSliceUI = this.equipSliceUIs.FirstOrDefault((SingleEquipSliceUI x) => x.SLICE_ITEM.itemId == sliceID_);
        if (singleEquipSliceUI != null)
        {
            singleEquipSliceUI.SetEquipSlice(singleEquipSliceUI.SLICE_ITEM, this);
        }
    }

    public void OpenSpecificEquip(int equipSid_)
    {
        // Hands the equipment sid to the parent system, which opens that equipment.
        this.homepageEquipSystem.OpenSpecificEquip(equipSid_);
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return this.homepageEquipSystem.GetDBTexture();
    }
}
