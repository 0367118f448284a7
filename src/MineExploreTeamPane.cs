/*
 * Team pane for an enemy guard team during a rob. It adds each partner's remaining HP from the
 * mine service, and a rob button with its cost, to the base team view. The side label comes from
 * the slot. When the mine's time runs out, a message sends the player back to the explore pane.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class MineExploreTeamPane : MineBaseTeamPane
{
    private List<PartnerHP> partnerHpList;
    
    [SerializeField]
    private GameObject robButton;

    [SerializeField]
    private UILabel robCostText;

    
    public void SetTeam(Mine _mine, int _locate)
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        // The HP list must be read before base.SetTeam, because base.SetTeam calls the SetGuarders
        // override, which reads it.
        partnerHpList = mineService.GetRobGuarderHpList(_locate);
        
        base.SetTeam(_mine, _locate);
        SetRobButton();
    }
    
    
    protected override void Init(Mine _mine, int _locate)
    {
        base.Init(_mine, _locate);

        robButton.SetActive(false);
    }
    
    
    protected override void SetGuarders()
    {
        if (mine == null || guarder == null)
        {
            return;
        }

        for (var i = 0; i < guarder.partners.Count; i++)
        {
            if (i >= guarders.Length)
            {
                continue;
            }
        
            // HP entries are matched to partners by index, so the list must be in the same order
            // as guarder.partners.
            guarders[i].SetPartner(guarder.partners[i], partnerHpList[i].HP);
        }
    }
    
    
    private void SetRobButton()
    {
        if (mine == null)
        {
            return;
        }

        var mineService = TeldatiaModuleManager.dataModule.mineService;
        robButton.SetActive(true);
        robCostText.text = mineService.GetRobCost().ToString();
    }

    
    protected override string GetMineName()
    {
        if (mine == null)
        {
            return "尚未發現寶藏坑";
        }

        // Slot 0 is labelled left and any other slot right.
        return locate == 0 ? "「左方」守護者" : "「右方」守護者";
    }
    
    
    /// <summary>
    /// Replaces the base behaviour with a message whose callback returns to the explore pane.
    /// </summary>
    protected override void OnTimeUp()
    {
        MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, "寶藏坑已消失", MineSystem.ChangePageToExplorePane);
    }
    
    
    #region Button Event
    

    public void OnClick_RobButton()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        // When the rob cost is not met, a confirm box names the EXPAND_TICKET item and the method
        // returns.
        if (!mineService.IsRobEnoughCost())
        {
            var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.EXPAND_TICKET);
            MessageWindow.OpenByResources(
                MessageWindowTypeEnum.Confirm,
                null,
                TeldatiaModuleManager.dataModule.GetGameText("ARENA_FREE_ITEM_NOT_ENOUGH", item.name),
                null);
            return;
        }
        
        TeldatiaDebug.LogWarning("MineExploreTeamPane.OnClick_RobButton():尚未設定前往出戰組隊畫面！");
    }
    
    
    #endregion
}
