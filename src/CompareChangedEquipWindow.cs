/*
 * Shows an equipped item next to a candidate replacement and previews the candidate's ability
 * values after it takes over forge levels from the current item. OpenByResource creates the window
 * once from its prefab and keeps it in the static inst, then reuses it on later calls. OpenByScene
 * stores both items and the confirm callback, and UpdateContent then fills the two info panels,
 * the inherited forge level, the ability values and the up arrows. Confirm passes the candidate to
 * the callback without closing, while cancel clears both panels and closes. OnDestroy resets inst,
 * so the next open loads the prefab again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class CompareChangedEquipWindow : FrontView
{
    #region Field
    private Partner partner;
    private Equipment currentEquipment;
    private Equipment changedEquipment;

    [SerializeField]
    private EquipInfoBase currentEquipmentInfo;
    [SerializeField]
    private EquipInfoBase changedEquipmentInfo;

    [SerializeField]
    private UIPanel currentEquipInfoScrollViewPanel;
    [SerializeField]
    private UIPanel changedEquipInfoScrollViewPanel;

    [SerializeField]
    private UILabel inheritedForgeLvText;
    [SerializeField]
    private List<UILabel> inheritedAbilityTexts;
    [SerializeField]
    private List<UISprite> abilityChangeHints = new List<UISprite>();

    [SerializeField]
    private UIButton confirmButton;
    [SerializeField]
    private UIButton cancelButton;

    private Action<Equipment> confirmFunc;
    #endregion

    #region Property
    public static CompareChangedEquipWindow inst
    {
        get;
        private set;
    }
    #endregion

    #region Function
    public static void OpenByResource( Transform parent_, Vector3 pos_, Equipment currentEquipment_, Equipment changedEquipment_, Action<Equipment> confirmFunc_ = null )
    {
        if( inst == null )
        {
            // Loaded from its prefab, whose serialized references the window needs.
            GetFrontView<CompareChangedEquipWindow>( delegate( CompareChangedEquipWindow win )
            {
                inst = win;
                win.OpenByScene( parent_, pos_, currentEquipment_, changedEquipment_, confirmFunc_ );
            } );
        }
        else
        {
            inst.OpenByScene( parent_, pos_, currentEquipment_, changedEquipment_, confirmFunc_ );
        }
    }
    /// <summary>
    /// Opens first and then stores the arguments; UpdateContent has to run after the fields are set
    /// because it reads both items.
    /// </summary>
    public void OpenByScene( Transform parent_, Vector3 pos_, Equipment currentEquipment_, Equipment changedEquipment_, Action<Equipment> confirmFunc_ )
    {
        this.Open( parent_, pos_ );
        currentEquipment = currentEquipment_;
        changedEquipment = changedEquipment_;
        confirmFunc = confirmFunc_;
        UpdateContent();
    }
    private void UpdateContent()
    {
        currentEquipmentInfo.OpenEquipInfo( this.partner, this.currentEquipment, null );
        changedEquipmentInfo.OpenEquipInfo( this.partner, changedEquipment, null );

        IEquipService EquipService = TeldatiaModuleManager.dataModule.equipService;
        // These are the candidate's abilities at its own forge level. The keys decide which rows
        // are filled below, and the values are the baseline for the arrows.
        Dictionary<int, int> abilityDic = EquipService.GetEquipAvailableAbilityDic( changedEquipment.detail, changedEquipment.forgeLv, changedEquipment.starRank );

        int inheritLv = EquipService.GetEquipInheritForgeLv( currentEquipment, changedEquipment );
        int curForgeLv = changedEquipment.forgeLv;
        int playerLv = TeldatiaModuleManager.dataModule.playerService.Level;
        // Raises the forge level one step at a time, for at most inheritLv steps, and stops at the
        // first level whose forging requirement exceeds the player level. Example: forgeLv 2,
        // inheritLv 3, player level 30, and requirements of 10, 20 and 40 for levels 2, 3 and 4.
        // This gives 3, then 4, then a stop, so the label shows +4.
        for( int i = 0; i < inheritLv; i++ ) 
        {
            if( EquipService.GetEquipDataForgingLevel( changedEquipment.detail, curForgeLv ) > playerLv )
            {
                break;
            }

            curForgeLv = curForgeLv + 1;
        }
        // Every key of abilityDic must also be present in this dictionary, or the lookups in the
        // loop below throw.
        Dictionary<int, int> inheritedAbilityDic = EquipService.GetEquipAvailableAbilityDic( changedEquipment.detail, curForgeLv, changedEquipment.starRank );
        inheritedForgeLvText.text = "+" + curForgeLv.ToString();

        int compareIndex = 0;
        foreach( int abilityTypeID in abilityDic.Keys )
        {
            // Abilities beyond the available labels or arrow sprites are logged and dropped
            // instead of indexing past the lists.
            if( compareIndex >= abilityChangeHints.Count || compareIndex >= inheritedAbilityTexts.Count )
            {
                TeldatiaDebug.Log( "檢查到裝備能力與箭頭數量不符 : " + changedEquipment.detail.name );
                break;
            }

            inheritedAbilityTexts[compareIndex].text = inheritedAbilityDic[abilityTypeID].ToString();
            if( inheritedAbilityDic[abilityTypeID] > abilityDic[abilityTypeID] )
            {
                abilityChangeHints[compareIndex].spriteName = "ImgUpArrow";
                abilityChangeHints[compareIndex].gameObject.SetActive( true );
            }
            else
            {
                abilityChangeHints[compareIndex].gameObject.SetActive( false );
            }

            compareIndex++;
        }

        // Puts both scroll view panels one depth above the window's panel so they draw over it.
        currentEquipInfoScrollViewPanel.depth = this.panel.depth + 1;
        changedEquipInfoScrollViewPanel.depth = this.panel.depth + 1;

        // Set replaces any earlier listener, so reopening the same instance does not stack
        // handlers.
        EventDelegate.Set( confirmButton.onClick, OnConfirmButtonClickedToDo );
        EventDelegate.Set( cancelButton.onClick, OnCancelButtonClickedToDo );
    }
    /// <summary>
    /// When both values are zero, hides the arrow and leaves compareIndex unchanged, so that pair
    /// takes no row. Otherwise shows an up arrow only on an increase and moves on to the next row.
    /// </summary>
    private void CompareAbility( int curAbility_, int changedAbility_, ref int compareIndex )
    {
        if( changedAbility_ == 0 && curAbility_ == 0 )
        {
            abilityChangeHints[compareIndex].gameObject.SetActive( false );
        }
        else
        {
            if( changedAbility_ > curAbility_ )
            {
                abilityChangeHints[compareIndex].spriteName = "ImgUpArrow";
                abilityChangeHints[compareIndex].gameObject.SetActive( true );
            }
            else
            {
                abilityChangeHints[compareIndex].gameObject.SetActive( false );
            }

            compareIndex = compareIndex + 1;
        }
    }
    public void CloseCompareChangedEquipWindow()
    {
        currentEquipmentInfo.ClearEquipInfoUI();
        changedEquipmentInfo.ClearEquipInfoUI();

        for( int i = 0; i < abilityChangeHints.Count; i++ )
        {
            abilityChangeHints[i].spriteName = string.Empty;
        }

        this.OnClose();
    }
    #endregion

    #region UIEvent
    /// <summary>
    /// Does not close the window; with a null callback the button does nothing.
    /// </summary>
    private void OnConfirmButtonClickedToDo()
    {
        if( confirmFunc != null )
        {
            confirmFunc( changedEquipment );
        }
    }
    private void OnCancelButtonClickedToDo()
    {
        CloseCompareChangedEquipWindow();
    }
    #endregion

    #region ViewEvent
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
    #endregion
}
