/*
 * Fills one reward slot of a demand box from a DemandBoxData entry. Show stores the entry, starts
 * loading the icon texture and sets the slice marker. It shows stars only for partner slices, then
 * writes amount and name. SetJobIcon and SetContent both switch on the item's type code: the first
 * picks the job icon, the second a title text and a held-versus-needed count. Every lookup goes
 * through the services of TeldatiaModuleManager.dataModule, so that module must be loaded before
 * Show is called.
 */
using UnityEngine;

public class DemandBoxRewardItem : MonoBehaviour {

    /// <summary>
    /// Passed as the star count to the star widget.
    /// </summary>
    private const int MaxStarRank = 5;
    /// <summary>
    /// Fixed number of materials shown as the requirement for an equipment slice.
    /// </summary>
    private const int MixMaterialDemandAmount = 10;

    /// <summary>
    /// Type codes compared with ItemData.type in SetJobIcon and SetContent.
    /// </summary>
    private const int TypePartnerSlice = 6;
    private const int TypeEquip = 8;
    private const int TypeEquipSlice = 9;
    private const int TypeTreasure = 10;
    private const int TypeTreasureSlice = 11;

	[Tooltip("道具ICON")]
	public UITexture mainIcon;
	[Tooltip("道具碎片")]
	public UISprite itemSlice;
	[Tooltip("道具星星")]
	public TeldatiaUIStars mainIconStars;
    [Tooltip("道具數量")]
    public UILabel itemAmount;
	[Tooltip("道具系別")]
	public UISprite itemJob;
    [Tooltip("道具名稱")]
    public UILabel itemName;
    [Tooltip("道具標題內容")]
    public UILabel itemTitleContent;
    [Tooltip("道具內容")]
    public UILabel itemContent;
    
    /// <summary>
    /// Starts as an empty entry and is replaced on each Show call.
    /// </summary>
    public DemandBoxData demandData = new DemandBoxData();

    public void Show(DemandBoxData data) {
        demandData = data;

        // Only a partner match affects the display here: it decides whether stars are shown.
        PartnerData slicePartner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(data.itemId.id);
        bool isPartnerItem = slicePartner != null ? true : false;
        ItemData sliceEquip = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(data.itemId.id);
        bool isEquipItem = sliceEquip != null ? true : false;
        TreasureData sliceTreasure = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(data.itemId.id);
        bool isTreasureItem = sliceTreasure != null ? true : false;
        

        // The texture arrives in the callback when the load coroutine finishes, so the icon can
        // change after Show has returned.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(data.itemId.spriteName, (Texture2D tex) => {
            mainIcon.mainTexture = tex;
        }));

        TeldatiaNGUITools.SetSliceIcon(itemSlice, data.itemId);

        // Stars are hidden for anything that is not a partner slice.
        mainIconStars.gameObject.SetActive(isPartnerItem);

        if (isPartnerItem) {
            // Shows the partner's initialRank out of MaxStarRank stars.
            mainIconStars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, 
                                          MaxStarRank, 
                                          slicePartner.initialRank);
        }

        itemAmount.text = data.amount.ToString();

        SetJobIcon(data.itemId);

        itemName.text = data.itemId.name;

        SetContent(data.itemId);
    }

    private void SetJobIcon(ItemData itemData)
    {
        // Enabled up front so that only the default branch needs to hide it.
        itemJob.gameObject.SetActive(true);

        switch (itemData.type)
        {
            case TypePartnerSlice:
                PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(itemData.id);
                itemJob.spriteName = partnerData.jobIconSprite;
                break;
            case TypeEquipSlice:
                // For an equipment slice, the job comes from the lockType of the equipment the
                // slice belongs to, not from the slice itself.
                int lockType = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(itemData.id).lockType;
                JobData sliceJobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(lockType);
                itemJob.spriteName = sliceJobData.icon;
                break;
            case TypeEquip:
                // Whole equipment carries its own lockType, so no slice lookup is needed.
                JobData equipJobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);
                itemJob.spriteName = equipJobData.icon;
                break;
            case TypeTreasureSlice:
                itemJob.spriteName = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(itemData.id).exclusivePartner.jobType.icon;                    
                break;
            case TypeTreasure:
                // Whole treasure is looked up by itemData.value, while a treasure slice is looked
                // up by its slice ID.
                itemJob.spriteName = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(itemData.value).exclusivePartner.jobType.icon;
                break;
            default:
                itemJob.gameObject.SetActive(false);
                break;
        }
    }

    private void SetContent(ItemData itemData)
    {
        switch (itemData.type)
        {
            case TypePartnerSlice:
                PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(itemData.id);
                // An owned partner shows progress toward the next star; a partner not yet owned
                // shows progress toward summoning.
                bool hasPartner = TeldatiaModuleManager.dataModule.partnerService.HasPartner(partnerData.id);
                if(hasPartner) {
                    itemTitleContent.text = TeldatiaModuleManager.dataModule.GetGameText("DEMAND_BOX_STAR_DEMAND");
                    var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerData.id);
                    // Asks for the clips needed at starRank + 1, so a 3-star partner shows the
                    // amount required to reach 4 stars.
                    int reqClipAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(partner.starRank + 1);
                    var haveItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);
                    // A missing bag entry counts as 0; holding 7 of 20 needed shows "7/20".
                    itemContent.text = string.Format("{0}/{1}", 
                                                      haveItem != null ? haveItem.amount : 0, reqClipAmount);
                } else {
                    itemTitleContent.text = TeldatiaModuleManager.dataModule.GetGameText("DEMAND_BOX_SUMMON_DEMAND");
                    int reqClipAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount(partnerData.id);
                    var haveItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);
                    itemContent.text = string.Format("{0}/{1}", haveItem != null ? haveItem.amount : 0, 
                                                                reqClipAmount);
                }
                break;
            case TypeEquipSlice:
                itemTitleContent.text = TeldatiaModuleManager.dataModule.GetGameText("DEMAND_BOX_MIX_DEMAND");
                var haveMaterial = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);
                itemContent.text = string.Format("{0}/{1}", haveMaterial != null ? haveMaterial.amount : 0, MixMaterialDemandAmount);
                break;
            case TypeTreasureSlice:
                itemTitleContent.text = TeldatiaModuleManager.dataModule.GetGameText("DEMAND_BOX_CHARTS_DEMAND");
                // Treasure slices show the exclusive partner's name in place of a count.
                itemContent.text = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(itemData.id).exclusivePartner.name;
                break;
            default:
                itemTitleContent.text = TeldatiaModuleManager.dataModule.GetGameText("DEMAND_BOX_HAVE_AMOUNT");
                var haveObject = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);
                // Other items show held amount against the item's limit, for example "3/99" when 3
                // are held and the limit is 99.
                itemContent.text = string.Format("{0}/{1}", haveObject != null ? haveObject.amount : 0, itemData.limit);
                break;
        }
    }
}
