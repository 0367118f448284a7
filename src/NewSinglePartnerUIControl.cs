/*
 * One cell of the partner list: it shows a partner's icon, type, name, style and stars, plus
 * either owned stats or summon progress, and passes clicks to the owning list. SetPartner looks up
 * the catalogue data and the player's owned record by id, keeps the texture and list references,
 * then redraws through UpdateContent. Start also redraws and hooks up the click, showing nothing
 * if SetPartner has not run yet. UpdateContent splits into an owned branch, which defers to
 * UpdatePartner, and an unowned branch that compares held summon items against the amount needed.
 * ChangeShowInfo refreshes the stars when the list sorts by star rank.
 */
using System;
using UnityEngine;

public class NewSinglePartnerUIControl : MonoBehaviour
{
    #region Params

    /// <summary>
    /// Catalogue data for the partner; it stays null until SetPartner, which keeps UpdateContent a
    /// no-op.
    /// </summary>
    private PartnerData partnerData;

    /// <summary>
    /// The player's own record for this partner, null when it is not owned; most branches below
    /// turn on this.
    /// </summary>
    private Packet.Partner partner;
    /// <summary>
    /// Reads partnerData, so SetPartner must have run first.
    /// </summary>
    public long PARTNER_ID
    {
        get { return partnerData.id; }
    }

    public Packet.Partner PARTNER
    {
        get { return partner; }
    }

    private PartnerListUIControl partnerList;

    private DynamicBatchingTexture myDBTexture;

    [SerializeField]
    private UIButton partnerButton;

    [SerializeField]
    private UITexture partnerIcon;
    public UITexture TEXTURE
    {
        get { return partnerIcon; }
    }

    [SerializeField]
    private UISprite yoyoType;

    [SerializeField]
    private UILabel partnerName;

    [SerializeField]
    private UILabel partnerStyleName;

    [SerializeField]
    private UILabel lvValueText;

    [SerializeField]
    private GameObject notHaveHint;

    // Not Have Partner Setting
    [SerializeField]
    private GameObject partnerSliceObjerct;
    [SerializeField]
    private UILabel partnerClipAmount;
    [SerializeField]
    private GameObject canSummonHintObject;

    // Have Partner Setting
    [SerializeField]
    private GameObject battlePowerObject;

    // 戰力
    [SerializeField]
    private UILabel battlePowerText;

    // 夥伴結晶兌換值
    [SerializeField]
    private UILabel partnerCrystalCountText;

    [SerializeField]
    private GameObject canNotSummonBG;

    [SerializeField]
    private GameObject normalBG;

    [SerializeField]
    private UIGrid notSummonStarGrid;

    [SerializeField]
    private TeldatiaUIStars notSummonlStarIcons;

    [SerializeField]
    private UIGrid normalStarGrid;

    [SerializeField]
    private TeldatiaUIStars normalStarIcons;

    [SerializeField]
    private GameObject remindObject;

    #endregion

    // Use this for initialization
    void Start()
    {
        UpdateContent();
        // Start runs once per component, so the handler is registered a single time.
        EventDelegate.Add(partnerButton.onClick, OnPartnerClickedToDo);
    }

