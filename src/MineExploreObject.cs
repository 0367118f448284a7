/*
 * Drives the explore card in the rob flow. With no target mine it shows the explore button and its
 * cost; with a target it shows the owner's name, the explore-again and rob buttons, the remaining
 * rob count and which guard teams are wiped out. SetExploreMine is the entry point, since SetItem
 * ignores its data. SetMine rebuilds the whole card through the base class and then the extra
 * widgets, after Init has hidden them. Service calls run as coroutines, and on success each one
 * re-renders from the mine service or switches pages through MineSystem.
 */
using System.Collections;
using System.Linq;
using Packet;
using UnityEngine;

public class MineExploreObject : MineBaseObject
{
    [SerializeField]
    private UILabel remainRobCountText;

    [SerializeField]
    private GameObject exploreButton;

    [SerializeField]
    private UILabel exploreCostText;

    [SerializeField]
    private GameObject exploreAgainButton;

    [SerializeField]
    private UILabel exploreAgainCostText;

    [SerializeField]
    private GameObject robButton;
    

    /// <summary>
    /// Left empty, so any data the list passes in is ignored.
    /// </summary>
    protected override void SetItem(object _data)
    {
    }
    
    
    public void SetExploreMine(Mine _mine)
    {
        SetMine(_mine);
    }


    protected override void SetMine(Mine _mine)
    {
        base.SetMine(_mine);
        
        SetRemainRobCount();
        SetExploreButton();
        SetExploreAgainButton();
        SetRobButton();
        SetGuarderLeader();
    }
    
    
    protected override void Init(Mine _mine)
    {
        base.Init(_mine);

        remainRobCountText.text = string.Empty;
        exploreButton.SetActive(false);
        exploreAgainButton.SetActive(false);
        robButton.SetActive(false);
    }


    private void SetRemainRobCount()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        // Shows the remaining count against a fixed cap of 2, e.g. "(1/2)".
        remainRobCountText.text = string.Format("剩餘搶奪次數 ({0}/{1})", 2 - mineService.GetRobbedTimes(), 2);
    }
    
    
    /// <summary>
    /// The explore button is the empty state: it shows only when no mine is set.
    /// </summary>
    private void SetExploreButton()
    {
        if (mine != null)
        {
            return;
        }

        var mineService = TeldatiaModuleManager.dataModule.mineService;
        exploreButton.SetActive(true);
        exploreCostText.text = mineService.GetExploreCost().ToString();
    }
    
    
    /// <summary>
    /// Explore-again and rob show only when a mine is set, the opposite case to the explore button.
    /// </summary>
    private void SetExploreAgainButton()
    {
        if (mine == null)
        {
            return;
        }

        var mineService = TeldatiaModuleManager.dataModule.mineService;
        exploreAgainButton.SetActive(true);
        exploreAgainCostText.text = mineService.GetExploreCost().ToString();
    }
    
    
    private void SetRobButton()
    {
        if (mine == null)
        {
            return;
        }

        robButton.SetActive(true);
    }
    
    
    /// <summary>
    /// Checks each slot value from Left to Right. A slot whose HP list exists but has no partner
    /// above 0 HP gets its leader marked dead. A null list is skipped, so that team stays alive; an
    /// empty list has no live partner and is marked dead.
    /// </summary>
    private void SetGuarderLeader()
    {
        if (mine == null)
        {
            return;
        }

        var mineService = TeldatiaModuleManager.dataModule.mineService;
        for (var i = (int) Constants.MINE_GUARDER_LOCATE.Left;
             i <= (int) Constants.MINE_GUARDER_LOCATE.Right;
             i++)
        {
            
            var partnerHpList = mineService.GetRobGuarderHpList(i);
            if (partnerHpList == null)
            {
                continue;
            }
            
            var partnerHp = partnerHpList.FirstOrDefault(x => x.HP > 0);
            if (partnerHp != null)
            {
                continue;
            }
            
            guarderLeaders[i].SetDeadStatus();
        }
    }
    
    
    protected override string GetMineName()
    {
        if (mine == null)
        {
            return "尚未發現寶藏坑";
        }
        
        return string.Format("「{0}」的寶藏坑{1}", mine.exploerMineOwnerName, string.Empty);
    }
    
    
    /// <summary>
    /// The message's callback clears the rob target, which re-renders the card in its empty state.
    /// </summary>
    protected override void OnTimeUp()
    {
        base.OnTimeUp();
        MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, "寶藏坑已消失", ClearRobMine);
    }
    
    
    /// <summary>
    /// Clears the rob mine in the service first, then renders with null so the explore button comes
    /// back.
    /// </summary>
    private void ClearRobMine()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        mineService.ClearRobMine();
        SetMine(null);
    }


    #region Button Event
    
    
    public void OnClick_ExploreButton()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        // When the explore cost is not met, a confirm box names the EXPAND_TICKET item and no
        // request is sent.
        if (!mineService.IsExploreEnoughCost())
        {
            var item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.EXPAND_TICKET);
            MessageWindow.OpenByResources(
                MessageWindowTypeEnum.Confirm,
                null,
                TeldatiaModuleManager.dataModule.GetGameText("ARENA_FREE_ITEM_NOT_ENOUGH", item.name),
                null);
            return;
        }
        
        StartCoroutine(StartExplore());
    }
    
    
    private IEnumerator StartExplore()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.StartExplore());
        
        // GetResponse gives the result of the call just awaited; on failure the card keeps its
        // current state.
        if (!mineService.GetResponse())
        {
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, "寶藏坑探索失敗");
            yield break;
        }
        
        SetMine(mineService.GetRobMine());
    }
    
    
    /// <summary>
    /// A free rob goes straight to the battle. Otherwise the first slot from Left to Right with a
    /// non-empty HP list opens that team's pane. When no slot has one, the free rob battle runs
    /// after all.
    /// </summary>
    public void OnClick_RobButton()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;

        if (mineService.IsRobFree())
        {
            StartCoroutine(StartFreeRob());
            return;
        }
        
        for (var i = (int) Constants.MINE_GUARDER_LOCATE.Left;
            i <= (int) Constants.MINE_GUARDER_LOCATE.Right;
            i++)
        {
            
            var partnerHpList = mineService.GetRobGuarderHpList(i);
            if (partnerHpList == null)
            {
                continue;
            }
            
            if (partnerHpList.Count <= 0)
            {
                continue;
            }
            
            MineSystem.ChangePageToExploreTeamPane(mine, i);
            return;
        }
        
        StartCoroutine(StartFreeRob());
    }
    
    
    private IEnumerator StartFreeRob()
    {
        var mineService = TeldatiaModuleManager.dataModule.mineService;
        yield return StartCoroutine(mineService.FreeRobBattle());

        // On failure nothing changes; on success the explore pane is reloaded through MineSystem.
        if (!mineService.GetResponse())
        {
            yield break;
        }
        
        MineSystem.ChangePageToExplorePane();
    }


    #endregion
}
