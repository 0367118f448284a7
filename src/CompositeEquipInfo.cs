/*
 * Shows a crafting panel for an equipment item built from slice material: the resulting item's
 * name, icons, base abilities and suit, plus the owned slice count against the cost.
 * UpdateCompositeEquipInfo fills the panel from a bag entry and opens it. The composite button
 * checks the cost, locks the controls and sends a mix request; a successful reply deducts the
 * material, registers the new item and plays an animation. When the animation's first clip has
 * run, the controls are unlocked and AnimationEndFunc refreshes the slice list and opens the new
 * item. sliceItem and newEquipment are shared across these steps and are nulled by
 * ClearCompositeEquipInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompositeEquipInfo : FrontView
{
    #region Field
    [SerializeField]
    private UIButton closeButton;

    [SerializeField]
    private UISprite equipJobIcon;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UITexture equipSliceIcon;
    [SerializeField]
    private UISprite sliceTypeIcon;
    [SerializeField]
    private UILabel amount;

    [SerializeField]
    private UITexture equipIcon;
    [SerializeField]
    private List<UILabel> abilityTypeNames = new List<UILabel>();
    [SerializeField]
    private List<UILabel> abilityValues = new List<UILabel>();
    [SerializeField]
    private UIGrid abilityGrid;
    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private SuitInfo suitInfo;

    [SerializeField]
    private Animator compositeAnimator;
    [SerializeField]
    private UIButton compositeButton;

    [SerializeField]
    private EquipSliceListController equipSliceListController;

    /// <summary>
    /// Buttons switched off while a mix request runs; null entries are skipped.
    /// </summary>
    [SerializeField]
    private List<UIButton> needSwitchButtons = new List<UIButton>();

    [SerializeField]
    private List<Collider> titleBarColliders = new List<Collider>();


    /// <summary>
    /// Runs at most once per open, because the close handler nulls it after calling it.
    /// </summary>
    private Action onBackAction;
    protected Packet.Pack sliceItem;
    private Packet.Equipment newEquipment;
    #endregion

    #region Function
    public void UpdateCompositeEquipInfo( Packet.Pack equipSliceItem_, Action onBack_ )
    {
        // A null entry clears and hides the panel without calling onBack_ or opening.
        if( equipSliceItem_ == null )
        {
            this.ClearCompositeEquipInfo();
            this.gameObject.SetActive( false );
            return;
        }

        this.onBackAction = onBack_;
        this.sliceItem = equipSliceItem_;

        ItemData equipmentData = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID( sliceItem.itemId );
        JobData equipJob = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID( equipmentData.lockType );
        if( equipJob != null )
        {
            TeldatiaModuleManager.guiModule.ChangeSprite( this.equipJobIcon, equipJob.iconAtlas, equipJob.icon );
        }

        this.equipName.text = equipmentData.name;
        TeldatiaNGUITools.SetSliceIcon( this.sliceTypeIcon, sliceItem.detail );

        // Both icons load the same asset name asynchronously on ViewManager's coroutine runner.
        // Each texture is assigned whenever its load calls back, which can be after this method
        // returns.
        ViewManager.Inst.StartCoroutine( TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>( equipmentData.spriteName, tex_ => {
            this.equipSliceIcon.mainTexture = tex_;
        } ) );
        UpdateAmount();

        ViewManager.Inst.StartCoroutine( TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>( equipmentData.spriteName, tex_ => {
            this.equipIcon.mainTexture = tex_;
        } ) );

        // Abilities at forge level 0 and star rank 1, with at most three rows filled. For two
        // abilities, rows 0 and 1 get names and values, and the loops below blank and hide every
        // later row.
        Dictionary<int, int> abilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic( equipmentData, 0, 1 );
        int usedAbilityCount = 0;
        foreach( int abilityTypeID in abilityDic.Keys )
        {
            if( usedAbilityCount >= 3 )
            {
                TeldatiaDebug.Log( "檢查到裝備能力種類超過三種，請檢查表格 : " + equipmentData.id );
                break;
            }

            abilityTypeNames[usedAbilityCount].gameObject.SetActive( true );
            abilityTypeNames[usedAbilityCount].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName( abilityTypeID );
            abilityValues[usedAbilityCount].text = abilityDic[abilityTypeID].ToString();
            usedAbilityCount = usedAbilityCount + 1;
        }

        // Both loops run up to abilityTypeNames.Count, so abilityValues needs at least as many
        // entries.
        for( int i = usedAbilityCount; i < abilityTypeNames.Count; i++ )
        {
            abilityTypeNames[i].text = string.Empty;
            abilityValues[i].text = string.Empty;
        }
        for( int i = usedAbilityCount; i < abilityTypeNames.Count; i++ )
        {
            abilityTypeNames[i].gameObject.SetActive( false );
        }

        abilityGrid.Reposition();

        // Only the group of the first suit entry is shown.
        if( equipmentData.suit != null && equipmentData.suit.Length > 0 )
        {
            this.suitInfo.UpdateSuitInfo( null, equipmentData.suit[0].group );
        }
        else
        {
            this.suitInfo.ClearSuitInfo();
        }

        // The scroll reset and depth change come after Open, so the list starts at the top and
        // draws one panel depth above the window.
        base.Open();
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
        scrollView.panel.depth = this.panel.depth + 1;
    }
    /// <summary>
    /// Builds NGUI color markup, with the opening color chosen by whether the owned amount covers
    /// the cost. Example: amount 3 and cost 5 give "[FF0000]3[321400]/[006C09]5[-]". Amount 6 gives
    /// the same text with "[321400]" first. "[-]" ends the last color.
    /// </summary>
    protected void UpdateAmount()
    {
        int evolveCost = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost( 0 );
        if( evolveCost > sliceItem.amount )
        {
            amount.text = "[FF0000]";
        }
        else
        {
            amount.text = "[321400]";
        }
        amount.text = amount.text + sliceItem.amount + "[321400]/[006C09]" + evolveCost + "[-]";
    }
    /// <summary>
    /// Also hides the panel, so it stays hidden until UpdateCompositeEquipInfo is called again.
    /// </summary>
    public void ClearCompositeEquipInfo()
    {
        this.equipName.text = string.Empty;
        this.equipSliceIcon.mainTexture = null;
        this.amount.text = null;
        this.equipIcon.mainTexture = null;
        for( int i = 0; i < abilityTypeNames.Count; i++ )
        {
            abilityTypeNames[i].text = string.Empty;
        }
        for( int i = 0; i < abilityValues.Count; i++ )
        {
            abilityValues[i].text = string.Empty;
        }
        suitInfo.ClearSuitInfo();
        this.sliceItem = null;
        this.newEquipment = null;
        this.gameObject.SetActive( false );
    }
    #endregion

    #region UIEvent
    private void OnCloseButtonCLickedToDo()
    {
        this.ClearCompositeEquipInfo();
        if( onBackAction != null )
        {
            onBackAction();
            onBackAction = null;
        }
        this.OnClose();
    }
    /// <summary>
    /// When material is short, only the hint window opens and no request is made.
    /// </summary>
    private void OnCompositeButtonClickedToDo()
    {
        int materialCost = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost( 0 );
        if( sliceItem.amount < materialCost )
        {
            GetEquipMaterialHintWindow.OpenByResources( sliceItem.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null );
            return;
        }

        Packet.MixEquipmentPacket packet = new Packet.MixEquipmentPacket();
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID( sliceItem.itemId );
        packet.equipmentId = equipData.id;

        Action sendPacket = () => {
            // Buttons and title bar colliders are locked while the request and animation run, to
            // prevent double crafting or leaving; they are unlocked after the animation on
            // success, or when the server reports an error.
            SetControlsEnabled( false );
            View.SendPacketToServer<Packet.MixEquipmentPacketRes>( packet, OnReceiveMixEquipmentPacketToDo, true );
        };
        // sendPacket is handed to NormalEquipFullChecker with a count of 1 instead of running
        // here, so locking and sending happen only when that checker calls it.
        TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker( 1, sendPacket );
    }
    private void OnOpenItemSourceWindowButtonClickedToDo()
    {
        GetEquipMaterialHintWindow.OpenByResources( sliceItem.detail, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, null );
    }
    #endregion

    #region View Event
    /// <summary>
    /// Add appends rather than replaces, so registering here in Start keeps one listener per button
    /// for the component's life.
    /// </summary>
    private void Start()
    {
        EventDelegate.Add( closeButton.onClick, OnCloseButtonCLickedToDo );
        EventDelegate.Add( compositeButton.onClick, OnCompositeButtonClickedToDo );
    }
    private void OnReceiveMixEquipmentPacketToDo( Packet.MixEquipmentPacketRes packetRes_ )
    {
        // Error codes show a message and unlock the buttons locked before sending.
        switch( packetRes_.errorCode )
        {
        case 0:
            // The cost is looked up again with the same argument used for the check before
            // sending, then deducted from the bag locally.
            int evolveCost = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost( 0 );

            TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount( this.sliceItem.id, evolveCost );

            // Marked new before being added, and kept in newEquipment for AnimationEndFunc.
            packetRes_.equipment.IsNew = true;
            TeldatiaModuleManager.dataModule.equipService.AddNewEquipment( packetRes_.equipment );
            this.newEquipment = packetRes_.equipment;

            StartCoroutine( WaitCompositeAnimation( packetRes_.equipment.sid ) );
            break;
        case -200702:
        case -200701:
        default:
            NewMessageWindow.ErrorCode( TeldatiaModuleManager.dataModule.GetGameText( "ERROR_WINDOW_TITLE" ), packetRes_.errorCode );
            SetControlsEnabled( true );
            break;
        }
    }
    private void SetControlsEnabled( bool enabled_ )
    {
        for( int i = 0; i < needSwitchButtons.Count; i++ )
        {
            if( needSwitchButtons[i] != null )
            {
                needSwitchButtons[i].isEnabled = enabled_;
            }
        }
        for( int i = 0; i < titleBarColliders.Count; i++ )
        {
            if( titleBarColliders[i] != null )
            {
                titleBarColliders[i].enabled = enabled_;
            }
        }
    }
    /// <summary>
    /// Waits for the length of the controller's first animation clip, and the controls stay locked
    /// until that time has passed.
    /// </summary>
    private IEnumerator WaitCompositeAnimation( int equipmentSid_ )
    {
        TeldatiaModuleManager.audioMoule.PlaySE( "se_equip_06" );
        compositeAnimator.gameObject.SetActive( true );
        compositeAnimator.Play( 0 );
        
        yield return new WaitForSeconds( compositeAnimator.runtimeAnimatorController.animationClips[0].length );
        compositeAnimator.gameObject.SetActive( false );
        SetControlsEnabled( true );
        AnimationEndFunc();
    }
    /// <summary>
    /// Relies on sliceItem and newEquipment still being set, which holds while the controls are
    /// locked. Subclasses can override what happens after crafting.
    /// </summary>
    protected virtual void AnimationEndFunc()
    {
        this.equipSliceListController.UpdateSpecificEquipSliceUI( sliceItem.itemId );
        this.equipSliceListController.OpenSpecificEquip( newEquipment.sid );
    }
    #endregion
}
