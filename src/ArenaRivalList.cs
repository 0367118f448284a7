/*
 * Arena opponent selection panel. On enable it requests the rival list, starts the refresh
 * countdown and fills the player's team slots. Rival rows are refreshed after a successful server
 * reply, while a failed reply hides the panel and returns home. A refresh is free once the wait
 * time reaches zero; otherwise it costs an item that the bag must hold. isRefreshing blocks repeat
 * clicks until DelayCloseLoading runs after the reply.
 */
using UnityEngine;
using System.Linq;

public class ArenaRivalList : MonoBehaviour 
{
	[Tooltip("下次免費刷新時間")]
	public UILabel RefreshTime;
	[Tooltip("刷新道具數量")]
	public UILabel RefreshCost;
	[Tooltip("刷新道具圖示")]
	public UISprite RefreshItemIcon;
	[Tooltip("對手列表")]
	public RivalItem[] RivalItems;
	[Tooltip("刷新按鈕")]
	public UIButton RefreshButton;
	[Tooltip("免費刷新按鈕")]
	public UIButton FreeButton;
    [Tooltip("設定我方隊伍資訊")]
    public UIPartnerInfo[] MyTeams;
    [Tooltip("隊伍戰力")]
    public ArenaSelfPowerCounter SelfPower;
    [Tooltip("自己積分")]
    public UILabel ArenaPoint;
    [Tooltip("戰力顯示元件")]
    public GameObject PowerTop;
    [Tooltip("未設定隊伍時提示訊息")]
    public GameObject NoTeamMemberMessage;

	private bool isNeedUpdate = false;
	private IArenaService arenaService;
	private bool isRefreshing = false;
	
	void Awake()
	{
		arenaService = TeldatiaModuleManager.dataModule.arenaService;
	}

	void Start () 
	{
		// The cost label is set once here, from the item amount the service reports.
		Packet.ItemAmount amt = arenaService.GetRefreshNeedItem();
		if(RefreshCost != null)
		{
			RefreshCost.text = amt.amount.ToString();
		}
    }