    // 設置夥伴
    public void SetPartner(long partnerID_, DynamicBatchingTexture dbTexture_, PartnerListUIControl partnerList_)
    {
        partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerID_);
        // A null result means the partner is not owned, which selects the unowned layout in
        // UpdateContent.
        partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerID_);
        partnerList = partnerList_;
        myDBTexture = dbTexture_;
        UpdateContent();
    }

    // 更新顯示內容
    void UpdateContent()
    {
        // Guards the call from Start when SetPartner has not yet supplied data.
        if(partnerData == null)
        {
            return;
        }

        gameObject.SetActive(true);

        // 設置 Icon
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(myDBTexture, partnerData.icon, partnerIcon);

        // 設置屬性類型
        if (partnerData.jobType != null)
        {
            TeldatiaModuleManager.guiModule.ChangeSprite(yoyoType, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
        }

        partnerName.text = partnerData.name;
        partnerStyleName.text = partnerData.style.Name;

        // 如果是主角
        if(partnerData.id == 2101000001)
        {
            // Two partners get fixed object names, matched by exact id; every other partner gets
            // the generic name.
            gameObject.name = "Niya";
        }
        else if (partnerData.id == 2102000003)
        {
            // 如果夥伴未撈到，有特別設置，所以需要告知物件名稱
            if(partner == null)
            {
                gameObject.name = "Chris_NotSummon";
            }
            else
            {
                gameObject.name = "Chris";
            }
        }
        else
        {
            gameObject.name = "SinglePartnerUI";
        }
        
        // Owned layout: summon progress, the dim background and the not-owned hint are hidden, and
        // the normal stars and the battle power are shown.
        if (partner != null)
        {
            // 有夥伴
            notHaveHint.gameObject.SetActive(false);

            partnerSliceObjerct.SetActive(false);
            canSummonHintObject.SetActive(false);
            
            battlePowerObject.SetActive(true);
            
            canNotSummonBG.SetActive(false);
            normalBG.SetActive(true);
            normalStarIcons.gameObject.SetActive(true);
            notSummonlStarIcons.gameObject.SetActive(false);

            UpdatePartner();

            // The reminder marker follows the partner's own hint check here, and summon readiness
            // in the unowned branch.
            remindObject.SetActive(partner.IsShowHintInPartnerList());
        }
        else
        {
            // 沒有夥伴

            // 設置 沒有夥伴時的 顯示
            lvValueText.text = "LV.-";
            battlePowerText.text = string.Empty;
            partnerCrystalCountText.text = string.Empty;

            // The held count stays 0 unless the bag returns a pack with a positive id.
            Packet.Pack haveParterCrystal = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData.sliceItem.id);
            int haveParterCrystalCount = 0;
            if(haveParterCrystal.id > 0)
            {
                haveParterCrystalCount = haveParterCrystal.amount;
            }

            int needParterCrystalCount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount(partnerData.id);
            // Example: holding 30 with 50 needed gives false, so the dim background, the not-owned
            // hint and a "30/50" counter appear. Holding 50 or more switches to the normal
            // background and the can-summon hint.
            bool canSummonPartner = haveParterCrystalCount >= needParterCrystalCount;

            remindObject.SetActive(canSummonPartner);

            partnerSliceObjerct.SetActive(!canSummonPartner);
            canSummonHintObject.SetActive(canSummonPartner);

            battlePowerObject.SetActive(false);
            
            canNotSummonBG.SetActive(!canSummonPartner);
            normalBG.SetActive(canSummonPartner);
            notHaveHint.gameObject.SetActive(!canSummonPartner);

            normalStarIcons.gameObject.SetActive(canSummonPartner);
            notSummonlStarIcons.gameObject.SetActive(!canSummonPartner);

            // Both star sets preview the initial rank; only the set left active is filled, and its
            // grid is laid out again.
            if (canSummonPartner == true)
            {
                normalStarIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partnerData.initialRank, partnerData.initialRank);
                normalStarGrid.Reposition();
            }
            else
            {
                partnerClipAmount.text = haveParterCrystalCount + "/" + needParterCrystalCount;

                notSummonlStarIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partnerData.initialRank, partnerData.initialRank);
                notSummonStarGrid.Reposition();
            }

        }
    }

    /// <summary>
    /// Called only from the owned branch, so partner is non-null here.
    /// </summary>
    void UpdatePartner()
    {
        // 設置等級
        lvValueText.text = "LV." + partner.lv.ToString();

        // 設置星級
        normalStarIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, partner.detail.rankMax, partner.starRank);

        // The grid is laid out again after the star icons change.
        normalStarGrid.Reposition();

        // 設置戰力
        battlePowerText.text = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner).battlePower.ToString();

        // The shown count comes from the partner's crystal item, which differs from the slice item
        // counted for summoning.
        Packet.Pack haveParterCrystal = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData.partnerCrystal.id);
        partnerCrystalCountText.text = haveParterCrystal.amount.ToString();
    }

    /// <summary>
    /// 面板更改更置顯示內容
    /// </summary>
    /// <param name="sortType_"></param>
    public void ChangeShowInfo(PartnerService.PartnerListSortType sortType_)
    {
        // Unowned cells show no current star rank, so sorting leaves them unchanged.
        if (partner == null)
        {
            return;
        }

        // Only star-rank sorting changes the display; the other listed sort types leave the cell
        // as it is.
        switch (sortType_)
        {
            case PartnerService.PartnerListSortType.PartnerID:
            case PartnerService.PartnerListSortType.PartnerLv:
            case PartnerService.PartnerListSortType.Worrior:
            case PartnerService.PartnerListSortType.Shooting:
            case PartnerService.PartnerListSortType.Magic:
                break;
            case PartnerService.PartnerListSortType.StarRank:
                normalStarIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, partner.detail.rankMax, partner.starRank);
                normalStarGrid.Reposition();
                break;
        }
    }

    // 按自身時要做的事情
    void OnPartnerClickedToDo()
    {
        if (partner == null)
        {
            Packet.Pack haveParterCrystal = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData.sliceItem.id);
            int needParterCrystalCount = 0;
            // The requirement is summed from per-rank parameters for ranks 1 up to the initial
            // rank. For example, an initial rank of 3 adds the rank 1, 2 and 3 amounts; ranks
            // above 7 add nothing.
            for (int i = 1; i <= partnerData.initialRank; i++)
            {
                switch (i)
                {
                    case 1:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK1));
                        break;
                    case 2:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK2));
                        break;
                    case 3:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK3));
                        break;
                    case 4:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK4));
                        break;
                    case 5:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK5));
                        break;
                    case 6:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK6));
                        break;
                    case 7:
                        needParterCrystalCount += Convert.ToInt32(ParameterData.Find(ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK7));
                        break;
                }
            }
            
            // With too few slice items, this opens the hint window for that item and returns, so
            // the list never receives the selection.
            if (needParterCrystalCount > haveParterCrystal.amount)
            {
                // 跳轉前往戰場次元獲取結晶指定戰役資訊
                GetEquipMaterialHintWindow.OpenByResources(partnerData.sliceItem, 
                                                           GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint
                                                           );
                return;
            }
        }

        // Owned partners, and unowned ones with enough slice items, go on to the list's selection.
        partnerList.OpenPartnerSelected(partnerData.id);
    }
}
