/*
 * Shows one treasure's ability slots and lets the player lock slots and pay either a bag item or
 * ECoin to reroll the unlocked ones; it can also repeat ECoin rerolls automatically until a wanted
 * result appears. OpenTreasureRefineWindow stores the treasure, and UpdateTreasureRefine redraws
 * slots, lock states, costs and the item count from it. Each refine or lock-toggle request first
 * disables the switchable buttons and title colliders, and the response handlers enable them
 * again. A successful refine response starts the Refine coroutine. It deducts the cost locally and
 * copies the new values into the unlocked abilities with staggered animations. In auto mode it
 * then either asks to lock a matching ability or sends the next ECoin refine, and the retain
 * flags, retain level and retain-max switch set through the public setters decide which result
 * ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;
using System.Linq;
using UnityEngine;

public class TreasureRefineWindow : MonoBehaviour
{
    private enum RefineCostType
    {
        treasureClip,
        eCoin
    }

    /// <summary>
    /// Set just before a refine packet is sent and read by Refine after a successful response, so
    /// the coroutine knows whether to deduct bag items or ECoin locally.
    /// </summary>
    RefineCostType thisTimeRefineType;
    /// <summary>
    /// While true, each finished Refine chains another ECoin refine. Any error path, the stop click
    /// and every lock response clear it, which ends the chain.
    /// </summary>
    bool isAutoRefine = false;

    [SerializeField] private UIButton closeButton;

    [SerializeField] private UITexture treasureIcon;
    [SerializeField] private UISprite jobIcon;

    [SerializeField] private UILabel treasureName;

    [SerializeField] private UIButton treasureClipRefineButton;
    [SerializeField] private UILabel costTreasureClip;
    [SerializeField] private UILabel currentTreasureClip;
    [SerializeField] private UIButton eCoinRefineButton;
    [SerializeField] private UILabel costECoin;

    [SerializeField] private UIButton autoRefineButton;
    [SerializeField] private UILabel autoRefineButtonName;
    [SerializeField] private GameObject autoRefineButtonHint;

    [SerializeField] private TreasureRefineHintWindow treasureRefineHintWindow;
    [SerializeField] private SelectRetainRefineAbilityWindow selectRetainRefineAbilityWindow;
    [SerializeField] private GuideWindow guideWindow;
    [SerializeField] private TreasureFunctionWindow treasureFunctionWindow;

    /// <summary>
    /// Each controller is found by matching its LOCK_INDEX to a treasure ability's index. Every
    /// ability index on the treasure needs a controller with that LOCK_INDEX, because the lookups
    /// dereference the match directly.
    /// </summary>
    [SerializeField] protected List<TreasureAbilityController> treasureAbilityControllers = new List<TreasureAbilityController>();

    /// <summary>
    /// Lazily filled cache of the refine table, used only by GetTreasureRefineDataByStarRank.
    /// </summary>
    private List<TreasureRefineData> treasureRefineDatas = new List<TreasureRefineData>();

    /// <summary>
    /// Disabled while a server request is pending and enabled again when its response is handled,
    /// so a second request cannot be sent over the first.
    /// </summary>
    [SerializeField] private List<UIButton> needSwitchButtons = new List<UIButton>();
    [SerializeField] private List<Collider> titleColliders = new List<Collider>();

    /// <summary>
    /// One flag per ability type, each set through SetRetainAbility. In auto refine, an unlocked
    /// ability can only end the loop if its type's flag is set; when no flag is set, every type
    /// qualifies (see IsRetainNothing).
    /// </summary>
    private bool isRetainPhysicalAtk = false;
    private bool isRetainMagicAtk = false;
    private bool isRetainPhysicalDef = false;
    private bool isRetainMagicDef = false;
    private bool isRetainCri = false;
    private bool isRetainAtkSpeed = false;
    private bool isRetainHit = false;
    private bool isRetainDodge = false;
    private bool isRetainHp = false;
    private bool isRetainSpMax = false;
    private bool isRetainMoveSpeed = false;
    private bool isRetainResistant = false;
    /// <summary>
    /// Chooses the auto-refine stop test. When true, an ability's value must reach the table
    /// maximum for its type; when false, its level must reach retainAbilityLv.
    /// </summary>
    private bool isRetainMax = false;

    /// <summary>
    /// Minimum ability level that ends auto refine when isRetainMax is false. With the default 0,
    /// any retained ability with a positive type qualifies, so the first such ability found gets
    /// locked.
    /// </summary>
    private int retainAbilityLv = 0;

    /// <summary>
    /// Holds the index sent in the last lock-toggle request, so the response handler knows which
    /// ability's isLock to flip locally.
    /// </summary>
    private int lockIndex = -1;

    private void Start()
    {
        // Hooks the four buttons once for the component's lifetime. The refine and lock paths
        // reach the server only through these handlers and the public methods.
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
        EventDelegate.Add(treasureClipRefineButton.onClick, OnTreasureClipRefineButtonClickedToDo);
        EventDelegate.Add(eCoinRefineButton.onClick, OnECoinRefineButtonClickedToDo);
        EventDelegate.Add(autoRefineButton.onClick, OnAutoRefineButtonClickedToDo);
    }

    /// <summary>
    /// Entry point for showing the window. It stores the treasure first, because every later step
    /// and every button handler reads the treasure field.
    /// </summary>
    public void OpenTreasureRefineWindow(Packet.Treasure treasure_)
    {
        treasure = treasure_;
        // Writes a view parameter whose value depends on which system is hosting the window.
        // OnCloseButtonClickedToDo writes the matching close values (10L or treasureInfo) to the
        // same index.
        if(ViewManager.IsPartnerSystemNow())
        {
            ViewManager.ChangeCurrentParameterInIndex<long>(1, 11L);
        }
        else
        {
            ViewManager.ChangeCurrentParameterInIndex<int>(0, EquipWarehouseSystem.EquipWarehouseTagEnum.treasureRefine);
        }

        // The icon loads asynchronously on the ViewManager instance rather than this component.
        // Unity cannot start a coroutine on an inactive GameObject, and this window is only
        // activated at the end of UpdateTreasureRefine.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(treasure.detail.spriteName, (tex_) => {

            treasureIcon.mainTexture = tex_;

        }));

        treasureName.text = treasure.detail.name;

        // Only treasures tied to a partner show a job icon. Otherwise the sprite name is cleared
        // so an icon left from a previously opened treasure does not stay on screen.
        if (treasure.detail.exclusivePartner != null)
        {
            TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, treasure.detail.exclusivePartner.jobType.iconAtlas, treasure.detail.exclusivePartner.jobType.icon);
        }
        else
        {
            jobIcon.spriteName = string.Empty;
        }

        UpdateTreasureRefine();
    }

    /// <summary>
    /// Full redraw: slot contents first, then lock states and cost labels, then the slice-item
    /// count, then activation. The count is written after UpdateLock so the label shows the current
    /// bag amount; when everything is locked, UpdateLock has already hidden that label.
    /// </summary>
    private void UpdateTreasureRefine()
    {
        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        // A missing table entry is only logged here; the code below still reads treasureData.
        if (treasureData == null) TeldatiaDebug.Log("找不到此寶物表資料 : " + treasure.treasureId);

        UpdateAbility();

        UpdateLock();

        // Treasures without a slice item leave currentTreasureClip unchanged.
        if (treasureData.sliceItem != null)
        {
           
            Packet.Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(treasureData.sliceItem.id);
            
            currentTreasureClip.text = pack.amount.ToString();

        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets every slot's lock icon and shows or hides the cost labels. It also re-enables both
    /// refine buttons when anything is still unlocked.
    /// </summary>
    private void UpdateLock()
    {
        // With no treasure, every slot is emptied and shown as Close, so nothing from an earlier
        // treasure remains.
        if (treasure == null)
        {
            for (int i = 0; i < treasureAbilityControllers.Count; i++)
            {
                treasureAbilityControllers[i].ClearContent();
                treasureAbilityControllers[i].SetLockStatus(TreasureAbilityController.LockStatus.Close);
            }
            return;
        }

        for (int idx = 0; idx < treasure.treasureAbilities.Count; idx++)
        {
            TreasureAbilityController controller = treasureAbilityControllers.FirstOrDefault(x => x.LOCK_INDEX == treasure.treasureAbilities[idx].index);


            // A type of 0 or below counts as an empty slot and is shown as Close whatever its
            // isLock value. Otherwise isLock 1 shows Lock and any other value shows Unlock.
            if (treasure.treasureAbilities[idx].abilityType <= 0)
            {
                controller.SetLockStatus(TreasureAbilityController.LockStatus.Close);
            }
            else
            {
                if (treasure.treasureAbilities[idx].isLock == 1)
                {
                    controller.SetLockStatus(TreasureAbilityController.LockStatus.Lock);
                }
                else
                {
                    controller.SetLockStatus(TreasureAbilityController.LockStatus.Unlock);
                }
            }

        }

        // When nothing is left to reroll, both cost labels and the clip counter are hidden,
        // because no refine can be bought.
        if (IsLockAll())
        {
            currentTreasureClip.text = string.Empty;
            costTreasureClip.text = string.Empty;
            currentTreasureClip.gameObject.SetActive(false);

            costECoin.text = string.Empty;
            costECoin.gameObject.SetActive(false);
        }
        else
        {
            TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
            if (treasureData == null) TeldatiaDebug.Log("找不到此寶物表資料 : " + treasure.treasureId);

            int itemCurrentAmount = 0;

            if (treasureData.sliceItem != null)
            {
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(treasureData.sliceItem.id);
                itemCurrentAmount = pack.amount;
            }

            // Both costs are shown already scaled by the number of locked abilities; see
            // GetRefineCost.
            costTreasureClip.text = GetRefineCost(RefineCostType.treasureClip).ToString();
            currentTreasureClip.gameObject.SetActive(true);

            costECoin.text = GetRefineCost(RefineCostType.eCoin).ToString();
            costECoin.gameObject.SetActive(true);

            treasureClipRefineButton.isEnabled = true;
            eCoinRefineButton.isEnabled = true;
        }
    }

    /// <summary>
    /// True when every ability whose type is 0 or more has isLock other than 0; abilities with a
    /// negative type are ignored. An empty ability list also gives true, which makes the refine
    /// handlers show the "lock all" hint.
    /// </summary>
    private bool IsLockAll()
    {
        bool result = true;

        if (result)
        {
            for (int i = 0; i < treasure.treasureAbilities.Count; i++)
            {
                if (treasure.treasureAbilities[i].abilityType < 0) continue;

                if (treasure.treasureAbilities[i].isLock == 0)
                {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Base cost comes from the treasure table, either the slice-item amount or the diamond cost.
    /// It is then multiplied by the percentage parameter once for each locked ability. If the
    /// parameter were 50, a base of 100 with two locks costs 100 * 0.5 * 0.5 = 25.
    /// </summary>
    private int GetRefineCost(RefineCostType costType_)
    {
        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        if (treasureData == null) TeldatiaDebug.Log("找不到此寶物表資料 : " + treasure.treasureId);

        int result = 0;

        switch (costType_)
        {
            case RefineCostType.treasureClip:
                result = treasureData.temperSliceItemAmount;
                break;
            case RefineCostType.eCoin:
                result = treasureData.temperDiamondCost;
                break;
        }

        // The parameter is read as a percentage and divided by 100. A value above 100 makes each
        // lock raise the cost, and a value below 100 makes each lock lower it.
        float rate = Convert.ToSingle(ParameterData.Find(ParameterEnum.TEMPER_LOCK_COST_RATE)) / 100;
        float factor = 1f;

        for (int i = 0; i < treasure.treasureAbilities.Count; i++)
        {
            // Abilities with a negative type are skipped, so their lock state never changes the
            // cost, matching IsLockAll.
            if (treasure.treasureAbilities[i].abilityType < 0) continue;

            if (treasure.treasureAbilities[i].isLock == 1)
            {
                factor = factor * rate;
            }
        }

        // Convert.ToInt32 rounds a float to the nearest integer, and exact halves go to the even
        // neighbour. For example, 100 with three locks at 50 gives 12.5, which becomes 12.
        return Convert.ToInt32(result * factor);
    }

    /// <summary>
    /// Maps an ability type constant onto its retain flag. A type not listed, including any value
    /// without a flag, changes nothing.
    /// </summary>
    public void SetRetainAbility(int abilityType_,bool value_)
    {
        switch (abilityType_)
        {
            case (int)AUTH.PARTNER_ABILITY.ATK_P:
                this.isRetainPhysicalAtk = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.ATK_M:
                this.isRetainMagicAtk = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.DEF_P:
                this.isRetainPhysicalDef = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.DEF_M:
                this.isRetainMagicDef = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.CRITICAL:
                this.isRetainCri = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.ATK_SPEED:
                this.isRetainAtkSpeed = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.HIT:
                this.isRetainHit = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.DODGE:
                this.isRetainDodge = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.HP:
                this.isRetainHp = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.SP_MAX:
                this.isRetainSpMax = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.MOVE_SPEED:
                this.isRetainMoveSpeed = value_;
                break;
            case (int)AUTH.PARTNER_ABILITY.RESISTANT:
                this.isRetainResistant = value_;
                break;
        }
    }

    /// <summary>
    /// Reads back the flag SetRetainAbility stores; unlisted types report false.
    /// </summary>
    public bool GetRetainAbility(int abilityType_)
    {
        switch (abilityType_)
        {
            case (int)AUTH.PARTNER_ABILITY.ATK_P:
                return isRetainPhysicalAtk;
            case (int)AUTH.PARTNER_ABILITY.ATK_M:
                return isRetainMagicAtk;
            case (int)AUTH.PARTNER_ABILITY.DEF_P:
                return isRetainPhysicalDef;
            case (int)AUTH.PARTNER_ABILITY.DEF_M:
                return isRetainMagicDef;
            case (int)AUTH.PARTNER_ABILITY.CRITICAL:
                return isRetainCri;
            case (int)AUTH.PARTNER_ABILITY.ATK_SPEED:
                return isRetainAtkSpeed;
            case (int)AUTH.PARTNER_ABILITY.HIT:
                return isRetainHit;
            case (int)AUTH.PARTNER_ABILITY.DODGE:
                return isRetainDodge;
            case (int)AUTH.PARTNER_ABILITY.HP:
                return isRetainHp;
            case (int)AUTH.PARTNER_ABILITY.SP_MAX:
                return isRetainSpMax;
            case (int)AUTH.PARTNER_ABILITY.MOVE_SPEED:
                return isRetainMoveSpeed;
            case (int)AUTH.PARTNER_ABILITY.RESISTANT:
                return isRetainResistant;
            default:
                return false;
        }
    }

    /// <summary>
    /// True when none of the twelve type flags is set. In that case Refine lets every ability type
    /// end the auto loop. isRetainMax is not part of this test.
    /// </summary>
    private bool IsRetainNothing()
    {
        if ((!isRetainPhysicalAtk &&
            !isRetainMagicAtk &&
            !isRetainPhysicalDef &&
            !isRetainMagicDef &&
            !isRetainCri &&
            !isRetainAtkSpeed &&
            !isRetainHit &&
            !isRetainDodge &&
            !isRetainHp &&
            !isRetainSpMax &&
            !isRetainMoveSpeed &&
            !isRetainResistant))
        {
            return true;
        }

        return false;
    }

    public void SetRetainAbilityLevel(int lv_)
    {
        this.retainAbilityLv = lv_;
    }

    public int GetRetainAbilityLevel()
    {
        return this.retainAbilityLv;
    }

    public void SetIsRetainMax(bool b_)
    {
        this.isRetainMax = b_;
    }

    public bool GetIsRetainMax()
    {
        return this.isRetainMax;
    }

    /// <summary>
    /// Clears every controller first, so a slot with no matching ability entry stays empty. It then
    /// fills each slot whose LOCK_INDEX equals an ability's index.
    /// </summary>
    private void UpdateAbility()
    {
        for (int idx = 0; idx < treasureAbilityControllers.Count; idx++)
        {
            treasureAbilityControllers[idx].ClearContent();
        }

        for (int idx = 0; idx < treasure.treasureAbilities.Count; idx++)
        {

            TreasureAbilityController controller = treasureAbilityControllers.FirstOrDefault(x => x.LOCK_INDEX == treasure.treasureAbilities[idx].index);

            controller.SetAbility(treasure.id, treasure.treasureAbilities[idx].abilityType, treasure.treasureAbilities[idx].abilityValue, treasure.treasureAbilities[idx].abilityLevel);


        }
    }

    /// <summary>
    /// Requests a lock toggle for the ability at index 0.
    /// </summary>
    private void OnLockStarRankButtonClickedToDo()
    {
        SendLockAbilityPacket(0);
    }

    /// <summary>
    /// Asks the server to toggle the lock on one ability index. Buttons stay disabled until
    /// OnReceiveLockRefineAttributePacketResToDo runs. Refine also calls this to end auto refine on
    /// a matching result.
    /// </summary>
    public void SendLockAbilityPacket(int lockIndex_)
    {

        if (treasure == null)
        {
            return;
        }

        SwitchButtons(false);

        TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.ReceiveServerMessagePacket, OnTreasureReceiveServerMessagePacketToDo, 1);

        ToggleRefineAttributeLockStatePacket packet = new ToggleRefineAttributeLockStatePacket();
        packet.attributeIndex = lockIndex_;
        // Stored before sending so the response handler can find which ability to flip.
        lockIndex = lockIndex_;
        packet.treasureSid = treasure.id;

        View.SendPacketToServer<ToggleRefineAttributeLockStatePacketRes>(packet, OnReceiveLockRefineAttributePacketResToDo, true);
    }

    /// <summary>
    /// On success, flips the local isLock of the ability sent in the request and redraws. Whatever
    /// the outcome, it then turns auto refine off, restores the button label and hint, and
    /// re-enables the buttons. This is how a lock sent from Refine ends the auto loop.
    /// </summary>
    private void OnReceiveLockRefineAttributePacketResToDo(ToggleRefineAttributeLockStatePacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:

                // Only the first ability whose index matches is toggled: 0 becomes 1, and any
                // other value becomes 0.
                for (int i = 0; i < treasure.treasureAbilities.Count; i++)
                {
                    if (treasure.treasureAbilities[i].index == lockIndex)
                    {
                        if (treasure.treasureAbilities[i].isLock == 0)
                        {
                            treasure.treasureAbilities[i].isLock = 1;
                        }
                        else
                        {
                            treasure.treasureAbilities[i].isLock = 0;
                        }

                        break;
                    }
                }

                UpdateTreasureRefine();

                break;

            // These listed codes show an error window to the player. Any other nonzero code is
            // only logged.
            case -270703:
            case -270702:
            case -270701:

                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);

                break;

            default:

                TeldatiaDebug.Log("收到ErrorCpde : " + packetRes_.errorCode);

                break;
        }

        isAutoRefine = false;
        autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
        autoRefineButtonHint.SetActive(false);
        SwitchButtons(true);

        // Runs after the buttons are re-enabled, so the cost labels match the lock state that now
        // applies.
        UpdateLock();
    }

    /// <summary>
    /// Opens the retain-selection window under this transform. It passes the ECoin cost of one
    /// refine at the current lock count and the treasure's level limit.
    /// </summary>
    private void OnOpenRetainRefineAbilityWindowButtonClickedToDo()
    {
        selectRetainRefineAbilityWindow.OpenByScene(transform, Vector3.zero, GetRefineCost(RefineCostType.eCoin), treasure.detail.temperLevelLimt);
    }

    /// <summary>
    /// One button toggles auto refine. When it is running, a click stops it. When it is idle, a
    /// click opens the selection window, unless every ability is locked.
    /// </summary>
    private void OnAutoRefineButtonClickedToDo()
    {
        if (treasure == null)
        {
            return;
        }

        if (isAutoRefine)
        {
            TeldatiaModuleManager.audioMoule.PlaySE("se_ui_03");
            StopCoroutine(Refine(null));
            // Clearing the flag is what stops the loop: when the pending Refine coroutine
            // finishes, it sees isAutoRefine false and does not chain another ECoin refine.
            isAutoRefine = false;
            autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
            autoRefineButtonHint.SetActive(false);
            SwitchButtons(true);

            UpdateTreasureRefine();
            UpdateLock();

            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");

        if (IsLockAll())
        {
            treasureRefineHintWindow.OpenTreasureRefineHintWindow(TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_TITLE"), TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_MESSAGE"), null, null);
            return;
        }

        // Opens the selection window with no parent transform, passing the per-refine ECoin cost
        // at the current lock count and the level limit.
        selectRetainRefineAbilityWindow.OpenByScene(null, Vector3.zero, GetRefineCost(RefineCostType.eCoin), treasure.detail.temperLevelLimt);
    }

    /// <summary>
    /// The flag is set before the first refine so that OnECoinRefineButtonClickedToDo switches the
    /// label to "stop" and shows the hint, and Refine chains the next attempt.
    /// </summary>
    public void StartAutoRefine()
    {
        isAutoRefine = true;
        OnECoinRefineButtonClickedToDo();
    }

    /// <summary>
    /// Brings the button text and hint object in line with isAutoRefine.
    /// </summary>
    public void SwitchAutoRefineButtonName()
    {
        if (isAutoRefine)
        {
            autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_STOP_REFINE");
        }
        else
        {
            autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
        }

        autoRefineButtonHint.SetActive(isAutoRefine);
    }

    /// <summary>
    /// Refine paid with the treasure's slice item (packet type 0). It stops early when every
    /// ability is locked or the bag holds fewer items than the scaled cost.
    /// </summary>
    private void OnTreasureClipRefineButtonClickedToDo()
    {
        if (treasure == null)
        {
            return;
        }

        if (IsLockAll())
        {
            treasureRefineHintWindow.OpenTreasureRefineHintWindow(TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_TITLE"), TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_MESSAGE"), null, null);
            return;
        }

        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        if (treasureData == null) TeldatiaDebug.Log("找不到此寶物表資料 : " + treasure.treasureId);

        if (treasureData.sliceItem != null)
        {
            Packet.Pack packCaseItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(treasureData.sliceItem.id);

            int itemCost = packCaseItem.amount;

            // For example, with a cost of 25 and 20 items in the bag, the material hint opens
            // instead of sending the request.
            if (itemCost < GetRefineCost(RefineCostType.treasureClip))
            {
                GetEquipMaterialHintWindow.OpenByResources(packCaseItem.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, treasureRefineHintWindow.transform.parent, Vector3.zero);
                return;
            }

        }

        if (IsLockAll())
        {
            treasureRefineHintWindow.OpenTreasureRefineHintWindow(TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_TITLE"), TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_MESSAGE"), null, null);
            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");

        Action myAction = () => {

                        TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.ReceiveServerMessagePacket, OnTreasureReceiveServerMessagePacketToDo, 1);

                        RefineTreasurePacket packet = new RefineTreasurePacket();
                        packet.treasureSid = treasure.id;
                        packet.probabilityUpTimes = 0;
                        packet.type = 0;

                        // Recorded before sending because Refine reads it later to deduct slice
                        // items rather than ECoin.
                        thisTimeRefineType = RefineCostType.treasureClip;

                        SwitchButtons(false);

                        View.SendPacketToServer<RefineTreasurePacketRes>(packet, OnReceiveRefineTreasurePacketToDo);
                    };

        myAction();
    }

    /// <summary>
    /// Refine paid with ECoin (packet type 1). Auto refine also re-enters here for each further
    /// attempt, so every failure branch clears isAutoRefine to end the loop.
    /// </summary>
    private void OnECoinRefineButtonClickedToDo()
    {
        // No treasure means the loop cannot continue, so auto mode is turned off quietly.
        if (treasure == null)
        {
            isAutoRefine = false;
            autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
            autoRefineButtonHint.SetActive(false);
            return;
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");

        Action myAction = () => {

            // Checked on every auto iteration as well, since the loop may have locked the last
            // unlocked ability.
            if (IsLockAll())
            {
                treasureRefineHintWindow.OpenTreasureRefineHintWindow(TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_TITLE"), TeldatiaModuleManager.dataModule.GetGameText("TREASURE_LOCK_ALL_MESSAGE"), null, null);
                isAutoRefine = false;
                autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
                autoRefineButtonHint.SetActive(false);

                UpdateLock();
                UpdateTreasureRefine();

                return;
            }

            int costECoin = GetRefineCost(RefineCostType.eCoin);

            // If ECoin falls short, the buy window opens with the needed amount. For example, with
            // a cost of 25 and a balance of 20, it opens with 25.
            if (TeldatiaModuleManager.dataModule.playerService.ECoin < costECoin)
            {
                BuyDiamondWindow.OpenByResources(costECoin);
                isAutoRefine = false;
                autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
                autoRefineButtonHint.SetActive(false);
                // Buttons must be re-enabled here: in auto mode the previous request disabled them
                // and no response will arrive to restore them.
                SwitchButtons(true);

                UpdateLock();
                UpdateTreasureRefine();

                return;
            }

            if (isAutoRefine)
            {
                autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_STOP_REFINE");

                if (autoRefineButtonHint.activeInHierarchy == false)
                {
                    autoRefineButtonHint.SetActive(true);
                }
            }

            TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.ReceiveServerMessagePacket, OnTreasureReceiveServerMessagePacketToDo, 1);

            RefineTreasurePacket packet = new RefineTreasurePacket();
            packet.treasureSid = treasure.id;
            packet.probabilityUpTimes = 0;
            packet.type = 1;

            // Recorded so that Refine deducts ECoin locally once the server accepts this request.
            thisTimeRefineType = RefineCostType.eCoin;

            SwitchButtons(false);

            View.SendPacketToServer<RefineTreasurePacketRes>(packet, OnReceiveRefineTreasurePacketToDo);
        };

        Action closeAutoRefine = () => {
            isAutoRefine = false;
        };

        myAction();
    }

    /// <summary>
    /// On success, any Refine coroutine already started by name is stopped and a new one starts
    /// with this response. The string form is needed because StopCoroutine(string) only stops
    /// coroutines started by that name. Any nonzero code ends auto refine and re-enables the
    /// buttons; only the listed codes also show an error window.
    /// </summary>
    private void OnReceiveRefineTreasurePacketToDo(RefineTreasurePacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:

                StopCoroutine("Refine");

                StartCoroutine("Refine", packetRes_);

                break;

            case -270504:
            case -270503:
            case -270502:
            case -270501:

                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);

                break;
        }

        if (packetRes_.errorCode != 0)
        {
            isAutoRefine = false;
            autoRefineButtonName.text = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_BUTTON_NAME_AUTO_REFINE");
            autoRefineButtonHint.SetActive(false);
            SwitchButtons(true);
        }
    }

    /// <summary>
    /// Applies a successful refine response. It mirrors the spent cost locally, marks the partner
    /// using the treasure for sync, and writes the new values into each unlocked ability with its
    /// slot animation. It then either re-enables the buttons or continues the auto loop.
    /// </summary>
    IEnumerator Refine(RefineTreasurePacketRes packetRes_)
    {
        TeldatiaModuleManager.audioMoule.PlaySE("se_treasure_02");

        if (treasure != null)
        {
            TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
            if (treasureData_ == null) TeldatiaDebug.Log("找不到此寶物表資料 : " + treasure.treasureId);

            // The cost is taken with the lock state at send time, because locks are unchanged so
            // far. It therefore matches what the player was shown.
            switch (thisTimeRefineType)
            {
                case RefineCostType.treasureClip:
                    if (treasureData_.sliceItem != null)
                    {
                        Pack item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(treasureData_.sliceItem.id);

                        // Items are deducted only when the bag lookup returns a non-negative id.
                        if (item.id >= 0)
                        {
                            TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(item.id, GetRefineCost(thisTimeRefineType));
                        }
                    }
                    break;
                case RefineCostType.eCoin:
                    int costECoin = GetRefineCost(thisTimeRefineType);
                    TeldatiaModuleManager.dataModule.playerService.ECoin -= costECoin;
                    break;
            }

            Packet.Partner packetPartnerr = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
            if (packetPartnerr != null)
            {
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(packetPartnerr.id);
            }

            // Counts locked abilities of any type. It only decides the pause length between slot
            // animations.
            int currentTreasureLockCount = 0;
            for (int idx = 0; idx < treasure.treasureAbilities.Count; idx++)
            {
                if (treasure.treasureAbilities[idx].isLock == 1) currentTreasureLockCount++;
            }

            for (int idx = 0; idx < treasureAbilityControllers.Count; idx++)
            {
                // For each slot, this pairs the server's new ability with the treasure's current
                // one through the slot's LOCK_INDEX.
                Packet.TreasureAbilityDetail packetTreasureAbilityDetail = packetRes_.abilities.FirstOrDefault(x => x.index == treasureAbilityControllers[idx].LOCK_INDEX);
                Packet.TreasureAbilityDetail ability = treasure.treasureAbilities.FirstOrDefault(x => x.index == treasureAbilityControllers[idx].LOCK_INDEX);


                // Locked slots and slots the treasure has no ability for keep their current
                // values, whatever the server returned.
                if (ability == null || ability.isLock == 1) continue;

                // A missing or negative server entry empties the slot. It is only animated and
                // paused when the slot previously held an ability, so an already empty slot passes
                // without delay.
                if (packetTreasureAbilityDetail == null || packetTreasureAbilityDetail.abilityType <= -1)
                {
                    if (ability != null && ability.abilityType > -1)
                    {

                        ability.abilityType = -1;
                        ability.abilityValue = 0;
                        ability.isLock = 0;

                        treasureAbilityControllers[idx].PlayRefineAnimator();

                        treasureAbilityControllers[idx].ClearContent();

                        // When exactly one slot is unlocked, the pause is longer (0.2s rather than
                        // 0.1s). With 4 controllers and 3 locks, the single changing slot waits
                        // 0.2s; with fewer locks, each slot waits 0.1s.
                        if (currentTreasureLockCount == treasureAbilityControllers.Count - 1)
                        {
                            yield return new WaitForSeconds(0.2f);
                        }
                        else
                        {
                            yield return new WaitForSeconds(0.1f);
                        }
                    }
                    continue;

                }

                // The server values replace type, value, lock state and level in place on the
                // treasure's own ability object, so later cost and lock checks see the new result.
                ability.abilityType = packetTreasureAbilityDetail.abilityType;
                ability.abilityValue = packetTreasureAbilityDetail.abilityValue;
                ability.isLock = packetTreasureAbilityDetail.isLock;
                ability.abilityLevel = packetTreasureAbilityDetail.abilityLevel;

                treasureAbilityControllers[idx].SetAbility(treasure.id, ability.abilityType, ability.abilityValue, ability.abilityLevel);

                treasureAbilityControllers[idx].PlayRefineAnimator();
                if (currentTreasureLockCount == treasureAbilityControllers.Count - 1)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }

            }
        }

        // Redraws from the updated treasure before the auto decision, so labels and lock icons are
        // current even if the loop stops.
        UpdateTreasureRefine();

        if (isAutoRefine)
        {
            // Scans the unlocked abilities in order and stops at the first one that passes the
            // type filter and the value or level test, locking it through SendLockAbilityPacket.
            // The lock response then turns auto mode off.
            for (int idx = 0; idx < treasure.treasureAbilities.Count; idx++)
            {
                if (treasure.treasureAbilities[idx].isLock == 1) continue;

                // When some retain flags are set, an ability whose type's flag is clear is
                // skipped. A type not listed below passes through to the value test.
                if (!IsRetainNothing())
                {
                    if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.ATK_P)
                    {
                        if (isRetainPhysicalAtk == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.ATK_M)
                    {
                        if (isRetainMagicAtk == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.DEF_P)
                    {
                        if (isRetainPhysicalDef == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.DEF_M)
                    {
                        if (isRetainMagicDef == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.CRITICAL)
                    {
                        if (isRetainCri == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.ATK_SPEED)
                    {
                        if (isRetainAtkSpeed == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.HIT)
                    {
                        if (isRetainHit == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.DODGE)
                    {
                        if (isRetainDodge == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.HP)
                    {
                        if (isRetainHp == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.SP_MAX)
                    {
                        if (isRetainSpMax == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.MOVE_SPEED)
                    {
                        if (isRetainMoveSpeed == false) continue;
                    }
                    else if (treasure.treasureAbilities[idx].abilityType == (int)AUTH.PARTNER_ABILITY.RESISTANT)
                    {
                        if (isRetainResistant == false) continue;
                    }

                }


                // Only abilities with a positive type can end the loop; empty or cleared slots
                // never match.
                if (treasure.treasureAbilities[idx].abilityType > 0)
                {
                    if (isRetainMax)
                    {
                        // Retain-max mode compares the rolled value against the table's maximum
                        // for this type on this treasure's detail.
                        if (treasure.treasureAbilities[idx].abilityValue >= TeldatiaModuleManager.dataModule.treasureService.GetRandomAbilityMaxValue(treasure.treasureAbilities[idx].abilityType, treasure.detail))
                        {
                            SendLockAbilityPacket(treasure.treasureAbilities[idx].index);
                            yield break;
                        }
                    }
                    else
                    {
                        if (treasure.treasureAbilities[idx].abilityLevel >= retainAbilityLv)
                        {
                            SendLockAbilityPacket(treasure.treasureAbilities[idx].index);
                            yield break;
                        }
                    }
                }
            }

            // No ability matched, so the next ECoin refine is sent. That call re-checks the lock
            // state and the ECoin balance.
            if (isAutoRefine && !IsLockAll())
            {
                OnECoinRefineButtonClickedToDo();
                yield break;
            }
        }
        else
        {
            // A manual refine ends here by re-enabling the buttons. In auto mode, buttons are
            // restored only by the next request's handlers.
            SwitchButtons(true);
        }
    }

    /// <summary>
    /// Loads the refine table on first use and returns the first row with the given rank, or null
    /// if none matches. If the loaded table is empty, the next call loads it again.
    /// </summary>
    private TreasureRefineData GetTreasureRefineDataByStarRank(int starRank_)
    {
        if (treasureRefineDatas == null || treasureRefineDatas.Count <= 0)
        {
            treasureRefineDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureRefineData>().ToList();
        }

        return treasureRefineDatas.FirstOrDefault(x => x.rank == starRank_);
    }

    /// <summary>
    /// Treasure currently shown. It is set only by OpenTreasureRefineWindow, and its ability list
    /// is changed in place by the lock and refine responses.
    /// </summary>
    private Treasure treasure;

    private void OnTreasureReceiveServerMessagePacketToDo(object[] arr_)
    {

    }

    /// <summary>
    /// Before hiding, tells the treasure function window to refresh abilities and check its upgrade
    /// animation, since refining changed the shared treasure object. It then writes the close
    /// values to the same view parameter index the open path used.
    /// </summary>
    private void OnCloseButtonClickedToDo()
    {
        treasureFunctionWindow.UpdateAbility();
        treasureFunctionWindow.CheckShowAbilityUpgradeAnimation();
        gameObject.SetActive(false);

        if (ViewManager.IsPartnerSystemNow())
        {
            ViewManager.ChangeCurrentParameterInIndex<long>(1, 10L);
        }
        else
        {
            ViewManager.ChangeCurrentParameterInIndex<int>(0, EquipWarehouseSystem.EquipWarehouseTagEnum.treasureInfo);
        }
    }

    /// <summary>
    /// Enables or disables every listed button and title collider together, so neither refining nor
    /// switching tabs is possible while a request is pending. Null entries are skipped.
    /// </summary>
    private void SwitchButtons(bool isOpen_)
    {
        for (int idx = 0; idx < needSwitchButtons.Count; idx++)
        {
            if (needSwitchButtons[idx] != null)
            {
                needSwitchButtons[idx].isEnabled = isOpen_;
            }
        }

        for (int idx = 0; idx < titleColliders.Count; idx++)
        {
            if (titleColliders[idx] != null)
            {
                titleColliders[idx].enabled = isOpen_;
            }
        }
    }
}
