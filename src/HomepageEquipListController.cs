/*
 * Builds and maintains the scrolling grid of owned-equipment rows on the homepage equipment screen
 * and sends a selected item to the details panel. CreateSingleEquip reuses a pool of row objects
 * and grows or shrinks it to match the owned count. It then sorts the equipment, moves one
 * requested or tutorial-chosen item to the front, binds the rows in order and finally selects an
 * item or clears the details. Both Open methods and the post-change refresh go through that
 * rebuild, and they set the screen layer on the shared HomepageEquipSystemVer5. Later packet
 * updates find a row by its equipment sid and refresh only that row.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class HomepageEquipListController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleEquipObject;
    public HomepageSingleEquipInfo homepageEquipInfo;
    [SerializeField]
    private UIScrollView myEquipScrollView;
    [SerializeField]
    private UIGrid myEquipGrid;
    [SerializeField]
    HomepageEquipSystemVer5 homepageEquipSystem;

    /// <summary>
    /// Row components in grid order; after a rebuild, index i shows the i-th sorted item.
    /// </summary>
    private List<SingleHomepageEquipUI> homepageEquipUIs = new List<SingleHomepageEquipUI>();
    /// <summary>
    /// Sid of an item to bring to the front and select on the next rebuild; -1 means none, and only
    /// values above 0 have any effect.
    /// </summary>
    private int selectSpecificEquipmentSID = -1;

    /// <summary>
    /// 장착하기 등으로 보유 장비 목록이 변한 사항에 대해 장비 목록창만 번경
    /// </summary>
    public void UpdateMyEquipmentsAfterChangeEquip()
    {
        this.CreateSingleEquip();
    }

    public void OpenMyEquipments()
    {
        this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipList;
        this.CreateSingleEquip();
    }

    public void OpenMyEquipments(int equipmentSid_)
    {
        // Stored before the rebuild, which uses it and then resets it to -1 as long as the list is
        // not empty.
        this.selectSpecificEquipmentSID = equipmentSid_;
        this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipList;
        this.CreateSingleEquip();
    }

    void CreateSingleEquip()
    {
        // Without a row prefab no rows can be made, so only the details panel is cleared and the
        // object's active state is left as it was.
        if (this.singleEquipObject == null)
        {            
            this.EquipSelected(null);
            return;
        }

        this.gameObject.SetActive(true);
        IEquipService equipService_ = TeldatiaModuleManager.dataModule.equipService;

        List<Equipment> equipments_ = equipService_.Equipments.ToList();
        
        if (equipments_.Count != this.homepageEquipUIs.Count)   //장비 보유량에 변화가 있음(장착 or 교체의 경우를 제외한 판매 또는 분해)
        {
            // Only the difference is created or destroyed; existing rows are reused and rebound
            // below, so 10 rows and 12 items add 2 rows.
            if (equipments_.Count > this.homepageEquipUIs.Count)
            {
                var count = equipments_.Count - this.homepageEquipUIs.Count;

                for (int i = 0; i < count; i++)
                {
                    var obj_ = GameObject.Instantiate<GameObject>(this.singleEquipObject);
                    obj_.name = "SingleHomepageEquipUI";
                    var equipUI = obj_.GetComponent<SingleHomepageEquipUI>();
                    this.homepageEquipUIs.Add(equipUI);
                    obj_.transform.parent = this.myEquipGrid.transform;
                    obj_.transform.localScale = Vector3.one;
                }
            }
            else
            {
                var count = this.homepageEquipUIs.Count - equipments_.Count;

                for (int i = 0; i < count; i++)
                {
                    // Always destroys the first row; which row goes does not matter because every
                    // remaining row is rebound after sorting.
                    GameObject.DestroyImmediate(this.homepageEquipUIs[0].gameObject);
                    this.homepageEquipUIs.Remove(this.homepageEquipUIs[0]);

                }
            }
        }

        // LINQ ordering is stable, so the last sort is the main key and earlier sorts only break
        // ties: rarity descending, then lockType, equipment part, star rank descending, power
        // level descending, unidentified first, and detail id descending. For example, two items
        // with equal rarity, lock type and part are ordered by star rank.
        equipments_ = equipments_.OrderByDescending(x => x.detail.id).ToList();
        // !IsIdentify() is true for unidentified items, and true orders after false, so a
        // descending sort puts them first.
        equipments_ = equipments_.OrderByDescending(x => !x.IsIdentify()).ToList();
        equipments_ = equipments_.OrderByDescending(x => equipService_.GetEquipPowerLevel(x.detail, x.forgeLv)).ToList();
        equipments_ = equipments_.OrderByDescending(x => x.starRank).ToList();
        equipments_ = equipments_.OrderBy(x => x.detail.equipPart).ToList();
        equipments_ = equipments_.OrderBy(x => x.detail.lockType).ToList();
        equipments_ = equipments_.OrderByDescending(x => x.detail.rare).ToList();

        bool isTutorialPick = false;
        var dataModule = TeldatiaModuleManager.dataModule;

        var tutorialService = dataModule.tutorialService;

        // Each tutorial step in hes_progress names an item in hes_equip, and hes_partner gives -1
        // to search the owned list or a partner id whose equipped sids are searched; the first
        // match for the current progress becomes the requested sid.
        for (int i = 0; i < TutorialManager.Inst.hes_progress.Length; ++i)
        {
            if (tutorialService.progress == TutorialManager.Inst.hes_progress[i])
            {
                if (TutorialManager.Inst.hes_partner[i] == -1)
                {
                    var equipment = equipments_.FirstOrDefault(x => x.equipId == TutorialManager.Inst.hes_equip[i]);
                    if (equipment != null)
                    {
                        // isTutorialPick marks a tutorial pick: the item still goes to the front, but the
                        // details panel is not opened for it further down.
                        isTutorialPick = true;
                        this.selectSpecificEquipmentSID = equipment.sid;
                        break;
                    }
                }
                else
                {
                    var partner = dataModule.partnerService.GetMyPartnerByID(TutorialManager.Inst.hes_partner[i]);

                    var equipment = partner.equipmentSids.Select(x => dataModule.equipService.GetMyEquipment(x)).FirstOrDefault(x => x.equipId == TutorialManager.Inst.hes_equip[i]);
                    if (equipment != null)
                    {
                        isTutorialPick = true;
                        this.selectSpecificEquipmentSID = equipment.sid;
                        break;
                    }
                }
            }
        }

        if (this.selectSpecificEquipmentSID > 0)
        {
            //tutorial 또한 남아있을 수도 있으니 그대로 나둔다.
            for(int i = 0; i <equipments_.Count; ++i)
            {
                // The chosen item is swapped with the first one rather than inserted, so [A, B, C]
                // with C chosen becomes [C, B, A]; if its sid is not in the list, the order stays
                // unchanged.
                if (equipments_[i].sid == this.selectSpecificEquipmentSID)
                {
                    var selected = equipments_[i];
                    equipments_[i] = equipments_[0];
                    equipments_[0] = selected;
                    break;
                }
            }
        }

        for (int i = 0; i < equipments_.Count; ++i)
        {
            // Row count equals item count here because the pool was resized above.
            this.homepageEquipUIs[i].SetEquipment(equipments_[i], this);
        }


        for (int i = 0; i < this.homepageEquipUIs.Count; ++i)
        {
            // Names are renumbered on every rebuild so they follow the current row order.
            this.homepageEquipUIs[i].gameObject.name = "SingleHomepageEquipUI_" + i;
        }

        if (equipments_.Count > 0)
        {
            if (this.selectSpecificEquipmentSID > 0)
            {
                var equipment_ = dataModule.equipService.GetMyEquipment(this.selectSpecificEquipmentSID);
                if (!isTutorialPick)
                    this.EquipSelected(equipment_);
                else
                    isTutorialPick = false;
                // Reset so the next rebuild does not select the item again; when the list is
                // empty, the stored sid is kept for a later rebuild.
                this.selectSpecificEquipmentSID = -1;
                // The layer switches to equipInfo for a requested item even on a tutorial pick,
                // where the panel itself is not opened.
                this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipInfo;
            }
            else
            {
                this.EquipSelected(null);
            }            
        }
        else
        {
            this.EquipSelected(null);
        }

        this.myEquipGrid.Reposition();
        this.myEquipScrollView.ResetPosition();
    }

    public void CloseMyEquipments()
    {
        // Clears the details panel before hiding the list.
        this.homepageEquipInfo.ClearEquipInfoUI();        
        this.gameObject.SetActive(false);
    }

    public void EquipSelected(Equipment equipment_)
    {
        // A null item leaves the current layer unchanged and only clears the panel.
        if (equipment_ != null)
        {
            this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.equipInfo;
        }

        Action updateInfoAction = () =>
        {
            this.homepageEquipSystem.UpdateTagButtons();
            // Finds the row by sid, so the captured item must have a row in the current list.
            var homepageEquipUI = this.homepageEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
            homepageEquipUI.UpdateUser();
            homepageEquipUI.UpdateForgeLevel();
            homepageEquipUI.UpdateStarRank();
            homepageEquipUI.UpdateIdentifyHint();
            homepageEquipUI.UpdateRemindObject();
            for (int i = 0; i < this.homepageEquipUIs.Count; i++)
            {
                this.homepageEquipUIs[i].UpdateRemindObject();
            }

            // updateInfoAction OnStarRank시에 update 되므로 화면이동 방지작업용이다.
            ViewManager.ChangeCurrentParameter(new List<int>() { 1, -1 } );
        };

        this.homepageEquipInfo.OpenEquipInfo(null, equipment_, updateInfoAction);
        if (equipment_ == null)
        {
            // Parameter pair (EquipTagEnum.equipInfo, sid): sid -1 for the list screen, an item's
            // sid for its details.
            ViewManager.ChangeCurrentParameter(new List<int>() { 1, -1 });
        }
        else
        {
            ViewManager.ChangeCurrentParameter(new List<int>() { 1, equipment_.sid });
        }

    }


    #region update
    /// <summary>
    /// 보유 장비 목록에서 특정 장비의 특정 패킷값들 update.
    /// </summary>
    public void UpdateSpecificEquipUser(Equipment equipment_)
    {
        // Each of these lookups needs a row with the item's sid, so the item must be in the list
        // from the last rebuild.
        var homepageEquipUI = this.homepageEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
        homepageEquipUI.UpdateUser();
    }

    public void UpdateSpecificEquipForgeLevel(Equipment equipment_)
    {
        var homepageEquipUI = this.homepageEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
        homepageEquipUI.UpdateForgeLevel();
    }

    public void UpdateSpecificEquipStarRank(Equipment equipment_)
    {
        var homepageEquipUI = this.homepageEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
        homepageEquipUI.UpdateStarRank();
    }
    #endregion

    public void CloseEquipInfo()
    {
        this.homepageEquipInfo.CloseEquipInfo();
    }

    public void UpdateTagButtons()
    {
        this.homepageEquipSystem.UpdateTagButtons();
    }
    /// <summary>
    /// Forwards to the shared HomepageEquipSystemVer5, like UpdateTagButtons above.
    /// </summary>
    public DynamicBatchingTexture GetDBTexture()
    {
        return this.homepageEquipSystem.GetDBTexture();
    }
}
