/*
 * Displays one seat in a co-op room. SetMember stores the member, fills the name, job icon, level,
 * stars and ready hint, and loads the partner model under partnerModelParent. The treasure and
 * holy treasure models are then attached to points found inside that model. Two flags allow only
 * one model load at a time, and a rebuild asked for during a load runs once afterwards.
 * ClearMember empties the seat and destroys the model. Every display here reads only the first
 * partner in the member's partner list.
 */
using Packet;
using System.Linq;
using UnityEngine;

public class SingleCobattleRoomMember : MonoBehaviour
{
    CobattleMember cobattleMember;
    GameObject partnerModel;
    [SerializeField] GameObject playerInfoObject;
    [SerializeField] UILabel playerName;
    [SerializeField] GameObject readyHintObject;
    [SerializeField] GameObject loadingHintObject;
    [SerializeField] UISprite jobIcon;
    [SerializeField] UILabel lvText;
    [SerializeField] TeldatiaUIStars stars;

    /// <summary>
    /// True while a model load is in flight; CreatePartner checks it to refuse a second load at the
    /// same time.
    /// </summary>
    bool isPartnerLoading = false;
    /// <summary>
    /// Set when a rebuild is requested during a load. The load callback then runs CreatePartner
    /// once more, so several requests collapse into one.
    /// </summary>
    bool isPartnerRebuildPending = false;

    /// <summary>
    /// Throws a NullReferenceException while no member is set, for example after ClearMember.
    /// </summary>
    public int INDEX { get { return cobattleMember.index; } }

    [SerializeField] GameObject partnerModelParent = null;

    public void SetMember(CobattleMember cobattleMember)
    {
        this.cobattleMember = cobattleMember;

        SetUI();
        CreatePartner();
    }

    public void ClearMember()
    {
        playerName.text = string.Empty;
        jobIcon.spriteName = string.Empty;
        lvText.text = string.Empty;
        stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, 0, 0);
        loadingHintObject.SetActive(false);
        readyHintObject.SetActive(false);

        if (partnerModel != null)
        {
            // DestroyImmediate removes the model in this frame rather than at the end of it.
            DestroyImmediate(partnerModel);
            partnerModel = null;
        }

