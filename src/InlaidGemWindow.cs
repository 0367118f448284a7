/*
 * Shows one piece of equipment's gem holes and the hammer used to punch new ones. OpenByScene
 * stores the equipment, and UpdateContent then fills the icon, name, forge level and stars. It
 * works out how many holes the item's rarity allows, opens or closes each hole controller to
 * match, and refreshes the hammer area last. Picking a gem goes through the selection sub-window;
 * closing that sub-window with a hole index refreshes that one controller after a short delay.
 * Closing this window shuts every controller, queues the wearer partner for sync, clears the icon
 * and calls OnClose 0.1 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class InlaidGemWindow : FrontView
{
    /// <summary>
    /// Instance that OpenByResources reuses when set; OnDestroy sets it back to null so a later
    /// open goes through GetFrontView.
    /// </summary>
    private static InlaidGemWindow inst;
    /// <summary>
    /// Set by OpenByScene before UpdateContent runs, then read by the hammer update, the selection
    /// sub-window and the close handler.
    /// </summary>
    private Equipment equipment;

    [SerializeField] private UIButton closeButton;
    [SerializeField] private UITexture equipIcon;
    [SerializeField] private UILabel equipName;
    [SerializeField] private UILabel forgeLevel;
    [SerializeField] private UIGrid starGrid;
    [SerializeField] private TeldatiaUIStars starIcons;
    [SerializeField] private UILabel punchIntro;
    [SerializeField] private UITexture hammerIcon;
    [SerializeField] private UILabel hammerCost;
    [SerializeField] private UILabel hammerCount;
    [SerializeField] private UILabel slashSymbol;
    [SerializeField] private SelectInlaidGemWindow selectGemWindow;
    [SerializeField] private EquipFunctionInfoBase equipFunctionInfoBase;

    /// <summary>
    /// A controller's list position is checked against the rarity allowance, while its hole data is
    /// matched by its HOLE_INDEX, not by position.
    /// </summary>
    [SerializeField] private List<SingleEquipHoleController> holeControllers = new List<SingleEquipHoleController>();

    public int WINDOW_DEPTH { get { return panel.depth; } }

    private void Start()
    {
        // Wired once in Start, so repeated opens of the same instance do not add more close
        // handlers.
        EventDelegate.Add(closeButton.onClick, new EventDelegate.Callback(OnCloseButtonClickedToDo));
    }

    public static void OpenByResources(Transform parent_, Vector3 pos_, Equipment equipment_)
    {
        // With a cached instance the window opens at once; otherwise GetFrontView supplies one and
        // OpenByScene runs inside its callback.
        if (inst == null)
        {
            GetFrontView<InlaidGemWindow>(delegate (InlaidGemWindow messageWin)
            {
                messageWin.OpenByScene(parent_, pos_, equipment_);
            });
        }
        else
        {
            inst.OpenByScene(parent_, pos_, equipment_);
        }
    }

    public void OpenByScene(Transform parent_, Vector3 pos_, Equipment equipment_)
    {
        // The equipment is assigned after Open but before UpdateContent, which reads it on its
        // first line.
        Open(parent_, pos_);

        equipment = equipment_;

        UpdateContent();
    }

    private void UpdateContent()
    {
        ItemData equipItemData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);

        // The icon loads asynchronously, and a null texture leaves the previous icon in place.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(equipItemData.spriteName, delegate (Texture2D tex_)
        {
            if (tex_ != null)
                equipIcon.mainTexture = tex_;
        }));

        equipName.text = equipItemData.name;

        // A forge level of zero or below shows nothing; a forge level of 3 shows "+3".
        if (equipment.forgeLv <= 0)
            forgeLevel.text = string.Empty;
        else
            forgeLevel.text = "+" + equipment.forgeLv;

        // 處理星星顯示

        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, equipment.detail.rankMax, equipment.starRank);
        // The grid is laid out again after SetStarIconShow changes which star icons are active.
        starGrid.Reposition();

        // 取得此裝備可鑲嵌寶石的數量
        int embeddedAmount = 0;

        // Rarities 1 to 6 each read their own parameter here, using the rarity from the item data;
        // any other rarity leaves the allowance at 0, so only holes that already exist are opened.
        switch (equipItemData.rare)
        {
            case 1:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE1));
                break;
            case 2:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE2));
                break;
            case 3:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE3));
                break;
            case 4:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE4));
                break;
            case 5:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE5));
                break;
            case 6:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE6));
                break;
        }

        for (int i = 0; i < holeControllers.Count; i++)
        {
            // A null result means no hole with this controller's index has been punched on the
            // equipment yet.
            EquipmentHole hole = equipment.holes.FirstOrDefault(x => x.holeIndex == holeControllers[i].HOLE_INDEX);

            if (hole == null)
            {
                // An unpunched slot opens empty while its 1-based position fits the allowance:
                // with an allowance of 3, controllers 0 to 2 open with a null hole and controller
                // 3 onward closes. An existing hole always opens with its data.
                if ((i + 1) <= embeddedAmount)
                {
                    holeControllers[i].OpenHoleController(equipment, null);
                }
                else
                {
                    holeControllers[i].CloseHoleController();
                }
            }
            else
            {
                holeControllers[i].OpenHoleController(equipment, hole);
            }
        }

        UpdateHammerInfo();
    }

    /// <summary>
    /// Works out the allowance again, this time from equipment.detail.rare. Once the hole count
    /// reaches it, the punch text, hammer icon, cost, count and slash all turn gray; for example,
    /// an allowance of 2 with 2 holes is gray, and with 1 hole keeps the normal colours.
    /// </summary>
    public void UpdateHammerInfo()
    {
        int embeddedAmount = 0;

        int equipRare = equipment.detail.rare;

        switch (equipRare)
        {
            case 1:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE1));
                break;
            case 2:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE2));
                break;
            case 3:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE3));
                break;
            case 4:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE4));
                break;
            case 5:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE5));
                break;
            case 6:
                embeddedAmount = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE6));
                break;
        }

        punchIntro.color = (equipment.holes.Count >= embeddedAmount) ? Color.gray : new Color32(0, 99, 9, 255);
        hammerIcon.color = (equipment.holes.Count >= embeddedAmount) ? Color.gray : Color.white;
        hammerCount.color = (equipment.holes.Count >= embeddedAmount) ? Color.gray : new Color32(28, 0, 0, 255);
        hammerCost.color = (equipment.holes.Count >= embeddedAmount) ? Color.gray : new Color32(0, 99, 9, 255);
        slashSymbol.color = (equipment.holes.Count >= embeddedAmount) ? Color.gray : new Color32(28, 0, 0, 255);

        // Uses the hammer the equipment service reports as used; if the bag has no item data for
        // it, falls back to the lowest hammer. If neither is found, a fixed placeholder sprite and
        // message are shown instead of a cost of 1.
        ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(TeldatiaModuleManager.dataModule.equipService.GetUsedHammer(equipment.equipId));

        if (itemData == null)
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(TeldatiaModuleManager.dataModule.equipService.GetLowestHammer(equipment.equipId));

        string hammerImgName = string.Empty;

        if (itemData == null)
        {
            hammerImgName = "ImgIcon_000";
            hammerCost.text = "沒有適合的鎚子";
        }
        else
        {
            hammerImgName = itemData.spriteName;
            hammerCost.text = "1";
        }

        // The held count comes from the bag pack for that hammer item; with no item or no pack the
        // label shows "0".
        Pack pack = (itemData == null) ? null : TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);
        hammerCount.text = (pack == null) ? "0" : pack.amount.ToString();

        // The load runs on the view manager rather than this window, so disabling this window does
        // not stop it; the texture is assigned even when null.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(hammerImgName, delegate (Texture2D tex_)
        {
            hammerIcon.mainTexture = tex_;
        }));        
    }

    // update特定ID的HoleController 且依照index找 (可能未來更新寶石或是錘子會用到)
    public void UpdateEquipHoleController(int holeIndex_)
    {
        // Matches by HOLE_INDEX, so the order of holeControllers does not need to follow hole
        // indexes.
        SingleEquipHoleController thisController = holeControllers.FirstOrDefault(x => x.HOLE_INDEX == holeIndex_);
        thisController.UpdateHole();
    }

    public void UpdateEquipHoleControllers()
    {
        for (int i = 0; i < holeControllers.Count; i++)
        {
            holeControllers[i].UpdateHole();
        }
    }

    /// <summary>
    /// Hands the current equipment and the chosen hole to the selection sub-window.
    /// </summary>
    public void OpenSelectGemWindow(EquipmentHole equipmentHole_)
    {
        selectGemWindow.OpenSelectInlaidGem(equipment, equipmentHole_);
    }

    public void CheckShowAbilityUpgradeAnimation()
    {
        equipFunctionInfoBase.CheckShowAbilityUpgradeAnimation();
    }

    public void CloseSelectGemWindow(int updateHoleIndex_ = -1)
    {
        // An index of -1 only closes the sub-window; any other value refreshes the controller with
        // that HOLE_INDEX after WaitToUpdateHole's delay.
        selectGemWindow.CloseSelectInlaidGem();

        if (updateHoleIndex_ == -1)
            return;

        StartCoroutine(WaitToUpdateHole(updateHoleIndex_));
    }

    private IEnumerator WaitToUpdateHole(int updateHoleIndex_)
    {
        // Waits 0.12 seconds of scaled game time before refreshing the single hole.
        yield return new WaitForSeconds(0.12f);

        UpdateEquipHoleController(updateHoleIndex_);
    }

    private void OnCloseButtonClickedToDo()
    {
        // Passing -1 closes the sub-window without scheduling a hole refresh.
        CloseSelectGemWindow(-1);

        for (int i = 0; i < holeControllers.Count; i++)
        {
            holeControllers[i].CloseHoleController();
        }

        if (equipFunctionInfoBase != null)
            equipFunctionInfoBase.UpdateEquipHole(null);

        // Only equipment that the equipment service maps to a partner queues that partner's id for
        // sync.
        Partner parthner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);

        if (parthner != null)
        {
            TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(parthner.id);
        }
        
        equipIcon.mainTexture = null;

        // Started by method name; WaitAndCloseWindow calls OnClose after 0.1 seconds, so the
        // window closes after the clean-up above.
        StartCoroutine("WaitAndCloseWindow");
    }

    private IEnumerator WaitAndCloseWindow()
    {
        yield return new WaitForSeconds(0.1f);

        OnClose();
    }
    

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the instance makes the next OpenByResources fetch a fresh window instead of
        // reaching a destroyed one.
        inst = null;
    }
}
