/*
 * Keeps the player's inventory as an in-memory list of Pack entries, with amounts capped at each
 * item's detail.limit, plus a persisted list of item ids that carry a "new" tag. InitBag rebuilds
 * the list from a server snapshot and caches the packs of frequently shown currencies. AddItem and
 * RemoveItem change amounts, and a pack whose amount reaches zero is dropped unless its item id is
 * in the always-exist set. Item use and double rewards send a packet through
 * View.SendPacketToServer and apply bag changes only inside the response callback. Initialize must
 * run first, because items is only created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class BagService : ServiceBase, IBagService
{
	private const string newItemsKey = "NEW_ITEM_LIST";

	/// <summary>
	/// Backing field for newItemIds; stays null until the getter's first access loads it from
	/// player prefs.
	/// </summary>
	private List<long> _newItemIds;

	public List<Pack> items { get; set; }

	public List<long> newItemIds
	{
		get
		{
			// Lazy load: saved ids are copied without duplicates, so a saved array of [5, 7, 5]
			// becomes [5, 7]. After this first load the in-memory list is what counts, and every
			// change rewrites the whole array under the same key.
			if (_newItemIds == null)
			{
				_newItemIds = new List<long>();
				long[] savedIds = TeldatiaModuleManager.playerPrefsModule.GetLongArray("NEW_ITEM_LIST", 0L, 0, true);
				foreach (long itemId in savedIds)
				{
					if (!_newItemIds.Contains(itemId))
					{
						_newItemIds.Add(itemId);
					}
				}
			}
			return _newItemIds;
		}
	}

	public override void Initialize()
	{
		items = new List<Pack>();
	}

	public Pack Find(long pack_id)
	{
		// Matches on pack id, not item id; returns null when no pack matches.
		return items.FirstOrDefault((Pack x) => x.id == pack_id);
	}

	public Pack FindByItemId(long item_id)
	{
		Pack pack = items.FirstOrDefault((Pack x) => x.itemId == item_id);
		// Never returns null: a missing item yields a placeholder with id -1 and amount 0 that is
		// not put into items. Callers can read amount directly and use id != -1 to tell a held
		// pack from a placeholder.
		if (pack == null)
		{
			pack = new Pack
			{
				id = -1,
				itemId = item_id,
				amount = 0
			};
		}
		return pack;
	}

	public bool AddItem(Pack iItem, bool checkNew = true)
	{
		if (iItem == null)
		{
			UnityEngine.Debug.LogWarning("AddItem：Pack == null！");
			return false;
		}
		if (iItem.detail == null)
		{
			UnityEngine.Debug.LogWarning("AddItem：iItem.detail == null！ItemId = " + iItem.itemId);
			return false;
		}
		TeldatiaDebug.Log("道具" + iItem.detail.name + ": " + iItem.amount);
		// Merging is by pack id. An existing pack has the amount added and then capped, so with
		// limit 99, a held 90 plus 20 becomes 99; the surplus is dropped and the call still
		// returns true.
		Pack pack = Find(iItem.id);
		if (pack != null)
		{
			pack.amount += iItem.amount;
			if (pack.amount > pack.detail.limit)
			{
				pack.amount = pack.detail.limit;
			}
		}
		else
		{
			// The list receives the result of CopyNewPack rather than iItem itself, and that
			// result is capped the same way as a merge.
			Pack newPack = iItem.CopyNewPack();
			if (newPack.detail == null)
			{
				return false;
			}
			if (newPack.amount > newPack.detail.limit)
			{
				newPack.amount = newPack.detail.limit;
			}
			items.Add(newPack);
			// A new tag is raised only for a newly created pack that has a positive amount, and
			// only when checkNew is true; the tag list is saved immediately.
			if (checkNew && !newItemIds.Contains(newPack.itemId) && newPack.amount > 0)
			{
				newItemIds.Add(newPack.itemId);
				TeldatiaModuleManager.playerPrefsModule.SetLongArray("NEW_ITEM_LIST", true, newItemIds.ToArray());
			}
		}
		return true;
	}

	public bool AddItem(long itemId, int amount)
	{
		// The pack from FindByItemId (the placeholder with pack id -1 when the item is not held)
		// supplies the item id. Its amount is replaced by the argument, and it goes through
		// AddItem with checkNew false, so no new tag is raised.
		Pack pack = FindByItemId(itemId).CopyNewPack();
		if (pack == null)
		{
			return false;
		}
		pack.amount = amount;
		return AddItem(pack, checkNew: false);
	}

	public bool AddItems(IList<Pack> iItems, bool checkNew = true)
	{
		// Each result from AddItem is ignored; this always returns true.
		foreach (Pack iItem in iItems)
		{
			AddItem(iItem, checkNew);
		}
		return true;
	}

	public bool InitBag(IList<Pack> iItems)
	{
		// The list is cleared and refilled with checkNew false, so a server snapshot raises no new
		// tags. The cached currency properties are then reassigned from the rebuilt list, so they
		// point at the packs of this snapshot.
		items.Clear();
		foreach (Pack iItem in iItems)
		{
			AddItem(iItem, checkNew: false);
		}
		itemMoney = FindByItemId(Constants.ItemId.MONEY);
		itemEcoin = FindByItemId(Constants.ItemId.SHOP_COIN);
		itemAp = FindByItemId(Constants.ItemId.ACTION_POINT);
		itemArenaPoint = FindByItemId(Constants.ItemId.PVP_COIN);
		itemFriendPoint = FindByItemId(Constants.ItemId.FRIEND_POINT);
		itemHonor = FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_HONOR));
		itemTrial = FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_TRIAL));
		itemPurify = FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_PURIFY));
		clover = FindByItemId(Constants.ItemId.CLOVER);
		itemInfiniteTicket = FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_IP));
		itemCobattleTicket = FindByItemId(Constants.ItemId.CobattleTicketItem);
		itemCobattleSupportTicket = FindByItemId(Constants.ItemId.CobattleSupportTicketItem);
		return true;
	}

	public bool RemoveItem(Pack iItem)
	{
		// Removes by the pack's id, using its amount as the quantity to take.
		return RemoveItem(iItem.id, iItem.amount);
	}

	public bool RemoveItem(long packId, int amount)
	{
		Pack pack = Find(packId);
		if (pack == null)
		{
			TeldatiaDebug.LogError($"RemoveItem packId {packId} not exist.");
			return false;
		}
		// An amount short of the request fails and leaves the pack unchanged. Example: held 3,
		// remove 5 gives false. Held 5, remove 5 leaves 0, which drops the pack unless it is
		// always-exist and clears any new tag for its detail.id.
		if (pack.amount < amount)
		{
			TeldatiaDebug.LogError($"RemoveItem {packId}( pack id {pack.id} ) not enough.");
			return false;
		}
		pack.amount -= amount;
		if (pack.amount <= 0)
		{
			if (!IsAlwaysExistItem(pack.itemId))
			{
				items.Remove(pack);
			}
			if (newItemIds.Contains(pack.detail.id))
			{
				newItemIds.Remove(pack.detail.id);
				TeldatiaModuleManager.playerPrefsModule.SetLongArray("NEW_ITEM_LIST", true, newItemIds.ToArray());
			}
		}
		return true;
	}

	public bool RemoveItemByItemId(long itemId, int amount)
	{
		Pack pack = FindByItemId(itemId);
		// FindByItemId never returns null, so this rejects an item that is not held (the
		// placeholder has amount 0) or an empty pack before RemoveItem is reached.
		if (pack == null || pack.amount <= 0)
		{
			TeldatiaDebug.LogError($"RemoveItem itemId {itemId} not exist.");
			return false;
		}
		return RemoveItem(pack.id, amount);
	}

	public void RemoveNewTag(long itemId = -1L)
	{
		if (newItemIds != null)
		{
			// The default of -1 clears every tag; any other id removes just that one. Either way
			// the list is saved again.
			if (itemId == -1)
			{
				newItemIds.Clear();
			}
			else
			{
				newItemIds.Remove(itemId);
			}
			TeldatiaModuleManager.playerPrefsModule.SetLongArray("NEW_ITEM_LIST", true, newItemIds.ToArray());
		}
	}

	public bool IsItemFull(long itemId)
	{
		// An item that is not held is never full, and equipment, treasure and holy-treasure types
		// never are. Otherwise full means amount >= limit: with limit 99, an amount of 99 is full.
		Pack pack = items.FirstOrDefault((Pack x) => x.itemId.Equals(itemId));
		if (pack == null)
		{
			return false;
		}
		if (pack.detail.type == (int)Constants.ItemType.EQUIPMENT || pack.detail.type == (int)Constants.ItemType.TREASURE || pack.detail.type == (int)Constants.ItemType.HOLY_TREASURE)
		{
			return false;
		}
		return pack.amount >= pack.detail.limit;
	}

	public IList<Pack> IsAddItemsFull(IList<MailAttachment> items)
	{
		List<Pack> fullPacks = new List<Pack>();
		foreach (MailAttachment item in items)
		{
			Pack pack = FindByItemId(item.itemId);
			if (pack.detail.type == (int)Constants.ItemType.EQUIPMENT || pack.detail.type == (int)Constants.ItemType.TREASURE || pack.detail.type == (int)Constants.ItemType.HOLY_TREASURE)
			{
				continue;
			}
			// Only held packs (id != -1) are checked. Example: held 95, limit 99, attachment 5
			// gives 100 > 99, so the pack is returned as one that would overflow.
			if (pack.id != -1 && pack.amount + item.amount > pack.detail.limit)
			{
				fullPacks.Add(pack);
			}
		}
		return fullPacks;
	}

	/// <summary>
	/// Adds up the amounts, not the entries, of attachments whose ItemData type is EQUIPMENT;
	/// attachments whose item id has no ItemData are skipped.
	/// </summary>
	public int haveEquipmentCount(IList<MailAttachment> items)
	{
		int equipmentCount = 0;
		foreach (MailAttachment item in items)
		{
			ItemData itemDataById = GetItemDataById(item.itemId);
			if (itemDataById != null && itemDataById.type == (int)Constants.ItemType.EQUIPMENT)
			{
				equipmentCount += item.amount;
			}
		}
		return equipmentCount;
	}

	public void RemoveItemByPackID(int iPackID_)
	{
		// Removes only the first pack with that id and leaves new tags untouched; an id that is
		// not found does nothing.
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].id == iPackID_)
			{
				items.Remove(items[i]);
				break;
			}
		}
	}

	/// <summary>
	/// The argument is used as a pack id through Find. Unlike RemoveItem, a short or missing pack
	/// is only logged, and the caller gets no result.
	/// </summary>
	public void DecreaseItemAmount(int iPackIdx_, int iDecAmount_ = 1)
	{
		Pack pack = Find(iPackIdx_);
		if (pack != null)
		{
			if (pack.amount < iDecAmount_)
			{
				TeldatiaDebug.Log("現有數量少於扣除數量!!!!");
				return;
			}
			pack.amount -= iDecAmount_;
			RemoteAmountEqualsZero(pack);
		}
		else
		{
			TeldatiaDebug.Log("沒這個道具 : " + iPackIdx_ + "!!!!");
		}
	}

	/// <summary>
	/// Returns the highest pack id in the bag, or 0 when the bag is empty or holds no positive id.
	/// </summary>
	public int GetCurrentMaxIdx()
	{
		int maxId = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].id > maxId)
			{
				maxId = items[i].id;
			}
		}
		return maxId;
	}

	private void RemoteAmountEqualsZero(Pack pack)
	{
		if (!IsAlwaysExistItem(pack.itemId) && pack.amount <= 0)
		{
			RemoveItemByPackID(pack.id);
		}
	}

	private bool IsAlwaysExistItem(long itemId)
	{
		// Item ids whose packs stay in the bag at zero amount. itemHonor and itemTrial are cached
		// by InitBag but are not in this set, so their packs are removed at zero.
		if (itemId == Constants.ItemId.MONEY || itemId == Constants.ItemId.SHOP_COIN || itemId == Constants.ItemId.ACTION_POINT || itemId == Constants.ItemId.FRIEND_POINT || itemId == Constants.ItemId.CobattleTicketItem || itemId == Constants.ItemId.CobattleSupportTicketItem || itemId == Constants.ItemId.PVP_COIN || itemId == Constants.ItemId.INFINITE_TICKET || itemId == ParameterData.Find(ParameterEnum.COIN_ID_PURIFY) || itemId == ParameterData.Find(ParameterEnum.POINT_ID_IP))
		{
			return true;
		}
		return false;
	}

	public void UseItemSuccess(Pack usedItem, UseItemPacketRes resPacket)
	{
		// Applies the client-side effect of an item use the server has accepted. Effect 6 adds
		// value × amount of LP_ITEM_ID, so value 10 and amount 3 give 30, and then removes the
		// used item. Effects 10, 11, 19, 20 and 21 only add the returned packs; 12 also adds
		// experience and 22 also adds to the league Foundation. Effect 18 applies the acquisition,
		// 23 applies it and then removes the used item, and every other effect just removes the
		// used item.
		switch (usedItem.detail.effect)
		{
		case 6:
			AddItem(Constants.ItemId.LP_ITEM_ID, usedItem.detail.value * usedItem.amount);
			RemoveItemByItemId(usedItem.detail.id, usedItem.amount);
			break;
		case 10:
			AddItems(resPacket.items.packs, checkNew: false);
			break;
		case 11:
			AddItems(resPacket.items.packs, checkNew: false);
			break;
		case 12:
			AddItems(resPacket.items.packs, checkNew: false);
			dataModule.playerService.AddExp(usedItem.detail.value * usedItem.amount);
			break;
		case 18:
			AddAcquisition(resPacket.items);
			break;
		case 19:
			AddItems(resPacket.items.packs, checkNew: false);
			break;
		case 20:
			AddItems(resPacket.items.packs, checkNew: false);
			break;
		case 21:
			AddItems(resPacket.items.packs, checkNew: false);
			break;
		case 22:
			AddItems(resPacket.items.packs, checkNew: false);
			TeldatiaModuleManager.dataModule.leagueService.Foundation += usedItem.detail.value * usedItem.amount;
			break;
		case 23:
			AddAcquisition(resPacket.items);
			RemoveItemByItemId(usedItem.detail.id, usedItem.amount);
			break;
		default:
			RemoveItemByItemId(usedItem.detail.id, usedItem.amount);
			break;
		}
	}

	public void UseItemPacket(Pack usedItem, Action<UseItemPacketRes> useItemRes)
	{
		UseItemPacket packet = new UseItemPacket
		{
			item = usedItem
		};
		// Inside the response the bag is updated before the caller's callback runs, so the
		// callback sees the changed bag.
		View.SendPacketToServer(packet, delegate(UseItemPacketRes resPacket)
		{
			UseItemSuccess(usedItem, resPacket);
			if (useItemRes != null)
			{
				useItemRes(resPacket);
			}
		}, true);
	}

	public Pack itemMoney { get; protected set; }

	public Pack itemEcoin { get; protected set; }

	public Pack itemAp { get; protected set; }

	public Pack itemArenaPoint { get; protected set; }

	public Pack itemFriendPoint { get; protected set; }

	public Pack itemHonor { get; protected set; }

	public Pack itemTrial { get; protected set; }

	public Pack itemPurify { get; protected set; }

	/// <summary>
	/// Looked up on every access, unlike the properties that InitBag caches.
	/// </summary>
	public Pack storeRefreshTicket => FindByItemId(Constants.ItemId.STORE_REFRESH_TICKET);

	public Pack clover { get; protected set; }

	public Pack itemInfiniteTicket { get; protected set; }

	public Pack purifyTicket => FindByItemId(Constants.ItemId.EXPAND_TICKET);

	public Pack itemCobattleTicket { get; protected set; }

	public Pack itemCobattleSupportTicket { get; protected set; }

	public ItemData GetItemDataById(long itemId)
	{
		// Returns null when the item table is not loaded, when no entry has the id, or when the
		// lookup throws (the exception is logged).
		ItemData[] itemDatas = dataModule.LoadSourceData<ItemData>();
		if (itemDatas == null)
		{
			return null;
		}
		try
		{
			return itemDatas.FirstOrDefault((ItemData c) => c.id == itemId);
		}
		catch (Exception ex)
		{
			TeldatiaDebug.LogError("取得道具 " + itemId + " 錯誤: " + ex);
			return null;
		}
	}

	public void AddAcquisitions(List<Acquisition> acquisitionList)
	{
		// A null or empty list does nothing.
		if (acquisitionList == null || acquisitionList.Count <= 0)
		{
			return;
		}
		{
			foreach (Acquisition acquisition in acquisitionList)
			{
				AddAcquisition(acquisition);
			}
			return;
		}
	}

	public void AddAcquisition(Acquisition acq)
	{
		if (acq == null)
		{
			return;
		}
		// Packs go through AddItems with the default checkNew, so they can raise new tags.
		// Equipment, treasures and holy treasures are marked IsNew and handed to their own
		// services.
		if (acq.packs.Count > 0)
		{
			AddItems(acq.packs);
		}
		if (acq.equipments.Count > 0)
		{
			foreach (Equipment equipment in acq.equipments)
			{
				equipment.IsNew = true;
				TeldatiaModuleManager.dataModule.equipService.AddNewEquipment(equipment);
			}
		}
		if (acq.treasures.Count > 0)
		{
			foreach (Treasure treasure in acq.treasures)
			{
				treasure.IsNew = true;
				TeldatiaModuleManager.dataModule.treasureService.AddNewTreasure(treasure);
			}
		}
		if (acq.holyTreasures.Count <= 0)
		{
			return;
		}
		foreach (HolyTreasure holyTreasure in acq.holyTreasures)
		{
			holyTreasure.IsNew = true;
			TeldatiaModuleManager.dataModule.holyTreasureService.AddNewHolyTreasure(holyTreasure);
		}
	}

	public void AddPackages(List<Package> packageList)
	{
		if (packageList == null || packageList.Count <= 0)
		{
			return;
		}
		{
			foreach (Package package in packageList)
			{
				AddPackage(package);
			}
			return;
		}
	}

	public void AddPackage(Package package)
	{
		if (package == null)
		{
			return;
		}
		// The package's own acquisition is applied first, then its lucky packs when IsLucky is
		// true, then the acquisition of each activity bonus.
		AddAcquisition(package.acquisition);
		if (package.IsLucky())
		{
			AddItems(package.luckyPack);
		}
		foreach (ActivityBonus item in package.activityBonus)
		{
			AddAcquisition(item.acquisition);
		}
	}

	public void GetDoublePackage(List<Package> doublePackageList, Action<bool> resFunc)
	{
		// An empty or null list reports success through resFunc without sending a request.
		if (doublePackageList == null || doublePackageList.Count <= 0)
		{
			if (resFunc != null)
			{
				resFunc(obj: true);
			}
			return;
		}
		Action<GetDoubleRewardPacketRes> onResponse = delegate(GetDoubleRewardPacketRes getDoubleRewardPacketRes)
		{
			// A negative errorCode opens the server error window and reports false, and the bag is
			// left unchanged.
			if (getDoubleRewardPacketRes.errorCode < 0)
			{
				MessageWindow.OpenServerError(getDoubleRewardPacketRes.errorCode);
				if (resFunc != null)
				{
					resFunc(obj: false);
				}
			}
			else
			{
				// The cost is count × DOUBLE_COST in SHOP_COIN: 3 packages at a cost of 50 take
				// 150. Each pack that passes CanDoubleCheck is then added again. A package without
				// acquisition packs is skipped, lucky packs included, and activity bonuses are not
				// doubled.
				TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, doublePackageList.Count * (int)ParameterData.Find(ParameterEnum.DOUBLE_COST));
				foreach (Package doublePackage in doublePackageList)
				{
					if (doublePackage.acquisition.packs == null || doublePackage.acquisition.packs.Count <= 0)
					{
						continue;
					}
					foreach (Pack pack in doublePackage.acquisition.packs)
					{
						if (pack.CanDoubleCheck())
						{
							AddItem(pack);
						}
					}
					if (doublePackage.IsLucky())
					{
						for (int i = 0; i < doublePackage.luckyPack.Count; i++)
						{
							if (doublePackage.luckyPack[i].CanDoubleCheck())
							{
								AddItem(doublePackage.luckyPack[i]);
							}
						}
					}
				}
				if (resFunc != null)
				{
					resFunc(obj: true);
				}
			}
		};
		GetDoubleRewardPacket packet = new GetDoubleRewardPacket();
		// The request carries only the package ids; the amounts added come from the local package
		// data.
		packet.packageIds.AddRange(from x in doublePackageList
			select x.packageId);
		View.SendPacketToServer(packet, onResponse, true);
	}

	public bool SetBagSystemHint()
	{
		// Returns true when the bag holds at least one usable EFFECT item. An item with value2 ==
		// 0 counts on its own; one with value2 != 0 counts only if item value2 is held with a
		// positive amount. Example: 2 plain items, plus 3 keyed items of which 1 lacks its key,
		// gives 2 + 2 = 4, so the result is true.
		List<Pack> plainItems = items.FindAll((Pack x) => x.detail.type == (int)Constants.ItemType.EFFECT && x.detail.value2 == 0 && x.amount > 0);
		List<Pack> keyedItems = items.FindAll((Pack x) => x.detail.type == (int)Constants.ItemType.EFFECT && x.detail.value2 != 0 && x.amount > 0);
		int missingKeyCount = 0;
		foreach (Pack item in keyedItems)
		{
			Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(item.detail.value2);
			if (pack.amount <= 0)
			{
				missingKeyCount++;
			}
		}
		if (plainItems.Count + (keyedItems.Count - missingKeyCount) > 0)
		{
			return true;
		}
		return false;
	}
}
