/*
 * Shows up to three league missions and lets the player hand in items for them or spend shop coins
 * to reroll the list. Each mission asks for an amount of one item and pays silver coin, league
 * fund and league coin. OnStart requests the normal task list, and the reply goes through
 * SetMissionInfos to setMissionInfo, which hands each slot's widgets to the shared SetMissionInfo.
 * That method writes the labels and icon and binds the submit and long-press handlers. Submitting
 * runs setBtnLogic, which on success updates local data and asks for a fresh list. needItems links
 * each slot to its item for the long-press tooltip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;

public class LeagueMissionView : View {

	/// <summary>
	/// 任務類型
	/// </summary>
	public enum eGetMissionType {
		None = -1,
		NORMAL = 0,
		REFRESH_WITH_DAIMOND,
		MAX,
	}

	[SerializeField]
	private UILabel DailyNumbeText;
	[SerializeField]
	private UILabel RefreshCionNumbeText;
	[SerializeField]
	private UIButton BtnReset;

	[SerializeField]
	private UILabel ItemText_01;

	[SerializeField]
	private UILabel BonusText_01;

	[SerializeField]
	private UITexture Item_01;

	[SerializeField]
	private UIButton BtnSubmit_01;

	[SerializeField]
	private UILabel NumberText_01_1;
	[SerializeField]
	private UILabel NumberText_01_2;
	[SerializeField]
	private UILabel NumberText_01_3;
	[SerializeField]
	private UILabel NumberText_01_4;

	/// <summary>
	/// Shown only when this slot's required item counts as a slice by ItemDataExtension.IsSlice,
	/// and hidden when the slot is empty.
	/// </summary>
	[Tooltip("任務一碎片圖示")]
	public GameObject Slice_01;

	[SerializeField]
	private UILabel ItemText_02;

	[SerializeField]
	private UILabel BonusText_02;

	[SerializeField]
	private UITexture Item_02;

	[SerializeField]
	private UIButton BtnSubmit_02;

	[SerializeField]
	private UILabel NumberText_02_1;
	[SerializeField]
	private UILabel NumberText_02_2;
	[SerializeField]
	private UILabel NumberText_02_3;
	[SerializeField]
	private UILabel NumberText_02_4;

	[Tooltip("任務二碎片圖示")]
	public GameObject Slice_02;

	[SerializeField]
	private UILabel ItemText_03;

	[SerializeField]
	private UILabel BonusText_03;

	[SerializeField]
	private UITexture Item_03;

	[SerializeField]
	private UIButton BtnSubmit_03;

	[SerializeField]
	private UILabel NumberText_03_1;
	[SerializeField]
	private UILabel NumberText_03_2;
	[SerializeField]
	private UILabel NumberText_03_3;
	[SerializeField]
	private UILabel NumberText_03_4;

	[Tooltip("任務三碎片圖示")]
	public GameObject Slice_03;

	private bool needToDoLongPressEvent = false;
	/// <summary>
	/// Required item for each slot, where index 0 to 2 matches Item_01 to Item_03; an entry is null
	/// when its slot is empty; OnItemLongPress reads it to choose the tooltip item.
	/// </summary>
	private ItemData[] needItems = new ItemData[3];

	/// <summary>
	/// The game text is used as a format string with {0} as the current count and {1} as the total;
	/// callers pass the remaining task times and the league level's missionTimes.
	/// </summary>
	public void setDailyNumberCount(string i_NowCount,string i_TotalCount)
	{
		DailyNumbeText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_MEMBER_COUNT"), i_NowCount, i_TotalCount);
	}

	/// <summary>
	/// Shows the same refresh cost parameter that OnBtnResetClick compares with the player's shop
	/// coin amount.
	/// </summary>
	public void setCionNumber()
	{
		RefreshCionNumbeText.text = ParameterData.Find(ParameterEnum.LEAGUE_REFRESH_MISSION_COST).ToString();
	}

	[ContextMenu("設定按鈕事件")]
	public void SetupButtonEvent()
	{
		// Clearing the list before adding keeps repeated calls, from OnStart or the context menu,
		// from stacking duplicate handlers; a null button is skipped.
		System.Action<UIButton, EventDelegate.Callback> setBtnClickEvent = (UIButton btn, EventDelegate.Callback clickEvent) =>
		{
			if (btn == null)
				return;
			btn.onClick.Clear();
			EventDelegate.Add(btn.onClick, clickEvent);
		};
		setBtnClickEvent(BtnReset, OnBtnResetClick);
	}

	/// <summary>
	/// 重置任務
	/// </summary>
	private void OnBtnResetClick()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		// A remaining task count of exactly zero blocks the reroll with a message and sends no
		// request.
		if(dataModule.leagueService.getRemainTaskTimes == 0)
		{
			NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("TODAY_MISSION_ISOVER"), true, null);
			return;
		}

		// The shop coin amount must cover the refresh cost; otherwise the purchase window opens
		// with the cost cast to int.
		if(dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount>=ParameterData.Find(ParameterEnum.LEAGUE_REFRESH_MISSION_COST))
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			dataModule.leagueService.SendLeagueGetTaskListPacket( LeagueGetTaskListPacket.GetTaskType.REFRESH_WITH_DAIMOND, (errorCode, taskIds) =>
			{
				if(errorCode == 0)
				{
					// On success the cost is taken off the local bag entry directly, and the three
					// slots are redrawn from the returned ids; the loading animation closes
					// whether or not the request succeeded.
					dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN).amount -=System.Convert.ToInt32( ParameterData.Find(ParameterEnum.LEAGUE_REFRESH_MISSION_COST));
					SetMissionInfos(taskIds.ToArray());
				}
				LoadingAnimation.Close();
				} );
		}
		else
		{
			BuyDiamondWindow.OpenByResources((int)ParameterData.Find(ParameterEnum.LEAGUE_REFRESH_MISSION_COST));
		}
	}

	/// <summary>
	/// 設定任務道具Icon
	/// </summary>

	IEnumerator setMissionIcon(UITexture i_Item,string i_spriteName)
	{
		// The texture is set before the first yield, so it is in place as soon as the coroutine
		// starts; the coroutine then ends after one frame.
		GUIModule.SetTexture(i_Item,i_spriteName);
		yield return null;
	}

	/// <summary>
	/// 設定任務書資訊
	/// </summary>

	private void setMissionInfo(long i_MissionID,int i_Index)
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		LeagueMissionData missionData = dataModule.leagueService.getLeagueMissionData(i_MissionID);
		// When no mission data is found, missionItem is null too, so the slot's needItems entry is
		// cleared along with its display.
		ItemData missionItem = missionData != null ? missionData.itemId : null;

		// An index outside 0 to 2 matches no case and changes nothing.
		switch(i_Index)
		{
		    case 0:
			SetMissionInfo(ItemText_01,NumberText_01_1 ,NumberText_01_2 ,NumberText_01_3,NumberText_01_4,Item_01,missionData,BtnSubmit_01,Slice_01);
			needItems[0] = missionItem;
			break;
		case 1:
			SetMissionInfo(ItemText_02,NumberText_02_1 ,NumberText_02_2 ,NumberText_02_3,NumberText_02_4,Item_02,missionData,BtnSubmit_02,Slice_02);
			needItems[1] = missionItem;
			break;
		case 2:
			SetMissionInfo(ItemText_03,NumberText_03_1 ,NumberText_03_2 ,NumberText_03_3,NumberText_03_4,Item_03,missionData,BtnSubmit_03,Slice_03);
			needItems[2] = missionItem;

			break;

		}
	}

	private void SetMissionInfo(UILabel itemText , UILabel NumText1  ,UILabel NumText2  ,UILabel NumText3  ,UILabel NumText4, UITexture itemTexture , LeagueMissionData missionData , UIButton SubmitBtn , GameObject slice)
	{
		// Empty slot: the texts and icon are blanked, the submit and long-press handlers are
		// removed, the slice mark is hidden and the item label's parent object is deactivated.
		if (missionData == null) {
			itemText.text = string.Empty;
			NumText1.text =string.Empty;
			NumText2.text = string.Empty;
			NumText3.text = string.Empty;
			NumText4.text = string.Empty;
			GUIModule.SetTexture(itemTexture,string.Empty);
			SubmitBtn.onClick.Clear();
			slice.SetActive(false);
			// GetComponent expects a LongPressListener on the slot texture; dropping its handler
			// stops a blank slot from opening a tooltip.
			var LongPress = itemTexture.GetComponent<LongPressListener>();
			LongPress.onLongPress = null;
			itemText.transform.parent.gameObject.SetActive(false);

		} else {
			itemText.transform.parent.gameObject.SetActive(true);
			// {0} is the required amount and {1} the item name; NumText1 shows how many of that
			// item the bag holds now, and NumText2 to NumText4 show the silver coin, league fund
			// and league coin rewards.
			itemText.text = string.Format(dataModule.GetGameText("LEAGUE_MISSION_SUBMIT"), missionData.amount ,missionData.itemId.name);
			NumText1.text = dataModule.bagService.FindByItemId(missionData.itemId.id).amount.ToString();
			NumText2.text = missionData.gainSliverCoin.ToString();
			NumText3.text = missionData.gainLeagueFund.ToString();
			NumText4.text = missionData.gainLeagueCoin.ToString();
			GUIModule.SetTexture(itemTexture,missionData.itemId.spriteName);
			SubmitBtn.onClick.Clear();
			// The lambda captures this slot's missionData, and clearing first means each redraw
			// leaves one handler bound to the current mission.
			EventDelegate.Add(SubmitBtn.onClick, () => {
				setBtnLogic(dataModule,missionData);
			});
			slice.SetActive(ItemDataExtension.IsSlice(missionData.itemId));
			var LongPress = itemTexture.GetComponent<LongPressListener>();
			// All three slot textures share OnItemLongPress, which tells the slots apart by the
			// pressed object.
			LongPress.onLongPress = OnItemLongPress;
		}


	}
	/// <summary>
	/// 提交按鈕狀態
	/// </summary>
	/// 
	private void setBtnLogic(DataModule m_dataModule, LeagueMissionData i_missionData)
	{
		// With no task times left, the submit is refused with a message and no request is sent.
		if(m_dataModule.leagueService.getRemainTaskTimes <= 0)
		{
			NewMessageWindow.Basic(m_dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), m_dataModule.GetGameText("LEAGUE_MISSION_NEMBER_INSUFFICIENT"), true, null);
		}
		else
		{
			// The bag must hold at least the mission's amount of the item; for example, needing 5
			// while holding 3 shows the not-enough message.
			if(m_dataModule.bagService.FindByItemId(i_missionData.itemId.id).amount >= i_missionData.amount)
			{
				LoadingAnimation.Open(LoadingAnimationType.NoMask);
				m_dataModule.leagueService.SendLeagueExecuteTaskPacket(i_missionData.id,(ExecuteTask_erroeCode,leagueCoin) =>
					{
					if(ExecuteTask_erroeCode == 0)
					{
						// On success the league coin from the reply and the silver coin are added
						// to the bag, the fund is added to the league service, the counter is
						// redrawn and the handed-in items are removed. A new normal list is then
						// requested to refill the slots.
						m_dataModule.bagService.AddItem(leagueCoin,true);
						m_dataModule.bagService.AddItem(Constants.ItemId.MONEY, i_missionData.gainSliverCoin);
						m_dataModule.leagueService.Foundation += i_missionData.gainLeagueFund;
						setDailyNumberCount(m_dataModule.leagueService.getRemainTaskTimes.ToString(),m_dataModule.leagueService.getLeagueLevelData(m_dataModule.leagueService.LeagueLevel).missionTimes.ToString());
						m_dataModule.bagService.FindByItemId(i_missionData.itemId.id).amount -= i_missionData.amount;
						m_dataModule.leagueService.SendLeagueGetTaskListPacket(LeagueGetTaskListPacket.GetTaskType.NORMAL, (LeagueGetTask_errorCode,taskIds) =>
							{
							if(LeagueGetTask_errorCode == 0)
							{
								SetMissionInfos(taskIds.ToArray());
							}

							});
					}
					// Closes after the submit reply, before the follow-up list request answers,
					// because that request opens no animation of its own.
					LoadingAnimation.Close();
						
					});
			}
			else
			{
				NewMessageWindow.Basic(m_dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), m_dataModule.GetGameText("PARTNER_NOT_ENOUGH_LVUP_ITEM_TITLE"), true, null);
			}


		}

	}

	protected override IEnumerator OnStart(object param)
	{
		ViewManager.ChangeCurrentChildId("Mission");
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		// The reply arrives later; the button, cost and counter setup below runs right after the
		// request is sent, before the slots are filled.
		dataModule.leagueService.SendLeagueGetTaskListPacket(LeagueGetTaskListPacket.GetTaskType.NORMAL,(errorCode,taskIds) =>
			{
			SetMissionInfos(taskIds.ToArray());
			LoadingAnimation.Close();

			});

		SetupButtonEvent();
		setCionNumber();
		setDailyNumberCount(dataModule.leagueService.getRemainTaskTimes.ToString(),dataModule.leagueService.getLeagueLevelData(dataModule.leagueService.LeagueLevel).missionTimes.ToString());

		yield break;
	}

	/// <summary>
	/// Fills exactly three slots: ids after the third are ignored and missing ids become -1 so the
	/// slot is cleared; for example, two ids fill slots 0 and 1 and blank slot 2.
	/// </summary>
	private void SetMissionInfos( long[] taskIds )
	{
		int taskIdsCount = taskIds.Length;
		for (int i=0 ; i<3 ; ++i )
		{
			if (taskIdsCount > i)
			{
				setMissionInfo (taskIds [i] ,i );
			}
			else
			{
				setMissionInfo (-1L ,i );
			}

		}
	}

	protected void OnItemLongPress(GameObject button, bool isPress)
	{

		ItemData itemData = null;
		// The pressed object is matched against each slot texture to pick that slot's item; an
		// unmatched object leaves itemData null.
		if (button == Item_01.gameObject)
		{
			itemData =needItems[0];
		}
		else if (button == Item_02.gameObject)
		{
			itemData =needItems[1];
		}
		else if (button == Item_03.gameObject)
		{
			itemData =needItems[2];
		}

		if(needItems == null)
			return;

		// Only the press-down shows the tooltip; a release does nothing here.
		if (isPress)
		{
			TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(gameObject, itemData);
		}
	}

}
