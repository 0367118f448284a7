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

    private long currentSelectedEquipSliceID = -1L;

    private List<SingleEquipSliceUI> equipSliceUIs = new List<SingleEquipSliceUI>();

    public void OpenEquipComposite()
    {
        this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipSliceList;
        this.CreateSingleCompositeEquip();
    }

    /// <summary>
    /// Lists bag items of type 9. Fragments with an amount at least the cost from
    /// GetEquipEvolveMaterialCost(0) come first; each group is sorted on its own.
    /// </summary>
    private void CreateSingleCompositeEquip()
    {
        base.gameObject.SetActive(true);
        List<Packet.Pack> list = (from x in TeldatiaModuleManager.dataModule.bagService.items
                                  where x.detail.type == 9
                                  select x).ToList<Packet.Pack>();
        List<Packet.Pack> list2 = new List<Packet.Pack>();
        List<Packet.Pack> list3 = new List<Packet.Pack>();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        // One threshold is used for every fragment. For example, with a cost of 10, an amount of
        // 10 goes in the first group and 9 in the second.
        int equipEvolveMaterialCost = equipService.GetEquipEvolveMaterialCost(0);
        for (int i = 0; i < list.Count; i++)
        {
            ItemData equipDataBySliceID = equipService.GetEquipDataBySliceID(list[i].detail.id);
            if (list[i].amount < equipEvolveMaterialCost)
            {
                list3.Add(list[i]);
            }
            else
            {
                list2.Add(list[i]);
            }
        }
        // Row widgets are pooled the same way as on the breakdown screen: only the count
        // difference is created or destroyed.
        if (list.Count != this.equipSliceUIs.Count)
        {
            if (list.Count > this.equipSliceUIs.Count)
            {
                int num = list.Count - this.equipSliceUIs.Count;
                for (int j = 0; j < num; j++)
                {
                    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.singleEquipSliceObject);
                    SingleEquipSliceUI component = gameObject.GetComponent<SingleEquipSliceUI>();
                    this.equipSliceUIs.Add(component);
                    gameObject.transform.parent = this.equipSliceGrid.transform;
                    gameObject.transform.localScale = UnityEngine.Vector3.one;
                }
            }
            else
            {
                int num2 = this.equipSliceUIs.Count - list.Count;
                for (int k = 0; k < num2; k++)
                {
                    UnityEngine.Object.DestroyImmediate(this.equipSliceUIs[0].gameObject);
                    this.equipSliceUIs.Remove(this.equipSliceUIs[0]);
                }
            }
        }
        // Stable multi-pass sort. Final order is rarity descending, then lockType, then equipPart,
        // then power level descending, then id descending. GetEquipDataBySliceID is called for
        // every comparison key.
        list2 = (from x in list2
                 orderby x.detail.id descending
                 select x).ToList<Packet.Pack>();
        list2 = (from x in list2
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).powerLevel descending
                 select x).ToList<Packet.Pack>();
        list2 = (from x in list2
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).equipPart
                 select x).ToList<Packet.Pack>();
        list2 = (from x in list2
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).lockType
                 select x).ToList<Packet.Pack>();
        list2 = (from x in list2
                 orderby x.detail.rare descending
                 select x).ToList<Packet.Pack>();
        list3 = (from x in list3
                 orderby x.detail.id descending
                 select x).ToList<Packet.Pack>();
        list3 = (from x in list3
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).powerLevel descending
                 select x).ToList<Packet.Pack>();
        list3 = (from x in list3
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).equipPart
                 select x).ToList<Packet.Pack>();
        list3 = (from x in list3
                 orderby equipService.GetEquipDataBySliceID(x.detail.id).lockType
                 select x).ToList<Packet.Pack>();
        list3 = (from x in list3
                 orderby x.detail.rare descending
                 select x).ToList<Packet.Pack>();
        // Concatenating keeps all fragments with enough for crafting ahead of the rest, whatever
        // their rarity.
        List<Packet.Pack> list4 = new List<Packet.Pack>();
        list4.AddRange(list2);
        list4.AddRange(list3);
        for (int l = 0; l < list4.Count; l++)
        {
            this.equipSliceUIs[l].SetEquipSlice(list4[l], this);
        }
        // Clears the detail panel so it shows no stale fragment after the list is rebuilt.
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
        // Packs with a negative id are ignored and leave the current selection unchanged.
        if (equipSliceItem_.id < 0)
        {
            return;
        }
        this.currentSelectedEquipSliceID = equipSliceItem_.itemId;
        this.compositeEquipInfo.UpdateCompositeEquipInfo(equipSliceItem_, null);
    }

    /// <summary>
    /// Refreshes only the row whose itemId matches; if none matches, nothing changes.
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
        this.homepageEquipSystem.OpenSpecificEquip(equipSid_);
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return this.homepageEquipSystem.GetDBTexture();
    }
}
