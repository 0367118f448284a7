/*
 * Opens the partner screen either on the partner list or, when given a partner ID and a page tag,
 * directly on one owned partner's detail panel with a chosen function. Initialize reads the
 * parameter, looks up the partner, routes the page tag to one of the Open methods and then closes
 * the list. Each Open method first opens the information panel for the partner and then switches
 * it to a function. Both successful paths end by playing the same background music.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartnerSystem : View
{
    /// <summary>
    /// Set only by OpenPartnerInformationUI; the strengthen, equip, treasure and bonding paths open
    /// the panel directly and leave it unchanged.
    /// </summary>
    private long currentSelectPartnerID;
    private PageTag currentPage = PageTag.PartnerList;
    [SerializeField] private UISprite title;
    [SerializeField] private PartnerListUIControl partnerList;
    [SerializeField] private PartnerInformationUIControl partnerInformation;
    /// <summary>
    /// Values are numbered from zero in declaration order, so the page numbers sent to Initialize
    /// map as PartnerList 0, PartnerInformation 1, PartnerStrengthen 2, TalentTree 3, Equip 4 and
    /// so on up to Bonding 13.
    /// </summary>
    public enum PageTag
    { 
        PartnerList,        PartnerInformation,       PartnerStrengthen,    TalentTree,
        Equip,      EquipInformation,       EquipForge,         EquipEvolve,
        EquipIdentify,      EquipInlaid,        Treasure,      TreasureRefine,  HolyTreasure,
        Bonding,
    }
    protected override IEnumerator OnStart(object param)
    {
        yield return null;
    }

    public override IEnumerator Initialize(object param)
    {
        OpenHome();

        yield return StartCoroutine(base.Initialize(param));
        // A non-null parameter is read as a List<long> with the partner ID at index 0 and the page
        // number at index 1; for example {id, 4} casts to PageTag.Equip and opens the equip
        // function.
        if (param != null)
        {
            this.gameObject.SetActive(true);
            List<long> lst_ = param as List<long>;
            Packet.Partner partner_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(lst_[0]);
            // If the ID is not one of the player's own partners, the coroutine ends here without
            // opening a page or starting music.
            if (partner_ == null)
                yield break;

            this.gameObject.SetActive(true);
            switch ((PageTag)lst_[1])
            {
                case PageTag.PartnerStrengthen:
                    OpenPartnerStrengthenUI(partner_);
                    partnerList.ClosePartnerList();
                    break;
                case PageTag.TalentTree:
                    partnerInformation.OpenPartnerInformationUI(partner_.id);
                    partnerInformation.OnTalentTreeClickedToDo();
                    partnerList.ClosePartnerList();
                    break;
                // All six equip tags share one path; the whole parameter list is forwarded so the
                // panel receives the page number along with the ID.
                case PageTag.Equip:
                case PageTag.EquipInformation:
                case PageTag.EquipForge:
                case PageTag.EquipEvolve:
                case PageTag.EquipIdentify:
                case PageTag.EquipInlaid:
                    OpenPartnerEquipSystem(partner_, param);
                    partnerList.ClosePartnerList();
                    break;
                case PageTag.Treasure:
                case PageTag.TreasureRefine:
                    OpenPartnerTreasureSystem(partner_, param);
                    partnerList.ClosePartnerList();
                    break;
                case PageTag.HolyTreasure:
                    OpenPartnerHolyTreasureSystem(partner_, param);
                    partnerList.ClosePartnerList();
                    break;
                case PageTag.Bonding:
                    OpenBondingSystem(partner_, param);
                    partnerList.ClosePartnerList();
                    break;
                // PartnerList, PartnerInformation and any number outside the enum land here,
                // opening the plain information panel and recording the selected ID.
                default:
                    OpenPartnerInformationUI(partner_.id);
                    partnerList.ClosePartnerList();
                    break;
            }
            yield return StartCoroutine(TeldatiaModuleManager.audioMoule.PlayBGMRoutine("bgm_syschara", false));
            yield break;
        }

        this.gameObject.SetActive(true);
        OpenPartnerListUI();
        yield return StartCoroutine(TeldatiaModuleManager.audioMoule.PlayBGMRoutine("bgm_syschara", false));
    }

    public void OpenPartnerListUI()
    {
        partnerList.OpenPartnerList();
    }

    public void OpenPartnerInformationUI(long partnerID_)
    {
        currentSelectPartnerID = partnerID_;
        partnerInformation.OpenPartnerInformationUI(partnerID_);
    }

    public void OpenPartnerStrengthenUI(Packet.Partner partner_)
    {
        partnerInformation.OpenPartnerInformationUI(partner_.id);
        // Strengthen passes null instead of the parameter list, so the level-up function receives
        // no page details.
        partnerInformation.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.levelUpgrade, null);
    }

    public void OpenPartnerEquipSystem(Packet.Partner partner_, object param_)
    {
        partnerInformation.OpenPartnerInformationUI(partner_.id);
        partnerInformation.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.equip, param_);
    }

    public void OpenPartnerTreasureSystem(Packet.Partner partner_, object param_)
    {
        partnerInformation.OpenPartnerInformationUI(partner_.id);
        partnerInformation.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.treasure, param_);
    }

    public void OpenPartnerHolyTreasureSystem(Packet.Partner partner_, object param_)
    {
        partnerInformation.OpenPartnerInformationUI(partner_.id);
        partnerInformation.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.holyTreasure, param_);
    }

    public void OpenBondingSystem(Packet.Partner partner_, object param_)
    {
        partnerInformation.OpenPartnerInformationUI(partner_.id);
        partnerInformation.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.bonding, param_);
    }

    protected override void OverrideOnDestroy()
    {
        partnerInformation.ReleaseGesture();
    }
}