	void UpdateRefreshData()
	{
		// Returning while inactive ends the one-second Invoke chain. The countdown therefore stops
		// once the panel is hidden and restarts from OnEnable.
		if(!gameObject.activeInHierarchy)
			return;
		System.TimeSpan freeTime = arenaService.GetRefreshFreeWaitTime();

        GUIModule.SetupText(ArenaPoint, arenaService.PvpPoint.ToString());

        // While a wait remains, the method re-invokes itself each second, shows the paid button
        // with its cost and hides the free one. At zero it hides the cost and shows the free
        // button instead. Example: 1 h 2 min 3 s left shows 01:02:03.
        if (freeTime.TotalMilliseconds > 0)
		{
			isNeedUpdate = true;
			Invoke("UpdateRefreshData", 1f);
			if(RefreshCost != null && !RefreshCost.gameObject.activeInHierarchy)
			{
				RefreshCost.gameObject.SetActive(true);
			}
			if(RefreshItemIcon != null && !RefreshItemIcon.gameObject.activeInHierarchy)
			{
				RefreshItemIcon.gameObject.SetActive(true);
			}
			GUIModule.SetupText(RefreshTime, string.Format("{0:00}:{1:00}:{2:00}", freeTime.Hours, freeTime.Minutes, freeTime.Seconds));
			if(RefreshButton != null)
			{
				// Clearing onClick before adding the handler keeps repeated ticks from stacking
				// handlers.
				RefreshButton.onClick.Clear();
				EventDelegate.Add(RefreshButton.onClick, OnRefreshCostClick);
				RefreshButton.gameObject.SetActive(true);
			}
			if(FreeButton != null)
			{
				FreeButton.onClick.Clear();
				FreeButton.gameObject.SetActive(false);
				
			}
		}
		else
		{
			isNeedUpdate = false;
			if(RefreshCost != null)
			{
				RefreshCost.gameObject.SetActive(false);
			}
			if(RefreshItemIcon != null)
			{
				RefreshItemIcon.gameObject.SetActive(false);
			}
			GUIModule.SetupText(RefreshTime, string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0));
			if(RefreshButton != null)
			{
				RefreshButton.onClick.Clear();
				RefreshButton.gameObject.SetActive(false);
			}
			if(FreeButton != null)
			{
				
				FreeButton.onClick.Clear();
				EventDelegate.Add(FreeButton.onClick, OnRefreshFreeClick);
				FreeButton.gameObject.SetActive(true);
			}
		}
	}

	public void OnEnable()
	{
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		arenaService = TeldatiaModuleManager.dataModule.arenaService;
		arenaService.GetEnemyList(GetEnemyCallback);
		UpdateRefreshData();
        UpdateMyTeam();
	}

	public void OnDisable()
	{
		StopCoroutine("UpdateRefreshData");
	}

	public void GetEnemyCallback(object _resPacket)
	{
		Packet.ArenaGetMatchListPacketRes result = _resPacket as Packet.ArenaGetMatchListPacketRes;
        // Rival rows are filled only on success. Any other code is passed to ArenaView, then the
        // panel closes and the home view opens.
        if (result.errorCode == (int)Packet.ERROR_CODE.SUCCESS)
        {
		    UpdateRivalListData();
        }
        else
        {
            ArenaView.GetErrorCodeDoSomething(result.errorCode);
            gameObject.SetActive(false);
            View.OpenHome(ArenaService.ChangeViewType.None);
        }
	}

	void UpdateRivalListData()
	{
		for(int i=0;i<RivalItems.Length; i++)
		{
			if(RivalItems[i] == null) continue;
			// Each non-null row is given its index i.
			RivalItems[i].UpdateData(i);
		}
		
		// Loading closes 0.3 s later through DelayCloseLoading, which also clears isRefreshing.
		Invoke("DelayCloseLoading", 0.3f);
	}

	public void OnRefreshFreeClick()
	{
		if(isRefreshing) return;
		isRefreshing = true;
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		TeldatiaModuleManager.dataModule.arenaService.SendRefreshRivalList(true, OnRefreshResponce);
	}

	public void OnRefreshCostClick()
	{
		if(isRefreshing) return;
		DataModule data = TeldatiaModuleManager.dataModule;
		Packet.ItemAmount amt = data.arenaService.GetRefreshNeedItem();
		Packet.Pack pack = data.bagService.FindByItemId(amt.itemId);
		// The paid refresh is sent only when the bag holds at least the required amount. Otherwise
		// a guide window names the missing item.
		if(pack.amount >= amt.amount)
		{
			isRefreshing = true;
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			data.arenaService.SendRefreshRivalList(false, OnRefreshResponce);
		}
		else
		{
            GuideWindow.OpenByResources(string.Empty, data.GetGameText("ARENA_FREE_ITEM_NOT_ENOUGH", pack.detail.name), pack.detail.id);
		}
	}

	void OnRefreshResponce(object _resPacket)
	{
		Packet.ArenaRefreshMatchListPacketRes result = _resPacket as Packet.ArenaRefreshMatchListPacketRes;
        if (result.errorCode == (int)Packet.ERROR_CODE.SUCCESS)
        {
   		    UpdateRivalListData();
   		    UpdateRefreshData();
        }
        else
        {
            ArenaView.GetErrorCodeDoSomething(result.errorCode);
            gameObject.SetActive(false);
            View.OpenHome(ArenaService.ChangeViewType.None);
        }
		// Scheduled on both branches, so the loading animation and the isRefreshing lock are
		// released after success and after failure.
		Invoke("DelayCloseLoading", 0.5f);
	}

	void DelayCloseLoading()
	{
		LoadingAnimation.Close();
		isRefreshing = false;
	}

    void UpdateMyTeam()
    {
        if (MyTeams == null)
            return;
        long[] ids = arenaService.GetAttackTeamIds();
        for (int i = 0; i < MyTeams.Length; i ++)
        {
            if (ids.Length > i)
            {
                MyTeams[i].SetData(ids[i]);
            }    
            else
            {
                // Slots past the stored team ids get -1. With two ids and three slots, the third
                // slot receives -1.
                MyTeams[i].SetData(-1);
            }
        }

		// No team counts as set when there are no ids or their sum is not positive, such as {0, 0,
		// 0}. In that case the hint shows and the power display hides.
		if (ids.Length == 0 || ids.Sum() <= 0)
		{
			//尚未設定隊伍
			if(NoTeamMemberMessage != null)
			{
				NoTeamMemberMessage.SetActive(true);
			}
			
			if(PowerTop != null)
			{
                PowerTop.SetActive(false);
			}
		}
		else
		{
			if(SelfPower != null)
		    {
		        SelfPower.UpdateData(ids);
		    }
		    if (PowerTop != null)
		    {
		        PowerTop.SetActive(true);
		    }
		    if (NoTeamMemberMessage != null)
		    {
		        NoTeamMemberMessage.SetActive(false);
		    }
		}
    }
}
