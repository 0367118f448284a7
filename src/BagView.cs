/*
 * Drives the bag screen. It lists the player's items in four pages, splits each page into sub-type
 * sections with a title and an icon grid, and shows the selected item in a detail panel. Item data
 * comes from a BagManager on the same object, indexed by a page number of 4, 3, 1 or 2 held in
 * newSelect. CreateLabel lays out the sections for that page and UpdateBagList fills their grids.
 * Icons come from one batched texture built at start, and single textures are loaded and cached
 * for anything not in it. Use-item and gem-synthesis requests go through the manager, and their
 * callbacks read the item back from the detail panel's UISaveData.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class BagView : View
{
    [Tooltip("道具詳細資料介面")]
    public PackItemContent ItemContent;

    [Tooltip("列表上層")]
    public GameObject ListTop;

    [Tooltip("道具分類標題")]
    public GameObject TitlePrefab;

    [Tooltip("列表的Grid")]
    public GameObject ListGrid;

    [Tooltip("道具圖示")]
    public GameObject ItemPrefab;

    [Tooltip("道具列表編排用Table")]
    public UITableVertical ListTable;

    [Tooltip("道具種類按鈕的New提示")]
    public GameObject[] TypeButtonNew;

    [Tooltip("標籤按鈕")]
    public UIButton[] LabelButton;

    private BagManager Manager;
    /// <summary>
    /// Parallel to typeGridList: entry i is the title for the i-th sub-type of the current page.
    /// Pairs are created on demand and kept across page switches, so they can outnumber the current
    /// page's sub-types; the extra ones stay hidden.
    /// </summary>
    private List<GameObject> titleList;
    /// <summary>
    /// Grid objects matched by index to titleList; UpdateBagList fills grid i with the items whose
    /// type is BagType[newSelect][i].
    /// </summary>
    private List<GameObject> typeGridList;

    /// <summary>
    /// Sprite names for the section buttons, one colour per page. The Normal name is used for the
    /// normal, hover and disabled states, and the Active name only for pressed.
    /// </summary>
    private string LabelButtonRedNormal = "BtnSortKNormal";
    private string LabelButtonRedActive = "BtnSortKActive";
    private string LabelButtonYellowNormal = "BtnSortFNormal";
    private string LabelButtonYellowActive = "BtnSortFActive";
    private string LabelButtonGreenNormal = "BtnSortINormal";
    private string LabelButtonGreenActive = "BtnSortIActive";
    private string LabelButtonBlueNormal = "BtnSortHNormal";
    private string LabelButtonBlueActive = "BtnSortHActive";

    private DynamicBatchingTexture BagDynamicTexture;

    /// <summary>
    /// Cache of individually loaded icons keyed by sprite name, for names not packed into
    /// BagDynamicTexture, so each is loaded once.
    /// </summary>
    private Dictionary<string, Texture2D> PiecemealTexture;

    /// <summary>
    /// Page index into Manager.BagItemList and Manager.BagType: 4 props, 3 material, 1 partner, 2
    /// gem, as set by the page buttons. It starts on the props page.
    /// </summary>
    private int newSelect = 4;

    public override IEnumerator Initialize(object param)
    {
        // Lists and texture holders are created here, before OnStart, because CreateAtlas,
        // CreateLabel and SetBagIcon use them.
        titleList = new List<GameObject>();
        typeGridList = new List<GameObject>();

        BagDynamicTexture = new DynamicBatchingTexture();
        PiecemealTexture = new Dictionary<string, Texture2D>();

        // The manager must exist before OnStart, whose CreateAtlas reads BagItemList; one is added
        // if the object has none.
        Manager = GetComponent<BagManager>();
        if (Manager == null)
        {
            Manager = gameObject.AddComponent<BagManager>();
        }

        yield return ViewManager.Inst.StartCoroutine(base.Initialize(param));

        yield return null;
    }

    protected override IEnumerator OnStart(object param)
    {

        // The batched texture is built before any page is shown, so the icon lookups made while
        // filling the grids can find their packed sprites.
        yield return StartCoroutine(CreateAtlas());

        if (ItemContent != null)
        {
            ItemContent.ClearData();
        }

        DataModule dataModule = TeldatiaModuleManager.dataModule;


        // With no parameter the props page opens. Otherwise param is the list written by
        // ChangeCurrentParameter: element 0 is a page value cast to PackType, and element 1 is a
        // Pack to select or null.
        if (param == null)
        {
            OnPropsClick();
        }
        else
        {
            List<object> paramList = (List<object>)param;
            Constants.PackType pageType = (Constants.PackType)((int)paramList[0]);
            switch (pageType)
            {
                case Constants.PackType.Props:
                    OnPropsClick();
                    break;
                case Constants.PackType.Material:
                    OnMaterialClick();
                    break;
                case Constants.PackType.Partner:
                    OnPartnerClick();
                    break;
                case Constants.PackType.Gem:
                    OnGemClick();
                    break;
                default:
                    OnPropsClick();
                    break;
            }


            // Selecting comes after the page switch because the page switch clears the detail
            // panel through CreateLabel, which would undo an earlier selection.
            if (paramList[1] != null)
            {
                Pack selectItem = (Pack)paramList[1];
                BagListItemSelect(selectItem);
            }
        }

		// The templates are hidden once the first page has cloned them. Clones are switched on
		// individually by CreateLabel and UpdateTypeItem, and TitlePrefab's position still serves
		// as the scroll anchor in OnLabelButtonClick.
		TitlePrefab.SetActive(false);
		ListGrid.SetActive(false);
		ItemPrefab.SetActive(false);

		UpdateTypeButton();
        LoadingAnimation.Close();
        yield return null;
    }

    void OnDestroy()
    {
        // Clears the manager's new-item marks when the view is destroyed.
        Manager.ClearNewTag();
    }

    #region 按鈕Function
    public void OnHomeClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    public void OnPropsClick()
    {
        newSelect = 4;
        OnTypeClick(Constants.PackType.Props);
    }

    public void OnMaterialClick()
    {
        newSelect = 3;
        OnTypeClick(Constants.PackType.Material);
    }

    public void OnPartnerClick()
    {
        newSelect = 1;
        OnTypeClick(Constants.PackType.Partner);
    }

    public void OnGemClick()
    {
        newSelect = 2;
        OnTypeClick(Constants.PackType.Gem);
    }

    public void OnLabelButtonClick(int labelButtonNumber)
    {
        TeldatiaDebug.Log(labelButtonNumber);
        int index = labelButtonNumber;
        // Scrolls the list so the chosen section title lines up with the hidden title template,
        // moving on y only. Spring motion is disabled first so it does not pull the panel back.
        // Example: a title at y -3 and the template at y 0 give (-3 - 0) * -1 = 3, so the panel
        // moves by 3. labelButtonNumber must be below titleList.Count.
        UIScrollView botomText = ListTop.GetComponent<UIScrollView>();
        botomText.DisableSpring();
        Vector3 selectBack = (titleList[index].transform.position - TitlePrefab.transform.position) * -1;
        Vector3 outV = new Vector3(0, selectBack.y, 0);
        botomText.MoveAbsolute(outV);
    }

    /// <summary>顯示道具列表</summary>
    protected void OnTypeClick(Constants.PackType btnType)
    {
        // The page comes from newSelect, which each caller sets just before this call; btnType is
        // not read. CreateLabel must run first so that typeGridList has a grid for every sub-type
        // that UpdateBagList fills.
        CreateLabel(newSelect);
        // StartCoroutine runs UpdateBagList up to its first yield right away, so the grids are
        // filled before the tables are repositioned below.
        StartCoroutine(UpdateBagList());
        ListTop.GetComponent<UITable>().Reposition();
        ListTable.Reposition();
        UIScrollView botomText = ListTop.GetComponent<UIScrollView>();
        botomText.DisableSpring();
        // The scroll resets to the top of the new page, and the stored parameter records the page
        // with no selected item.
        botomText.ResetPosition();
        ViewManager.ChangeCurrentParameter(new List<object> { newSelect, null });
    }

    /// <summary>點選道具Button</summary>
    public void OnBagListItemClick(GameObject itemObject)
    {
        if (ItemContent == null)
        {
            return;
        }

        ItemContent.gameObject.SetActive(true);
        // The Pack was attached to this icon by UpdateTypeItem.
        Pack item = itemObject.GetComponent<UISaveData>().GetData<Pack>();

        UpdateContentData(item);

        // Viewing an item clears its new mark. The stored parameter then reopens this page with
        // this item selected.
        Manager.RemoveNewTag(item.itemId);

        ViewManager.ChangeCurrentParameter(new List<object> { newSelect, item });
    }

    private void BagListItemSelect(Pack item)
    {
        if (ItemContent == null)
        {
            return;
        }

        // A null item hides the detail panel instead of showing it empty.
        if (item == null)
        {
            ItemContent.gameObject.SetActive(false);
            return;
        }
        ItemContent.gameObject.SetActive(true);

        UpdateContentData(item);

        Manager.RemoveNewTag(item.itemId);

        ViewManager.ChangeCurrentParameter(new List<object> { newSelect, item });
    }

    #endregion

    #region 按下道具角色後再右邊介面跳出的資料
    /// <summary>更新右側各式資訊，如果有設定資料以外的資訊會一次傳過去</summary>
    private void UpdateContentData(Pack item)
    {
        // The item stored here is the one that OnUseItemClick, OnUseItemRes and OnUseGemClick read
        // back, so this component holds the current selection.
        UISaveData contentSaveData = ItemContent.GetComponent<UISaveData>();
        if (contentSaveData == null)
        {
            contentSaveData = ItemContent.gameObject.AddComponent<UISaveData>();
        }

        contentSaveData.SetData(item);

        // The icon is shown first and hidden again when item is null, which is how OnUseItemRes
        // clears the panel after a use.
        ItemContent.TextureIcon.gameObject.SetActive(true);
        if (item != null)
        {
            SetBagIcon(item.detail.spriteName, ItemContent.TextureIcon);
        }
        else
        {
            ItemContent.TextureIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>使用者請求使用道具跳出道具資料，管理使用道具</summary>
    public void OnUseItemClick(int useAmount)
    {
        if (ItemContent == null)
        {
            return;
        }

        Pack item = ItemContent.GetComponent<UISaveData>().GetData<Pack>();

        // For a chest, value2 holds the id of the key item it needs. When value2 is nonzero, one
        // key is needed per chest. Example: using 3 chests with 2 keys shows the shortage message
        // and sends nothing.
        if (item.detail.effect == (int)Constants.ItemEffect.Chest)
        {
            if(item.detail.value2 != 0)
            {
                Pack keyItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(item.detail.value2);
                if(keyItem.amount < useAmount)
                {
                    FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("CHEST_KEY_INSUFFICIENT"));
                    return;
                }
            }
        }


        switch (item.detail.effect)
        {
            // Using AP items is refused only when current AP already reaches the item's limit; the
            // requested amount is not part of that check.
            case (int)Constants.ItemEffect.AddAp:
                int AP = TeldatiaModuleManager.dataModule.playerService.AP;
                if (AP >= TeldatiaModuleManager.dataModule.bagService.itemAp.detail.limit)
                {
                    NewMessageWindow.Basic(dataModule.GetGameText("USE_AP_ITEM"), dataModule.GetGameText("AP_LIMIT_CANNOT_ADD"), true);
                }
                else
                {
                    ManagerSendUseItem(item, useAmount);
                }
                break;
            case (int)Constants.ItemEffect.AddLP:
                // Reads the LP cap, the LP given per item, and the current LP as the bag amount of
                // the LP point item. Example: a cap of 100, current 70, 20 per item and an amount
                // of 2 give 110, which is over 100, so the message offers (100 - 70) / 20 = 1 by
                // integer division.
                int LP_MAX = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.LP_MAX));
                int useOneMaxLP = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(1701001016L).value;
                int LP = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_LP)).amount;

                if (LP + (useOneMaxLP * useAmount) > LP_MAX)
                {
                    int canUserItemAmount = (LP_MAX - LP) / useOneMaxLP;
                    MessageWindow.OpenByResources(MessageWindowTypeEnum.Basic, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_LOUD_SPEAKER_HINT_MESSAGE", canUserItemAmount));
                }
                else
                {
                    ManagerSendUseItem(item, useAmount);
                }
                break;
            case (int)Constants.ItemEffect.AddLeaguePoint:
                // League point items can be used only after the player has joined a league.
                if (TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin())
                {
                    ManagerSendUseItem(item, useAmount);
                }
                else
                {
                    FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_ALREADY_NOT_JOIN"));
                }
                break;
            // All other effects are sent without a check on the client.
            default:
                ManagerSendUseItem(item, useAmount);
                break;

        }
    }

    /// <summary>送出使用道具封包，等待回應</summary>
    private void ManagerSendUseItem(Pack item, int useAmount)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        if (item.detail.effect == (int)Constants.ItemEffect.Chest && item.detail.value2 != 0)//如果是寶箱，而且取得另外一個道具
        {
            //選擇開啟道具數量的那個介面關閉
            ItemContent.UsedWindow[4].GetComponent<FrontView>().OnClose();
        }
        else
        {
            //選擇開啟道具數量的那個介面關閉
            ItemContent.UsedWindow[0].GetComponent<FrontView>().OnClose();
        }


        // OnUseItemRes is the callback. The loading animation opened above is only closed there.
        Manager.UseItem(item, OnUseItemRes, useAmount);//送出請求使用道具
    }

    /// <summary>收到Server回應</summary>
    public void OnUseItemRes(UseItemPacketRes resPacket)
    {
        if (resPacket.errorCode == ErrorCode.Ok)
        {
            // The used item is read back from the detail panel, which still holds it.
            // UpdateContentData(null) below clears it, so that call must stay after this switch.
            Pack item = ItemContent.GetComponent<UISaveData>().GetData<Pack>();

            switch (item.detail.effect)
            {
                case (int)Constants.ItemEffect.Chest:
                    Acquisition dropGet = new Acquisition();
                    dropGet.equipments.AddRange(resPacket.items.equipments);
                    dropGet.treasures.AddRange(resPacket.items.treasures);
                    dropGet.holyTreasures.AddRange(resPacket.items.holyTreasures);
                    // Only pack entries with a positive amount are shown as rewards; the other
                    // reward categories are copied as they are.
                    dropGet.packs.AddRange(resPacket.items.packs.Where(x => x.amount > 0));

                    RewardWindow.OpenByResources(dropGet);
                    break;
                case (int)Constants.ItemEffect.AddCoin:
                    Acquisition acquisition = new Acquisition();
                    acquisition.packs.AddRange(resPacket.items.packs.Where(x => x.amount > 0));
                    RewardWindow.OpenByResources(acquisition);
                    break;
                case (int)Constants.ItemEffect.AddRenown:
                case (int)Constants.ItemEffect.AddHonor:
                    // Renown and honor items open no window; mission progress is reinitialised
                    // instead.
                    dataModule.missionService.MissionProgressInit();
                    break;
            }
            StartCoroutine(UpdateBagList());
            UpdateContentData(null);
            LoadingAnimation.Close();
        }
        else
        {
            // On error only the loading animation closes; the list and the detail panel stay as
            // they were.
            LoadingAnimation.Close();
        }
    }

    /// <summary>寶石道具合成送出封包</summary>
    public void OnUseGemClick()
    {
        // The request always carries three material slots. Returning before LoadingAnimation.Open
        // means there is no animation to close when the panel is missing.
        ItemAmount[] materials = new ItemAmount[3];
        if (ItemContent == null)
        {
            return;
        }
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        Pack item = ItemContent.GetComponent<UISaveData>().GetData<Pack>();

        ItemAmount itemAmount = new ItemAmount();
        // The synthesis target is one unit of the selected item.
        itemAmount.itemId = item.detail.id;//鍛造者的ID
        itemAmount.amount = 1;

        // forgingId is only logged when present. Without it no request is sent.
        ForgingData forgingId = item.detail.forgingId;
        if (forgingId != null)
        {
            TeldatiaDebug.Log("forgingListHave");
        }
        else
        {
            LoadingAnimation.Close();
            return;
        }

        for (int i = 0; i < 3; i++)//材料要幾個
        {
            ItemAmount materialItem = new ItemAmount();
            switch (i)
            {
                case 0:
                    materialItem.itemId = forgingId.forgingMaterials1.id;//材料的ID
                    materialItem.amount = forgingId.forgingAmount1;//材料要幾個
                    break;
                case 1:
                    materialItem.itemId = forgingId.forgingMaterials2.id;
                    // Slots 1 and 2 take their own amounts.
                    materialItem.amount = forgingId.forgingAmount2;
                    break;
                case 2:
                    materialItem.itemId = forgingId.forgingMaterials3.id;
                    materialItem.amount = forgingId.forgingAmount3;
                    break;
                default:
                    break;
            }
            materials[i] = materialItem;
        }

        Manager.UseSynthesisGemPacket(itemAmount, materials, OnUseGemRes);
    }

    /// <summary>寶石道具合併收到Server的回應</summary>
    public void OnUseGemRes(SynthesisGemPacketRes resPacket)
    {
        // The gem window at UsedWindow[3] is told the outcome either way, but the list is
        // refreshed only on success.
        GemUpWindow window = ItemContent.UsedWindow[3].GetComponent<GemUpWindow>();
        if (resPacket.errorCode == ErrorCode.Ok)
        {
            StartCoroutine(UpdateBagList());
            LoadingAnimation.Close();
            if (window != null)
            {
                window.SynthesisResult(true);
            }
        }
        else
        {
            LoadingAnimation.Close();
            if (window != null)
            {
                window.SynthesisResult(false);
            }
        }
    }
    #endregion

    #region 更新列表資訊

    /// <summary>更新目前類型所有的道具，依照子類型分類更新</summary>
    private IEnumerator UpdateBagList()
    {
        if (Manager == null)
        {
            yield break;
        }


        // For each sub-type of the current page, the items with that detail.type go to the grid
        // with the same index. Example: a BagType[newSelect] of {5, 8} fills typeGridList[0] with
        // type 5 items and typeGridList[1] with type 8 items.
        List<Pack> itemList = Manager.BagItemList[newSelect];
        int[] typeMax = Manager.BagType[newSelect];

        for (int i = 0; i < typeMax.Length; i++)
        {
            List<Pack> itemChildrenList = itemList.Where(x => x.detail.type == typeMax[i]).ToList();
            UpdateTypeItem(typeGridList[i].GetComponent<UIGrid>(), itemChildrenList);
        }

        yield return new WaitForEndOfFrame();
    }


    /// <summary>更新某一個類型的道具 </summary>
    private void UpdateTypeItem(UIGrid grid, List<Pack> itemList)
    {
        if (grid == null || ItemPrefab == null)
        {
            return;
        }
        // Children are reused. The grid is trimmed from the end or extended with clones until its
        // child count equals the item count, then each child is rebound in order. Example: 5
        // children and 3 items destroy children 4 and 3.
        int childrenCount = grid.gameObject.transform.childCount;

        if (childrenCount > itemList.Count)//如果小於長度砍皜
        {
            for (int i = childrenCount; i > itemList.Count; i--)
            {
                Transform destroyGameObject = grid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(destroyGameObject.gameObject);
            }
        }
        else if (itemList.Count > childrenCount)//大於長度增加
        {
            for (int i = childrenCount; i < itemList.Count; i++)
            {
                GameObject itemPrefabGameObject = NGUITools.AddChild(grid.gameObject, ItemPrefab);
                // Clone names get the index in place of (Clone), so a template named Item gives
                // Item3.
                itemPrefabGameObject.name = itemPrefabGameObject.name.Replace("(Clone)", i.ToString());
                itemPrefabGameObject.SetActive(true);//啟動該GameObject
            }
        }
        // A mismatch is only logged; the binding loop below still walks itemList.Count children.
        if (itemList.Count != grid.gameObject.transform.childCount)
        {
            Debug.LogError("UpdateTypeItem Count Error....");
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            Transform bagItemGameObject = grid.gameObject.transform.GetChild(i);
            UISaveData itemUISave = bagItemGameObject.GetComponent<UISaveData>();
            if (itemUISave == null)
            {
                itemUISave = bagItemGameObject.gameObject.AddComponent<UISaveData>();
            }

            itemUISave.SetData(itemList[i]);

            UITexture tempUITexture = bagItemGameObject.GetComponent<ShowBagItemIcon>().UITextureIcon;

            // Each icon looks up its sprite by name through SetBagIcon, so packed and single
            // textures are handled the same way here.
            SetBagIcon(itemList[i].detail.spriteName, tempUITexture);
        }
        grid.Reposition();//重對齊道具ITEM，重新排列位置
    }

    private void UpdateTypeButton()
    {
    }
    #endregion

    #region 折疊清單處理

    public void CreateLabel(int packType)
    {
        // Rebuilding a page clears the detail panel and hides every button, title and grid, then
        // shows only the ones this page needs.
        ItemContent.ClearData();
        CloseLabelButton();
        CloseTitleAndGrid();
        int[] menuType = Manager.BagType[packType];
        for (int i = 0; i < menuType.Length; i++)
        {
            // A title and grid pair is created only when the page needs more sections than exist
            // so far, and both go under ListTop. LabelButton must have at least as many entries as
            // the page has sub-types.
            if (i >= titleList.Count)
            {
                GameObject titlePrefabGameObject = NGUITools.AddChild(ListTop, TitlePrefab);
                titlePrefabGameObject.name = titlePrefabGameObject.name.Replace("(Clone)", i.ToString());
                titleList.Add(titlePrefabGameObject);


                GameObject gridGameObject = NGUITools.AddChild(ListTop, ListGrid);
                gridGameObject.name = gridGameObject.name.Replace("(Clone)", i.ToString());
                typeGridList.Add(gridGameObject);

            }

            UIButton buttonCon = LabelButton[i];
            int type = menuType[i];
            buttonCon.gameObject.SetActive(true);
            ChangeUILabelText(buttonCon.GetComponentInChildren<UILabel>(), type);
            // The colour follows the page index: 4 red, 3 yellow, 1 green, 2 blue. Any other value
            // leaves the button's sprites unchanged.
            switch (packType)
            {
                case 4://RED
                    buttonCon.normalSprite = LabelButtonRedNormal;
                    buttonCon.hoverSprite = LabelButtonRedNormal;
                    buttonCon.pressedSprite = LabelButtonRedActive;
                    buttonCon.disabledSprite = LabelButtonRedNormal;
                    break;
                case 3://YELLOW
                    buttonCon.normalSprite = LabelButtonYellowNormal;
                    buttonCon.hoverSprite = LabelButtonYellowNormal;
                    buttonCon.pressedSprite = LabelButtonYellowActive;
                    buttonCon.disabledSprite = LabelButtonYellowNormal;
                    break;
                case 1://GREEN
                    buttonCon.normalSprite = LabelButtonGreenNormal;
                    buttonCon.hoverSprite = LabelButtonGreenNormal;
                    buttonCon.pressedSprite = LabelButtonGreenActive;
                    buttonCon.disabledSprite = LabelButtonGreenNormal;
                    break;
                case 2://BLUE
                    buttonCon.normalSprite = LabelButtonBlueNormal;
                    buttonCon.hoverSprite = LabelButtonBlueNormal;
                    buttonCon.pressedSprite = LabelButtonBlueActive;
                    buttonCon.disabledSprite = LabelButtonBlueNormal;
                    break;
                default:
                    break;
            }
            titleList[i].SetActive(true);
            typeGridList[i].SetActive(true);
            // The section title gets the same text as its label button.
            ChangeUILabelText(titleList[i].GetComponentInChildren<UILabel>(), type);

        }

    }

    private void ChangeUILabelText(UILabel label, int type)
    {
        if (label == null)
        {
            return;
        }

        // Each known item type maps to a localized text key. Any other type shows a placeholder,
        // such as title7 for type 7.
        switch (type)
        {
            case (int)Constants.ItemType.Gem:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_GEM");
                break;
            case (int)Constants.ItemType.Material:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_MATERIAL");
                break;
            case (int)Constants.ItemType.Exp:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_EXP");
                break;
            case (int)Constants.ItemType.Fragment:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_SLICE_PARTNER");
                break;
            case (int)Constants.ItemType.TalentJade:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_TALENT_CRYSTAL");
                break;
            case (int)Constants.ItemType.Ticket:
                label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_TICKET");
                break;
            case (int)Constants.ItemType.Special:
                label.text = label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_EFFECT");
                break;
            case (int)Constants.ItemType.Gift:
                label.text = label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_GOODS");
                break;
            default:
                label.text = "title" + type;
                break;
        }
    }

    private void CloseLabelButton()
    {
        // Hides every label button; CreateLabel turns back on only the ones the page uses.
        for (int i = 0; i < LabelButton.Length; i++)
        {
            LabelButton[i].gameObject.SetActive(false);
        }
    }
    private void CloseTitleAndGrid()
    {
        for (int i = 0; i < titleList.Count; i++)
        {
            titleList[i].SetActive(false);
        }

        for (int i = 0; i < typeGridList.Count; i++)
        {
            typeGridList[i].SetActive(false);
        }
    }
    #endregion

    #region 貼圖
    private IEnumerator CreateAtlas()
    {
        List<Pack> bagItemList = new List<Pack>();
        // Sprite names from all four pages' items are gathered into one batched texture. Items
        // whose spriteName is -1 are skipped.
        bagItemList.AddRange(Manager.BagItemList[4].Where(x => x.detail.spriteName != "-1").ToList());
        bagItemList.AddRange(Manager.BagItemList[3].Where(x => x.detail.spriteName != "-1").ToList());
        bagItemList.AddRange(Manager.BagItemList[1].Where(x => x.detail.spriteName != "-1").ToList());
        bagItemList.AddRange(Manager.BagItemList[2].Where(x => x.detail.spriteName != "-1").ToList());
        List<string> bagItemNames = new List<string>();

        foreach (Pack item in bagItemList)
        {
            bagItemNames.Add(item.detail.spriteName);
        }

        bagItemNames.Add("ImgIcon_000");//這裡多 Add 一個是因為在底下增加Sprite的時候會出錯，所以用 Error 來暫代

        while (bagItemNames.Count != (bagItemList.Count + 1))
        {
            yield return null;
        }

        // The callback replaces the empty texture set in Initialize with the built one.
        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(bagItemNames.ToArray(), (DynamicBatchingTexture tex) =>
        {
            BagDynamicTexture = tex;
        }));
    }

    public void SetBagIcon(string textureName, UITexture textueObj)
    {
        // Icons resolve in three steps: the batched texture, then the cache of single textures,
        // then an asynchronous load that fills the cache. Single textures use their whole area,
        // which is why the uvRect covers the full range.
        if (BagDynamicTexture.spriteTextureDictionary.ContainsKey(textureName))
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(BagDynamicTexture, textureName, textueObj); //Icon貼圖
        }
        else
        {
            if (PiecemealTexture.ContainsKey(textureName))
            {
                textueObj.mainTexture = PiecemealTexture[textureName];
                textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
            }
            else
            {
                // Until the load finishes, the UITexture keeps whatever it showed before. The
                // texture is cached once it arrives.
                StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName, (Texture2D tex) =>
                {
                    textueObj.mainTexture = tex;
                    textueObj.uvRect = new Rect(Vector2.zero, Vector2.one); //Icon貼圖
                    PiecemealTexture.Add(textureName, tex);
                }));
            }
        }
    }
    #endregion
}
