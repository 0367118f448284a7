/*
 * Displays one kacha entry from a Packet.KachaDetail and runs its single and ten draw buttons from
 * click to server request. SetItem stores the detail and shows either the friend sub-view or the
 * shop-coin sub-view, and every other method reads that stored detail. A click handler picks the
 * draw type from free time, tickets held and the cost item, then opens a confirm window. Its
 * confirm callback starts the CheckKacha coroutine, which checks the sale period, the cost, the
 * bag and the mail box before Kacha sends the draw through KachaSystem.StartKacha. A static flag
 * shared by all instances blocks new clicks until kachaClickWait clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Packet;

/// <summary>
/// 轉蛋詳細資料
/// </summary>
public class KachaObject : TeldatiaWrapItem
{
	/// <summary>
	/// 轉蛋型態
	/// </summary>
	const int KACHA_TYPE_SINGLE = 0;
	/// <summary>
	/// Together with KACHA_TYPE_SINGLE these are the kachaType codes that CheckCostEnough and Kacha
	/// branch on and that Kacha forwards to KachaSystem.StartKacha; 6, 7 and 8 are the three-, two-
	/// and one-star ticket draws picked in OnNormalKachaClick.
	/// </summary>
	const int KACHA_TYPE_TEN = 1;
	const int KACHA_TYPE_TICKET = 2;
	const int KACHA_TYPE_FIRST = 3;
	const int KACHA_TYPE_FREE = 4;
	const int KACHA_TYPE_MUST = 5;
	const int KACHA_TYPE_MUST_THREE = 6;
	const int KACHA_TYPE_MUST_TWO = 7;
	const int KACHA_TYPE_MUST_ONE = 8;
	const int KACHA_TYPE_FRIENDS = 9;
	const int KACHA_TYPE_PARTNER_TEN_KACHA_TICKET = 10;
	const int KACHA_TYPE_EQUIP_TEN_KACHA_TICKET = 11;

	/// <summary>
	/// Set only in SetItem and read by nearly every other method without a null check, so SetItem
	/// must run before any click, refresh or lookup.
	/// </summary>
	private Packet.KachaDetail kachaDetail;
	/// <summary>
	/// Only one of the two serialized sub-views is active at a time; SetItem switches them by
	/// whether the kacha type is a friend kacha.
	/// </summary>
	[SerializeField]
	private KachaObjectShopCoinType kachaObjectShopCoinType;
	[SerializeField]
	private KachaObjectFriendType kachaObjectFriendType;

	/// <summary>
	/// Static, so one click on any KachaObject blocks the draw buttons of every instance until
	/// kachaClickWait resets it.
	/// </summary>
	private static bool IsKachaClickWait = false;

	/// <summary>
	/// Ignores data of any other type after logging a warning, leaving the previous detail and
	/// sub-views as they were.
	/// </summary>
	protected override void SetItem(object data)
	{
		/* 資料型態檢查 */
		if (data is Packet.KachaDetail == false)
		{
			TeldatiaDebug.LogWarning("KachaObject.Show()：傳入的資料型態非KachaDetail！");
			return;
		}

		// The camera state of the old kacha type is cleared before the field is overwritten,
		// because after the assignment the old type is no longer available; re-applying the same
		// detail skips this.
		if (kachaDetail != null && kachaDetail != (Packet.KachaDetail)data)
		{
			KachaSystem.KachaCameraManager.Clear(kachaDetail.kachaType);
		}
		kachaDetail = (Packet.KachaDetail)data;

		/*  依類型顯示 */
		if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			// The inactive sub-view is hidden before the active one is filled, so only one view
			// shows the detail.
			kachaObjectShopCoinType.gameObject.SetActive(false);
			kachaObjectFriendType.gameObject.SetActive(true);
			kachaObjectFriendType.SetKachaObject(kachaDetail, this);
		}
		else
		{
			kachaObjectShopCoinType.gameObject.SetActive(true);
			kachaObjectFriendType.gameObject.SetActive(false);
			kachaObjectShopCoinType.SetKachaObject(kachaDetail, this);
		}

	}

	/// <summary>
	/// 刷新模型
	/// </summary>
	public void UpdateModel()
	{
		// Forwards to the sub-view that SetItem activated, using the same friend-kacha test.
		if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			kachaObjectFriendType.ShowModel();
		}
		else
		{
			kachaObjectShopCoinType.ShowModel();
		}
	}

	/// <summary>
	/// 刷新轉蛋按鈕
	/// </summary>
	public void RedreshKachaButton()
	{
		// Only the shop-coin sub-view is refreshed here, whatever the current kacha type.
		kachaObjectShopCoinType.RefreshKachaButton();
	}

	#region 按鈕點選觸發

	#region 點選單抽
	/// <summary>
	/// 點選單抽
	/// </summary>
	public void OnNormalKachaClick(GameObject clickButton)
	{
		// A second click while the static lock is set is dropped with no window or request.
		if (IsKachaClickWait)
		{
			return;
		}
		IsKachaClickWait = true;
		
		// The lock is released only by this coroutine, not by the draw finishing.
		TeldatiaThread.Start(kachaClickWait(clickButton));

		// Checks run in priority order: free draw, then any single ticket, then a shop-coin or
		// friend-point cost, then any other cost item; only the first match opens a window, and
		// nothing is spent until its confirm callback starts CheckKacha.
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		/* 檢查處理 */
		// 免費
		if (IsFreeKachaTime())
		{
			NewMessageWindow.Basic(dataModule.GetGameText("KACHA_TITLE_FREE"),
								   dataModule.GetGameText("KACHA_CHECK_FREE_MESSAGE"),
								   true, () => 
								   {
									   LoadingAnimation.Open(LoadingAnimationType.NoMask);
									   KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_FREE));
								   }
			);
		}
		// 剩餘轉蛋卷
		else if (HasKachaTicket())
		{
			// GetTicketItem resolves the ticket through GetCostTicketItemID, which for shop-coin
			// kachas prefers three-, two- and one-star tickets over the normal ticket.
			Pack ticketItem = GetTicketItem();

			// 普通轉蛋轉蛋券
			if (ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_GASHAPON))
			{
				NewMessageWindow.Basic(dataModule.GetGameText("KACHA_TITLE_FREE"),
									   dataModule.GetGameText("KACHA_CHECK_SINGLE_MESSAGE",
															KachaTicketToString(),
															"1",
															KachaTypeToString()
															),
									   true, () => 
									   {
										   LoadingAnimation.Open(LoadingAnimationType.NoMask);
										   KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_TICKET));
									   }
				);
			}
			else // 3星 2星 1星以下轉蛋劵
			{
				ConsumeIconType iconType = GetkConsumeIconType();
				string costString = string.Empty;
				// Starts at 2, which is KACHA_TYPE_TICKET; a matched one-, two- or three-star
				// ticket switches it to KACHA_TYPE_MUST_ONE (8), MUST_TWO (7) or MUST_THREE (6),
				// all of which CheckCostEnough and Kacha treat as a one-ticket draw.
				int tick_type = 2;
				if (ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_ONE_STAR_GASHAPON))
				{
					costString = dataModule.GetGameText("KACHA_WILL_X_STAR_DO_IT", 1,  1);
					tick_type = 8;
				}
				else if (ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON))
				{
					costString = dataModule.GetGameText("KACHA_WILL_X_STAR_DO_IT", 2,  1);
					tick_type = 7;
				}
				else if (ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON))
				{
					costString = dataModule.GetGameText("KACHA_WILL_X_STAR_DO_IT", 3,  1);
					tick_type = 6;
				}

				// The confirm window shows a count of 1 for the ticket item that will be spent.
				CostWindow.OpenConsumeWinByResources(dataModule.GetGameText("SUMMON_PRAYER"),
					    costString,
					    iconType,
					    ticketItem.detail,
					    1,
					    () =>
					    {
						    LoadingAnimation.Open(LoadingAnimationType.NoMask);
						    KachaSystem.Inst.StartCoroutine(CheckKacha(tick_type));
					    }
				    );
			}
		}
		// 鑽石或友情點數單抽
		else if (GetCostTypeItemID() == Constants.ItemId.SHOP_COIN ||
				 GetCostTypeItemID() == Constants.ItemId.FRIEND_POINT)
		{
			ConsumeIconType iconType = GetkConsumeIconType();
			// The bag pack's item data is passed to the cost window, and the amount comes from
			// GetSingleCost, so any sale price is shown.
			ItemData ticketItemData = dataModule.bagService.FindByItemId(GetCostTypeItemID()).detail;

			CostWindow.OpenConsumeWinByResources(dataModule.GetGameText("SUMMON_PRAYER"),
												 dataModule.GetGameText("SUMMON_PRAYER_MESSAGE"),
												 iconType,
												 ticketItemData,
												GetSingleCost(),
												() =>
												{
													LoadingAnimation.Open(LoadingAnimationType.NoMask);
													KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_SINGLE));
												}
												);
		}
		else // SHOP_POINT預設
		{
			// Fallback for other cost items: the message shows the cost item's name and
			// kachaDetail.singleCost directly, not the sale price from GetSingleCost.
			NewMessageWindow.Basic(dataModule.GetGameText("KACHA_TITLE_FREE"),
								   dataModule.GetGameText("KACHA_CHECK_SINGLE_MESSAGE",
							   CostTypeToString(),
							   kachaDetail.singleCost.ToString(),
							   KachaTypeToString()
					   ),
					   true, () =>
					   {
						   LoadingAnimation.Open(LoadingAnimationType.NoMask);
						   KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_SINGLE));
					   }
			);
		}
	}
	#endregion

	#region 點選10抽
	/// <summary>
	/// 點選10連抽
	/// </summary>
	public void OnTenKachaClick(GameObject clickButton)
	{
		// Same static click lock as the single draw.
		if (IsKachaClickWait)
		{
			return;
		}
		IsKachaClickWait = true;
		
		TeldatiaThread.Start(kachaClickWait(clickButton));
		
			/* 檢查處理 */
		ConsumeIconType iconType = GetkConsumeIconType();
		// A ten-draw ticket takes priority over paying the ten-draw cost.
		if (HasTenKachaTicket())
		{
			Pack ticketItem = GetTenKachaTicketItem();

			// 十抽轉蛋券
			if (ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_CHARACTER_TEN_GASHAPON) ||
				ticketItem.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_EQUIP_TEN_GASHAPON))
			{
				NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText("KACHA_TITLE_FREE"),
									   TeldatiaModuleManager.dataModule.GetGameText("KACHA_CHECK_TEN_MESSAGE",
																  KachaTenTicketToString(),
																  "1",
																  KachaTypeToString()
																  ),
									   true, () =>
									   {
										   LoadingAnimation.Open(LoadingAnimationType.NoMask);
										   // Shop-coin kachas spend the partner ten ticket and
										   // equip kachas the equip ten ticket, matching the ids
										   // GetCostTenKachaTicketItemID returns.
										   if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
										   {
											   KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_PARTNER_TEN_KACHA_TICKET));
										   }
										   else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
										   {
											   KachaSystem.Inst.StartCoroutine(CheckKacha(KACHA_TYPE_EQUIP_TEN_KACHA_TICKET));
										   }
									   }
				);
			}
		}
		else
		{
			ItemData ticketItemData = TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTypeItemID()).detail;

			// Stays KACHA_TYPE_TEN unless the cost item is friend points.
			int kachaType = KACHA_TYPE_TEN;
			String costString;
			int cost = 0;

			if (kachaDetail.costItemId == Constants.ItemId.SHOP_COIN)
			{
				costString = TeldatiaModuleManager.dataModule.GetGameText("TEN_TIMES_SUMMON_PRAYER_MESSAGE");
				cost = GetTenCost();
			}
			else if (kachaDetail.costItemId == Constants.ItemId.FRIEND_POINT)
			{
				// Friend points pay for a count given by KachaSystem.GetFriendTenCount; for
				// example a count of 10 at a single cost of 200 shows 2000 points, while Kacha
				// later sends the count itself, not the point total, as costCount.
				int cnt = KachaSystem.Inst.GetFriendTenCount(kachaDetail.singleCost);
				costString = TeldatiaModuleManager.dataModule.GetGameText("TEN_TIMES_FRIENDSHIP_SUMMON_MESSAGE", cnt);
				kachaType = KACHA_TYPE_FRIENDS;
				cost = cnt * kachaDetail.singleCost;
			}
			else
			{
				costString = TeldatiaModuleManager.dataModule.GetGameText("TEN_TIMES_FRIENDSHIP_SUMMON_MESSAGE",
														KACHA_TYPE_PARTNER_TEN_KACHA_TICKET);
				// Other cost items use kachaDetail.tenCost as is, without the sale lookup in
				// GetTenCost.
				cost = kachaDetail.tenCost;
			}
			
			CostWindow.OpenConsumeWinByResources(TeldatiaModuleManager.dataModule.GetGameText("SUMMON_PRAYER"),
												 costString,
												 iconType,
												ticketItemData,
												cost,
												() =>
												{
													KachaSystem.Inst.StartCoroutine(CheckKacha(kachaType));
												}
												);
		}
	}
	#endregion


	#region 檢查資訊並處理後續動作
	/// <summary>
	/// 檢查轉蛋
	/// </summary>
	/// <param name="kachaType">0=單抽；1=十抽；2=轉蛋券</param>
	private IEnumerator CheckKacha(int kachaType)
	{
		// Checks run in this order, and every early exit closes the loading animation that the
		// confirm callback opened.
		if (CheckKachaPeriodIsValid() == false)
		{
			LoadingAnimation.Close();
			yield break;
		}

		bool isCostEnough = CheckCostEnough(kachaType);
		if (isCostEnough == false)
		{
			LoadingAnimation.Close();
			yield break;
		}

		// The bag is checked at once from local data, while the mail count needs a server round
		// trip.
		bool isBagFull = IsBagFull();

		bool isMailFull = false;
		Action<bool> mailFullStatusResponse = (bool _isMailFull) => { isMailFull = _isMailFull; };
		// Yielding on the nested coroutine holds this one until the mail response has set
		// isMailFull through the callback.
		yield return KachaSystem.Inst.StartCoroutine(CheckMailIsCritical(mailFullStatusResponse));

		// A full mail box alone does not block the draw; it only changes which window appears when
		// the bag is also full, and both windows can still go on through Kacha.
		if (isBagFull && isMailFull)
		{
			PopupMailFullWindow(kachaType);
			LoadingAnimation.Close();
		}
		else if (isBagFull)
		{
			PopupBagFullWindow(kachaType);
			LoadingAnimation.Close();
		}
		else
		{
			Kacha(kachaType);
		}
	}

	/// <summary>
	/// 檢查時間
	/// </summary>
	/// <returns></returns>
	private bool CheckKachaPeriodIsValid()
	{
		// Both bounds are inclusive: a draw at exactly openTime or closeTime counts as valid.
		DateTime openTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(kachaDetail.openTime);
		DateTime closeTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(kachaDetail.closeTime);

		if (TeldatiaModuleManager.timeModule.Now < openTime ||
			TeldatiaModuleManager.timeModule.Now > closeTime)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, String.Empty,
										  TeldatiaModuleManager.dataModule.GetGameText("KACHA_SYSTEM_NEED_UPDATE_MESSAGE"),
										  null, String.Empty, null, false, string.Empty, " ", WindowsButtonLocationEnum.Center, true, FrontView.Priority.Depth500);
			return false;
		}

		return true;
	}


	/// <summary>
	/// 檢查錢是否足夠
	/// </summary>
	/// <param name="kachaType"></param>
	/// <returns>true=足夠；false=不足夠</returns>
	private bool CheckCostEnough(int kachaType)
	{
		// Holds the bag amount of the cost item; single and ten draws compare it with the
		// sale-aware cost, and a shortfall opens the buy-diamond window for shop coins, a message
		// for activity kachas, or the guide window otherwise.
		int requireInventory = GetRequireInventory();
		if (kachaType == KACHA_TYPE_SINGLE)
		{
			int cost = GetSingleCost();
			if (requireInventory < cost)
			{
				if (kachaDetail.costItemId == Constants.ItemId.SHOP_COIN)
				{
					BuyDiamondWindow.OpenByResources(cost);
				}
				else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
				{
					String title = (TeldatiaModuleManager.dataModule.GetGameText("KACHA_WINDOW_TITLE_NOTHING_OF_ACTIVE_ITEM"));
					String content = (TeldatiaModuleManager.dataModule.GetGameText("KACHA_WINDOW_MESSAGE_NOTHING_OF_ACTIVE_ITEM"));
					NewMessageWindow.Basic(title, content, true, null);
				}
				else
				{
					PopupGuideWindow();
				}

				return false;
			}
			else
			{
				return true;
			}
		}
		else if (kachaType == KACHA_TYPE_TEN)
		{
			int cost = GetTenCost();
			if (requireInventory < cost)
			{
				if (kachaDetail.costItemId == Constants.ItemId.SHOP_COIN)
				{
					BuyDiamondWindow.OpenByResources(cost);
				}
				else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
				{
					String title = (TeldatiaModuleManager.dataModule.GetGameText("KACHA_WINDOW_TITLE_NOTHING_OF_ACTIVE_ITEM"));
					String content = (TeldatiaModuleManager.dataModule.GetGameText("KACHA_WINDOW_MESSAGE_NOTHING_OF_ACTIVE_ITEM"));
					NewMessageWindow.Basic(title, content, true, null);
				}
				else
				{
					PopupGuideWindow();
				}
				return false;
			}
			else
			{
				return true;
			}
		}
		else if (kachaType == KACHA_TYPE_TICKET ||
				 kachaType == KACHA_TYPE_MUST_TWO ||
				 kachaType == KACHA_TYPE_MUST_ONE ||
				 kachaType == KACHA_TYPE_MUST_THREE)
		{
			// The ticket id is resolved again here, so the held ticket is checked at draw time,
			// not at click time.
			return HasKachaTicket();
		}
		else if (kachaType == KACHA_TYPE_PARTNER_TEN_KACHA_TICKET ||
				 kachaType == KACHA_TYPE_EQUIP_TEN_KACHA_TICKET)
		{
			return HasTenKachaTicket();
		}
		else if (kachaType == KACHA_TYPE_FREE)
		{
			return IsFreeKachaTime();
		}
		else if (kachaType == KACHA_TYPE_FRIENDS)
		{
			// Friend draws pass without an amount check in this method.
			return true;
		}
		else
		{
			// Any code without a branch, such as KACHA_TYPE_FIRST (3) or KACHA_TYPE_MUST (5),
			// throws here.
			throw new NotSupportedException("未知的轉蛋類型：" + kachaType + " (轉蛋類型：0=單抽；1=10抽 ; 2=轉蛋卷)");
		}
	}

	/// <summary>
	/// 檢查郵件
	/// </summary>
	/// <param name="mailFullStatusResponse"></param>
	/// <returns></returns>
	private IEnumerator CheckMailIsCritical(Action<bool> mailFullStatusResponse)
	{
		// Cleared by the response callback; the loop below polls it once per frame until the
		// server answers.
		bool isSendToServer = true;

		bool isMailFull = false;
		Action<Packet.GetMailAmountPacketRes> getMailAmountResponse = (Packet.GetMailAmountPacketRes getMailAmountPacketRes) =>
		{
			// A mail count of 45 or more counts as full.
			isMailFull = (getMailAmountPacketRes.mailAmount >= 45);
			isSendToServer = false;
		};
		View.SendPacketToServer(new Packet.GetMailAmountPacket(), getMailAmountResponse);

		while (isSendToServer)
		{
			yield return null;
		}

		if (mailFullStatusResponse != null)
		{
			mailFullStatusResponse(isMailFull);
		}
	}

	/// <summary>
	/// 是否包包已經滿
	/// </summary>
	/// <returns>滿了？  true=是；false=否</returns>
	private bool IsBagFull()
	{
		// True as soon as any checked pack has reached its item limit, for example an amount of 99
		// with a limit of 99.
		List<Pack> items = GetCheckFullItemList();

		foreach (Pack pack in items)
		{
			if (pack.amount >= pack.detail.limit)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 取得滿包的道具的文字
	/// </summary>
	/// <returns></returns>
	private string GetFullItemString()
	{
		// Names of all packs at their limit, joined by "、", for example "A、B"; an empty string
		// when none is full.
		string fullItemString = string.Empty;
		List<Pack> items = GetCheckFullItemList();
		foreach (Pack pack in items)
		{
			if (pack.amount < pack.detail.limit)
			{
				continue;
			}

			var splitString = fullItemString.Equals(string.Empty) ? string.Empty : "、";
			fullItemString += splitString + pack.detail.name;
		}

		return fullItemString;
	}
	/// <summary>
	/// Builds a new list; packs with no item data are logged and skipped, and the five listed item
	/// types are never counted as full.
	/// </summary>
	private List<Pack> GetCheckFullItemList()
	{
		List<Pack> items = TeldatiaModuleManager.dataModule.bagService.items;

		List<Pack> checkFullTypeList = new List<Pack>();
		foreach (Pack pack in items)
		{
			if (pack.detail == null)
			{
				TeldatiaDebug.LogWarning("KachaObject.GetCheckFullItemList()：背包內有不存在表格的ID，ID =" + pack.itemId);
				continue;
			}

			if (pack.detail.type == (int)ItemTypeEnum.HasAttrConsumable_CostHp ||
				pack.detail.type == (int)ItemTypeEnum.HasAttrConsumable_DelayCd ||
				pack.detail.type == (int)ItemTypeEnum.HasGold_EXP ||
				pack.detail.type == (int)ItemTypeEnum.SetLock ||
				pack.detail.type == (int)ItemTypeEnum.SpeedUp)
			{
				continue;
			}

			checkFullTypeList.Add(pack);
		}

		return checkFullTypeList;
	}

	/// <summary>
	/// 開始轉蛋
	/// </summary>
	/// <param name="kachaType"></param>
	private void Kacha(int kachaType)
	{
		// Maps the draw type to the item and count that KachaSystem.StartKacha will spend.
		long costItemId;
		int costCount;

		if (kachaType == KACHA_TYPE_SINGLE)
		{
			costItemId = GetCostTypeItemID();
			costCount = GetSingleCost();
		}
		else if (kachaType == KACHA_TYPE_TEN)
		{
			costItemId = GetCostTypeItemID();
			costCount = GetTenCost();
		}
		else if (kachaType == KACHA_TYPE_TICKET || 
			kachaType == KACHA_TYPE_MUST_THREE ||
			kachaType == KACHA_TYPE_MUST_ONE ||
			kachaType == KACHA_TYPE_MUST_TWO)
		{
			costItemId = GetCostTicketItemID();
			costCount = 1;
		}
		else if (kachaType == KACHA_TYPE_FREE)
		{
			// A free draw sends item id -1 and a count of 0.
			costItemId = -1;
			costCount = 0;
		}
		// 友情抽 
		else if (kachaType == KACHA_TYPE_FRIENDS)
		{
			costItemId = GetCostTypeItemID();
			costCount = KachaSystem.Inst.GetFriendTenCount(kachaDetail.singleCost);
		}
		else if (kachaType == KACHA_TYPE_PARTNER_TEN_KACHA_TICKET ||
				 kachaType == KACHA_TYPE_EQUIP_TEN_KACHA_TICKET)
		{
			costItemId = GetCostTenKachaTicketItemID();
			costCount = 1;
		}
		else
		{
			// The loading animation is closed before throwing, since the confirm callback opened
			// it.
			LoadingAnimation.Close();
			throw new NotSupportedException("未知的轉蛋類型：" + kachaType + " (轉蛋類型：0=單抽；1=10抽; 2=轉蛋卷; 3=免費抽)");
		}

		/* 轉蛋成功後，扣除道具，並更新轉蛋畫面 */
		Action onSuccess = () =>
		{
			// On success the active sub-view's button is refreshed, and for non-friend kachas the
			// activity image and state as well, before the shared rank and button images are
			// updated.
			if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
			{
				kachaObjectFriendType.RefreshKachaButton();
			}
			else
			{
				kachaObjectShopCoinType.RefreshKachaButton();
				kachaObjectShopCoinType.UpdateActivityImg();
				kachaObjectShopCoinType.UpdateActivity();
			}

            KachaSystem.Inst.UpdateRankAfterKacha();
			KachaSystem.Inst.UpdateButtonActivityImg();
		};

		Action<int> onFail = (int errorCode) =>
		{
			// Re-applies the same detail to redraw the sub-view; since the detail is unchanged,
			// SetItem does not clear the camera.
			SetItem(kachaDetail);
		};

		/* 轉蛋 */
		KachaSystem.Inst.StartKacha(kachaDetail, kachaType, costItemId, costCount, onSuccess, onFail);
	}
	#endregion

	#region 彈出視窗引導
	/// <summary>
	/// 彈出郵件滿了的視窗
	/// </summary>
	/// <param name="kachaType"></param>
	private void PopupMailFullWindow(int kachaType)
	{
		// Continuing calls Kacha directly and skips the period, cost and bag checks; the other
		// button opens the mail window and does no draw.
		Action continueByCoinBuyAndRestoreAction = () =>
		{
			Kacha(kachaType);
		};

		DataModule dataModule = TeldatiaModuleManager.dataModule;

		NewMessageWindow.Subtitle(dataModule.GetGameText("KACHA_TITLE_MAIL_MAX"),
									dataModule.GetGameText("KACHA_MAIL_MAX_MESSAGE"),
									dataModule.GetGameText("KACHA_MAX_CLEAR_MAIL"),
								   true, continueByCoinBuyAndRestoreAction,
								   () => 
								   {
									   MailWindow.OpenByResources();
								   },
								   dataModule.GetGameText("KACHA_KEEP_KACHA"),
								   dataModule.GetGameText("KACHA_CLEAR_MAIL"));
	}

	/// <summary>
	/// 彈出包包滿了的視窗
	/// </summary>
	/// <param name="kachaType"></param>
	private void PopupBagFullWindow(int kachaType)
	{
		// Same continue action as the mail window, with no action on the second button.
		Action continueByCoinBuyAndRestoreAction = () =>
		{
			Kacha(kachaType);
		};

		DataModule dataModule = TeldatiaModuleManager.dataModule;

		NewMessageWindow.Subtitle(dataModule.GetGameText("KACHA_TITLE_MESSAGE"),
									dataModule.GetGameText("KACHA_BAG_MAX_CONTINUE"),
									dataModule.GetGameText("KACHA_BAG_MAX_SEND_MAIL"),
								   false,
								   continueByCoinBuyAndRestoreAction, null, 
								   dataModule.GetGameText("COMMON_SURE"),
								   dataModule.GetGameText("KACHA_WAITING"));
	}

	/// <summary>
	/// 彈出引導視窗
	/// </summary>
	private void PopupGuideWindow()
	{
		// The cost item's name fills both slots of the guide text, and its id goes to the guide
		// window.
		String guideMessage = TeldatiaModuleManager.dataModule.GetGameText("GUIDE_MESSAGE", CostTypeToString(), CostTypeToString());
		GuideWindow.OpenByResources(null, guideMessage, kachaDetail.costItemId);
	}
	#endregion

	#endregion

	/// <summary>
	/// 取得Kacha種類的圖片
	/// </summary>
	/// <returns></returns>
	public string GetKachaTitleImage()
	{
		// The first matching category wins, so its order decides the image for any type that
		// matches more than one test; an unknown type throws.
		if (Constants.KachaPlayerPrefs.IsSpecialKacha(kachaDetail.kachaType))
		{
			return "ImgKachaTitle_000_01";
		}
		else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
		{
			return "ImgTitle_001";
		}
		else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			return "ImgTitle_002";
		}
		else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			return "ImgTitle_004";
		}
		else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
		{
			return "ImgTitle_003";
		}
		else if (Constants.KachaPlayerPrefs.IsMoneyKacha(kachaDetail.kachaType))
		{
			return "ImgKachaTitle_004_01";
		}
		else
		{
			throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
		}
	}

	#region 取得轉蛋相關道具

	/// <summary>
	/// 取得需求道具數量(容器)
	/// </summary>
	/// <returns></returns>
	private int GetRequireInventory()
	{
		// Amount of the cost item held in the bag.
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTypeItemID()).amount;
	}

	/// <summary>
	/// 取得需求道具數量(票)
	/// </summary>
	/// <returns></returns>
	public int GetTicketInventory()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTicketItemID()).amount;
	}

	/// <summary>
	/// Amount held of the ten-draw ticket chosen by kacha category.
	/// </summary>
	public int GetTenKachaTicketInventory()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTenKachaTicketItemID()).amount;
	}

	/// <summary>
	/// 取得票道具
	/// </summary>
	/// <returns></returns>
	public Pack GetTicketItem()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTicketItemID());
	}


	public Pack GetTenKachaTicketItem()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTenKachaTicketItemID());
	}
	#endregion

	#region 轉蛋相關文字
	/// <summary>
	/// 轉蛋型態的文字
	/// </summary>
	/// <returns></returns>
	private string KachaTypeToString()
	{
		// Shop-coin and equip kachas share the normal text; an unknown type throws.
		if (Constants.KachaPlayerPrefs.IsSpecialKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_SPECIAL_TOSTRING");
		}
		else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_ACTIVITY_TOSTRING");
		}
		else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_NORMAL_TOSTRING");
		}
		else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_NORMAL_TOSTRING");
		}
		else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_FRIEND_TOSTRING");
		}
		else if (Constants.KachaPlayerPrefs.IsMoneyKacha(kachaDetail.kachaType))
		{
			return TeldatiaModuleManager.dataModule.GetGameText("KACHA_TYPE_MONEY_TOSTRING");
		}
		else
		{
			throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
		}
	}

	/// <summary>
	/// 需求道具的文字
	/// </summary>
	/// <returns></returns>
	private string CostTypeToString()
	{
		// Reads the name from item data by id, so it does not depend on the player holding the
		// item.
		return TeldatiaModuleManager.dataModule.bagService.GetItemDataById(GetCostTypeItemID()).name;
	}

	/// <summary>
	/// 票的文字
	/// </summary>
	/// <returns></returns>
	private string KachaTicketToString()
	{
		// A pack id of -1 is treated as no ticket, which is the case for friend kachas, whose
		// ticket id is -1.
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(GetCostTicketItemID());
		if (pack.id == -1)
		{
			TeldatiaDebug.LogWarning("KachaObject.KachaTicketToString()：錯誤！不應該取得友情抽的轉蛋卷名稱！");
			return "？";
		}
		return pack.detail.name;
	}

	/// <summary>
	/// Looks up the character or equip ten-draw ticket by kacha category and returns its name, or
	/// "？" when the id is -1.
	/// </summary>
	private string KachaTenTicketToString()
	{
		ItemData ticketItemData = null;
		if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			ticketItemData =  TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_CHARACTER_TEN_GASHAPON));
		}
		else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
		{
			ticketItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TICKET_ID_EQUIP_TEN_GASHAPON));
		}

		if (ticketItemData.id == -1)
		{
			TeldatiaDebug.LogWarning("KachaObject.KachaTicketToString()：錯誤！不應該取得友情抽的轉蛋卷名稱！");
			return "？";
		}
		return ticketItemData.name;
	}
	#endregion

	#region 取得對應道具ID
	/// <summary>
	/// 地方有無轉蛋劵
	/// </summary>
	/// <returns></returns>
	public bool HasKachaTicket()
	{
		// True only with at least one of the ticket GetCostTicketItemID picks at this moment.
		return GetTicketInventory() > 0;
	}

	public bool HasTenKachaTicket()
	{
		return GetTenKachaTicketInventory() > 0;
	}

	public bool IsFreeKachaTime()
	{
		// DateTime.MinValue means no free draw is scheduled; otherwise the draw is free once Now
		// reaches NextFreeTime, inclusive.
		if (kachaDetail.NextFreeTime == DateTime.MinValue)
		{
			return false;
		}

		return TeldatiaModuleManager.timeModule.Now >= kachaDetail.NextFreeTime;
	}

	/// <summary>
	/// 取得需求類型道具ID
	/// </summary>
	/// <returns></returns>
	public long GetCostTypeItemID()
	{
		return kachaDetail.costItemId;
	}

	/// <summary>
	/// 取得轉蛋券類型道具ID
	/// </summary>
	/// <returns></returns>
	private long GetCostTicketItemID()
	{
		// 特殊轉蛋
		if (Constants.KachaPlayerPrefs.IsSpecialKacha(kachaDetail.kachaType))
		{
			TeldatiaDebug.LogWarning("KachaObject.GetCostTicketItemID()：特殊召換暫定回傳活動用轉蛋卷的道具ID");
			return Constants.ItemId.ACTIVITY_KACHA_TICKET;
		}
		// 活動轉蛋
		else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
		{
			return Constants.ItemId.ACTIVITY_KACHA_TICKET;
		}
		// SHOP_COIN 類型轉蛋 檢查 三星 二星 一性轉蛋劵 最後才檢查一般轉蛋券
		else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			// For shop-coin kachas, three-, two- and one-star tickets are tried in that order,
			// skipping any not found or at zero; if none is held the normal ticket id is returned
			// even at zero, so callers still check the amount.
			long ticket_id = ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON);
			Pack ticket_base = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticket_id);
			if (ticket_base != null)
			{
				if (ticket_base.amount > 0)
				{
					return ticket_id;
				}
			}

			ticket_id = ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON);
			ticket_base = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticket_id);

			if (ticket_base != null)
			{
				if (ticket_base.amount > 0)
				{
					return ticket_id;
				}
			}

			ticket_id = ParameterData.Find(ParameterEnum.TICKET_ID_ONE_STAR_GASHAPON);
			ticket_base = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticket_id);

			if (ticket_base != null)
			{
				if (ticket_base.amount > 0)
				{
					return ticket_id;
				}
			}

			return Constants.ItemId.NORMAL_KACHA_TICKET;
		}
		// 友情轉蛋
		else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			// Friend kachas have no ticket; -1 is what KachaTicketToString reports as an error.
			return -1;
		}
		else if (Constants.KachaPlayerPrefs.IsMoneyKacha(kachaDetail.kachaType))
		{
			return 1703000027;//魔力轉蛋
		}
		// 裝備轉蛋
		else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
		{
			return Constants.ItemId.NORMAL_KACHA_TICKET;
		}
		else
		{
			throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
		}
	}

	/// <summary>
	/// 取得十抽專用轉蛋券ID
	/// </summary>
	/// <returns></returns>
	private long GetCostTenKachaTicketItemID()
	{
		// Only equip and shop-coin kachas have a ten-draw ticket; other types log and return -1.
		if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
		{
			return ParameterData.Find(ParameterEnum.TICKET_ID_EQUIP_TEN_GASHAPON);
		}
		else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			return ParameterData.Find(ParameterEnum.TICKET_ID_CHARACTER_TEN_GASHAPON);
		}

		TeldatiaDebug.Log("此類型轉蛋機沒有十抽券 : " + kachaDetail.kachaType);
		return -1;

	}
	#endregion

	protected int GetSingleCost()
	{
		// While a sale is active with discount type 1 or 2, the price is activity.cost indexed by
		// the number of sale single draws made; for cost [50, 100] a count of 0 gives 50, 1 gives
		// 100 and 2 falls back to singleCost.
		IKachaService kacha_service = TeldatiaModuleManager.dataModule.kachaService;
		if(kacha_service.IsSaleActiveTime(kachaDetail.kachaType))
		{
			KachaSaleActivity activity = kacha_service.GetSaleActive(kachaDetail.kachaType);

			int count = kacha_service.GetKachaSingleSaleCount(kachaDetail.kachaType);
			if (activity.discount_type == 1 || activity.discount_type == 2)
			{
				if(count < activity.cost.Count)
				{
					return activity.cost[count];
				}
			}
			
			return kachaDetail.singleCost;
		}

		return kachaDetail.singleCost;
	}

	protected int GetTenCost()
	{
		IKachaService kacha_service = TeldatiaModuleManager.dataModule.kachaService;
		if (kacha_service.IsSaleActiveTime(kachaDetail.kachaType))
		{
			KachaSaleActivity activity = kacha_service.GetSaleActive(kachaDetail.kachaType);
			int count = kacha_service.GetKachaTenSaleCount(kachaDetail.kachaType);
			// Discount types 1 and 3 apply to ten draws, indexed by the ten-draw count and
			// multiplied by 10; for cost [50, 100] a count of 1 gives 1000.
			if (activity.discount_type == 1 || activity.discount_type == 3)
			{
				if (count < activity.cost.Count)
				{
					return activity.cost[count] * 10;
				}
			}

			return kachaDetail.tenCost;
		}

		return kachaDetail.tenCost;
	}

	private ConsumeIconType GetkConsumeIconType()
	{
		// Activity kachas get the activity icon and friend kachas the friendship icon; every other
		// type, including unknown ones, gets the normal icon, so unlike the title and text lookups
		// this never throws.
		if (Constants.KachaPlayerPrefs.IsSpecialKacha(kachaDetail.kachaType))
		{
			return ConsumeIconType.NormalSummon;
		}
		else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
		{
			return ConsumeIconType.ActivitiesSummon;
		}
		else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
		{
			return ConsumeIconType.NormalSummon;
		}
		else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
		{
			return ConsumeIconType.FriendshipSummon;
		}
		else if (Constants.KachaPlayerPrefs.IsMoneyKacha(kachaDetail.kachaType))
		{
			return ConsumeIconType.NormalSummon;
		}
		return ConsumeIconType.NormalSummon;
	}

    public void UpdateRankData()
    {
		// Forwarded to the shop-coin sub-view only.
		kachaObjectShopCoinType.UpdateRankData();
    }
	/// <summary>
	/// Projects the button's world position to the screen with the CameraBack camera and raycasts
	/// that point once per frame; waiting goes on while the button is still the hovered object,
	/// ending when anything else or nothing is hit, or after 900 iterations.
	/// </summary>
	private static IEnumerator kachaClickWait(GameObject gameObject)
	{
		bool isWaitMask = true;
		Camera useCamera = CameraBack.Inst.GetComponent<Camera>();
		Vector3 buttonPos = useCamera.WorldToScreenPoint(gameObject.transform.position);
		int waitTimeMax = 0;
		while (isWaitMask && waitTimeMax < 900) // wait 15 秒
		{
			UICamera.Raycast(buttonPos);

			if (UICamera.hoveredObject != null && UICamera.hoveredObject.gameObject == gameObject)
			{
				isWaitMask = true;
			}
			else
			{
				isWaitMask = false;
			}
			
			waitTimeMax++;
			
			yield return new WaitForEndOfFrame();
		}
		
		// The lock is held 0.5 seconds more after the loop before clicks are accepted again.
		yield return new WaitForSeconds(0.5f);
		IsKachaClickWait = false;
	}
}