        // With the member null, a load still in flight drops its result. INDEX, UpdateReadyState
        // and UpdatePartnerInfo dereference the member, so they throw until SetMember is called
        // again.
        cobattleMember = null;
        playerInfoObject.SetActive(false);
    }

    void SetUI()
    {
        if (cobattleMember == null)
        {
            playerInfoObject.SetActive(false);
            return;
        }

        playerInfoObject.SetActive(true);

        playerName.text = cobattleMember.nickname;
        jobIcon.spriteName = cobattleMember.partnerInfo.partnerDatas[0].detail.jobIconSprite;
        lvText.text = "LV."+cobattleMember.partnerInfo.partnerDatas[0].lv;
        stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, cobattleMember.partnerInfo.partnerDatas[0].detail.rankMax, cobattleMember.partnerInfo.partnerDatas[0].starRank);
        // The ready hint goes through UpdateReadyState, which also writes the flag back into the
        // member.
        UpdateReadyState(cobattleMember.isReady);
    }

    void CreatePartner()
    {
        // Only one model load runs at a time; a request made while one is loading is remembered and
        // run once the current load finishes.
        if (isPartnerLoading == true) { isPartnerRebuildPending = true; return; }
        isPartnerLoading = true;
        // Any previous model is destroyed before the new load starts, so the seat stays empty
        // while the loading hint shows.
        if (partnerModel != null)
        {
            DestroyImmediate(partnerModel);
            partnerModel = null;
        }

        loadingHintObject.SetActive(true);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(cobattleMember.partnerInfo.partnerDatas[0].detail.model, (obj) =>
        {
            // The slot may be gone or emptied by the time the asset arrives; the flag and hint still
            // reset so later loads are not blocked.
            if (partnerModelParent == null || cobattleMember == null)
            {
                isPartnerLoading = false;
                isPartnerRebuildPending = false;
                loadingHintObject.SetActive(false);
                return;
            }

            partnerModel = obj.CreateByPrefab(partnerModelParent.transform);
            // The model is turned 180 degrees about Y, and its attachments are requested before
            // the pending check. A queued rebuild therefore starts only after this model is set
            // up.
            partnerModel.transform.localEulerAngles = new Vector3(0, 180, 0);
            CreateTreasure();
            CreateHolyTreasure();
            
            isPartnerLoading = false;
            loadingHintObject.SetActive(false);
            if (isPartnerRebuildPending)
            {
                isPartnerRebuildPending = false;
                CreatePartner();
            }
        }));
    }

    void CreateTreasure()
    {
        GameObject treasureRoot = partnerModel.FindInChildrenTrue("Treasure");
        // If the model has no Treasure point, no treasure is loaded.
        if(treasureRoot==null)
        {
            TeldatiaDebug.Log("沒有treasureRoot");
            return;
        }

        string assetName = string.Empty;
        if (cobattleMember.partnerInfo.partnerDatas[0] != null)
        {
            // A treasure counts only if the member owns one whose id matches the partner's
            // treasureSid and it is exclusive to this partner. Otherwise the base treasure from
            // the partner's paraclete data is shown, e.g. a treasure exclusive to another partner
            // id still falls back to the base asset.
            var treasure = cobattleMember.partnerInfo.treasures.FirstOrDefault(x => x.id == cobattleMember.partnerInfo.partnerDatas[0].treasureSid);
            if (treasure == null)
            {
                assetName = cobattleMember.partnerInfo.partnerDatas[0].detail.paraclete.baseTreasure;
            }
            else
            {
                TreasureData treasureData = treasure.detail;
                if (treasureData.exclusivePartner != null && treasureData.exclusivePartner.id == cobattleMember.partnerInfo.partnerDatas[0].id)
                {
                    assetName = treasureData.assetId;
                }
                else
                {
                    assetName = cobattleMember.partnerInfo.partnerDatas[0].detail.paraclete.baseTreasure;
                }
            }
        }
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetName, (obj) => {
            // The attach point can be destroyed along with the model before the asset arrives;
            // Unity's null check on a destroyed object then skips the attach.
            if (treasureRoot == null) return;
            obj.CreateByPrefab(treasureRoot.transform);
        }));
    }

    void CreateHolyTreasure()
    {
        GameObject wingRoot = partnerModel.FindInChildrenTrue("WingRoot");
        if (wingRoot == null)
        {
            TeldatiaDebug.Log("沒有wingRoot");
            return;
        }

        string assetName = string.Empty;
        if (cobattleMember.partnerInfo.partnerDatas[0] != null)
        {
            var holyTreasure = cobattleMember.partnerInfo.holyTreasures.FirstOrDefault(x => x.id == cobattleMember.partnerInfo.partnerDatas[0].holyTreasureSid);
            // Unlike the treasure there is no fallback: without a matching holy treasure nothing
            // is loaded.
            if (holyTreasure == null)
            {
                return;
            }
            HallowsData treasureData = holyTreasure.detail;
            assetName = treasureData.assetId;
        }
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetName, (obj) => {
            if (wingRoot == null) return;
            obj.CreateByPrefab(wingRoot.transform);
        }));
    }

    public void UpdatePartnerInfo(long partnerInfo)
    {
        // Replaces the first partner with the player's own record for that id, then redraws the
        // seat and reloads the model. If a load is running, the reload is queued.
        cobattleMember.partnerInfo.partnerDatas[0] = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerInfo);
        SetUI();
        CreatePartner();
    }

    public void ShowLoadingHint(bool isShow)
    {
        loadingHintObject.SetActive(isShow);
    }

    public void UpdateReadyState(bool isReady)
    {
        // The state is written into the member record too, so a later SetUI keeps it.
        cobattleMember.isReady = isReady;
        readyHintObject.SetActive(cobattleMember.isReady);
    }
}
