/*
 * Handles paid purchases of money, AP, infinite tickets, arena points and cobattle tickets, each
 * priced and sized by rows of a table loaded through dataModule. For each kind a Check…Rule method
 * tests the per-kind purchase counter against the player's vip allowance, looks up the table row
 * and checks the coin balance, returning 0 or a negative code; the matching Buy… method sends a
 * packet and, when the reply's errorCode is 0, removes the cost from the bag and adds the bought
 * amount. The counter properties are the state the two sides share: checks read them and reply
 * handlers write them, either from a server-reported count or by incrementing. The buy methods
 * dereference the table row without a null test, so the check is meant to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Constants;
using Packet;


public class BuyItemService : ServiceBase, IBuyItemService
{
    #region IService implementation

    /// <summary>
    /// Besides gating purchases, this counter picks the AP price row: GetBuyApData() with no
    /// argument reads the row whose id is BuyApCount + 1.
    /// </summary>
    public int BuyApCount { get; set; }
    /// <summary>
    /// Compared with vipData.buyMoneyCount in CheckBuyMoneyRule and overwritten with the server's
    /// buyMoneyTime after a zero-error reply.
    /// </summary>
    public int BuyMoneyCount { get; set; }
    /// <summary>
    /// Incremented by one on each successful reply instead of being taken from the server.
    /// </summary>
    public int BuyInfiniteTicketCount { get; set; }
    public int BuyArenaPointCount { get; set; }
    /// <summary>
    /// Like the infinite ticket counter, this is raised locally by one per successful purchase.
    /// </summary>
    public int BuyCobattleTicketCount { get; set; }


    #region buymoney

    /// <summary>
    /// Loads the whole table on every call; GetBuyMoneyDataById then scans it and yields null when
    /// no row has the id.
    /// </summary>
    public List<BuyMoneyData> GetBuyMoneyDataList()
    {
        return dataModule.LoadSourceData<BuyMoneyData>().ToList();
    }

    public BuyMoneyData GetBuyMoneyDataById(long id)
    {
        return GetBuyMoneyDataList().FirstOrDefault(x => x.id == id);
    }


    #region Network

    /// <summary>
    /// A buyId of -1 returns at once: no packet is sent and the callback is never called.
    /// </summary>
    public void BuyMoneyByIndex(long buyId, Action<BuyMoneyPacketRes> callback)
    {
        if (buyId == -1)
        {
            return;
        }

        // send the packet
        var packet = new BuyMoneyPacket { Id = buyId };
        // read the reward
        var buyData = GetBuyMoneyDataById(buyId);
        // reward info
        var buyItem = dataModule.bagService.FindByItemId(ItemId.MONEY);
        // this time buy how  many ? 
        var addAmount = buyData.money + buyData.plusMoney;

        // The reply handler checks the server's new money total against the bag amount plus
        // addAmount before touching the bag.
        View.SendPacketToServer<BuyMoneyPacketRes>(packet, (resPacket) =>
        {
            if (resPacket.errorCode == 0)
            {
                // Worked case with limit 1000 and addAmount 200: a bag of 500 gives 700, so the
                // server must report exactly 700; a bag of 900 would give 1100, so the else branch
                // accepts only a reported 1000, the cap.
                if (buyItem.amount + addAmount <= buyItem.detail.limit)
                {
                    if (buyItem.amount + addAmount == resPacket.moneyAmount.amount)
                    {
                        // buy success 
                        TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.shopCoin);
                        TeldatiaModuleManager.dataModule.bagService.AddItem(resPacket.moneyAmount.itemId, addAmount);
                    }
                    else
                    {
                        // On a mismatch the bag is left as it is and the reply's errorCode is
                        // rewritten so the callback sees a failure.
                        resPacket.errorCode = -300201;
                        // buy error 
                    }
                }
                else
                {
                    if (buyItem.detail.limit == resPacket.moneyAmount.amount)
                    {
                        // buy success 
                        TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.shopCoin);
                        TeldatiaModuleManager.dataModule.bagService.AddItem(resPacket.moneyAmount.itemId, addAmount);
                    }
                    else
                    {
						resPacket.errorCode = -300201;
                        // buy error 
                    }
                }

                // Runs for every reply the server accepted, including ones rewritten to -300201
                // above.
                this.BuyMoneyCount = resPacket.buyMoneyTime;
            }

            // The callback receives every reply, failed ones included.
            if (callback != null)
            {
                callback(resPacket);
            }
        }, true);

    }

    #endregion

    /// <summary>
    /// Returns the first failing test in this order: vip count reached (-300203), no table row
    /// (-300201), too few shop coins (-300202); 0 when all pass.
    /// </summary>
    public int CheckBuyMoneyRule(long buyId)
    {
        // check vip info
        if (this.BuyMoneyCount >= TeldatiaModuleManager.dataModule.playerService.vipData.buyMoneyCount)
        {
            return -300203;
        }

        // check data soruce
        var buyData = GetBuyMoneyDataById(buyId);

        if (buyData == null)
        {
            return -300201;
        }

        // check the player coin 
        Pack buyItem = null;

        buyItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ItemId.SHOP_COIN);

        if (buyItem.amount < buyData.shopCoin)
        {
            return -300202;
        }

        return 0;
    }

    #endregion

	#region buyAp

    /// <summary>
    /// With the default -1 the next purchase's row is chosen, e.g. BuyApCount 2 selects row 3; any
    /// other value selects that id directly. Null if no row matches.
    /// </summary>
    public BuyApData GetBuyApData(int count = -1)
    {
        var data = count == -1 ? dataModule.LoadSourceData<BuyApData>().FirstOrDefault(x => x.id == this.BuyApCount + 1) : dataModule.LoadSourceData<BuyApData>().FirstOrDefault(x => x.id == count);
        return data;
    }

    
	public void BuyApPacket(Action<BuyApPacketRes> callback)
	{
        var packet = new BuyApPacket();
        View.SendPacketToServer<BuyApPacketRes>(packet, (resPacket) =>
        {
            if (resPacket.errorCode == 0)
            {
                // Read before BuyApCount is updated below, so this still selects the row of the
                // purchase just made.
                var buyData = GetBuyApData();
                var packApData = dataModule.bagService.FindByItemId(resPacket.apAmount.itemId);
                // The copy only carries the AP amount to add; the bag entry itself keeps its
                // current amount for the comparisons.
                var newItemData = packApData.CopyNewPack();
                newItemData.amount = buyData.getAp;

                 // Every branch here removes the cost and adds AP; they differ only in how much.
                 // Example with bag 50, getAp 30, limit 100: a server total of 80 adds 30, a total
                 // of 75 adds 75 - 50 = 25.
                 if (newItemData.amount + packApData.amount <= packApData.detail.limit)
                {
                    if (newItemData.amount + packApData.amount == resPacket.apAmount.amount)
                    {
                        dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.costShopCoin);
                        dataModule.bagService.AddItem(resPacket.apAmount.itemId, newItemData.amount);
                    }
                    else
                    {
                        dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.costShopCoin);
                        dataModule.bagService.AddItem(resPacket.apAmount.itemId, resPacket.apAmount.amount - packApData.amount);
                    }
                }
                else
                {
                    // Over the cap, getAp is added in full only when the server reports exactly
                    // the limit; otherwise the gap between the server total and the bag is added.
                    if (resPacket.apAmount.amount == packApData.detail.limit)
                    {
                        dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.costShopCoin);
                        dataModule.bagService.AddItem(resPacket.apAmount.itemId, newItemData.amount);
                    }
                    else
                    {
                        dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.costShopCoin);
                        dataModule.bagService.AddItem(resPacket.apAmount.itemId, resPacket.apAmount.amount - packApData.amount);
                    }
                }

                this.BuyApCount = resPacket.buyApTime;
            }

            if (callback != null)
            {
                callback(resPacket);
            }
        }, true);
	}

	/// <summary>
	/// Same order of tests as the money check, with codes -300603, -300601 and -300602, priced from
	/// the next row by BuyApCount.
	/// </summary>
	public int CheckBuyApRule()
	{
        // check vip info
        if (this.BuyApCount >= TeldatiaModuleManager.dataModule.playerService.vipData.buyAPCount)
        {
            return -300603;
        }
        // check data soruce
        var buyData = GetBuyApData();

        if (buyData == null)
        {
            return -300601;
        }

        // check the player coin 
        Pack buyItem = null;

        buyItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ItemId.SHOP_COIN);

        if (buyItem.amount < buyData.costShopCoin)
        {
            return -300602;
        }

        return 0;
	}

	#endregion

	#region buyInfiniteTicket

    public List<InfiniteBuyData> GetBuyInfiniteTicketDataList()
    {
        return dataModule.LoadSourceData<InfiniteBuyData>().ToList();
    }

    public InfiniteBuyData GetBuyInfiniteTicketDataById(long id)
    {
        return GetBuyInfiniteTicketDataList().FirstOrDefault(x => x.id == id);
    }

	/// <summary>
	/// The coin balance here is read from bagService.itemEcoin rather than looked up by item id.
	/// </summary>
	public int CheckBuyInfiniteTicketRule(long buyId)
	{
		// check vip info
		if (this.BuyInfiniteTicketCount >= TeldatiaModuleManager.dataModule.playerService.vipData.buyInfiniteTicketCount) 
		{
			return -300203;
		}

		// check data soruce
		var buyData = GetBuyInfiniteTicketDataById(buyId);

		if (buyData == null) 
		{
			return -300201;
		}

		// check the player coin 
		if (TeldatiaModuleManager.dataModule.bagService.itemEcoin.amount < buyData.costShopCoin) 
		{
			return -300202;
		}

		return 0;
	}

    /// <summary>
    /// A buyId of -1 returns without sending or calling back.
    /// </summary>
    public void BuyInfiniteTicketByIndex(int buyId, Action<InfiniteBuyTiekctPacketRes> callback)
    {
        if (buyId == -1)
        {
            return;
        }

        // send the packet
        var packet = new InfiniteBuyTiekctPacket { id = buyId };
        // read the reward
        var buyData = GetBuyInfiniteTicketDataById(buyId);
        // reward info
        var buyItem = dataModule.bagService.itemInfiniteTicket;
        // this time buy how  many ? 
        var addAmount = buyData.ticket + buyData.plusTicket;

        View.SendPacketToServer<InfiniteBuyTiekctPacketRes>(packet, (resPacket) =>
        {
            // No comparison with the server's ticket amount: on success addAmount is added and the
            // cost is removed from the item id that ParameterData gives for COIN_ID_DIAMOND.
            if (resPacket.errorCode == 0)
            {
				// buy success 
				TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ParameterData.Find(ParameterEnum.COIN_ID_DIAMOND), buyData.costShopCoin);
				TeldatiaModuleManager.dataModule.bagService.AddItem(resPacket.ticket.itemId, addAmount);
                this.BuyInfiniteTicketCount++;
            }

            if (callback != null)
            {
                callback(resPacket);
            }
        }, true);

    }

	#endregion

	#region 购买6v6 竞技场次数

	public List<BuyBpData> GetBuyBpDataList()
	{
		return dataModule.LoadSourceData<BuyBpData>().ToList();
	}

	public BuyBpData GetBuyBpDataById(long id)
	{
		return GetBuyBpDataList().FirstOrDefault(x => x.id == id);
	}

	/// <summary>
	/// Arena point purchase; -1 again returns without sending or calling back.
	/// </summary>
	public void BuyBpByIndex(long buyId, Action<BuyBpPacketRes> callback)
    {
        if (buyId == -1)
        {
            return;
        }

        // send the packet
        var packet = new BuyBpPacket { Id = buyId };
        // read the reward
        var buyData = GetBuyBpDataById(buyId);
        // reward info
        var buyItem = dataModule.bagService.itemArenaPoint;
        // this time buy how  many ? 
        var addAmount = buyData.bp + buyData.plusBp;

        View.SendPacketToServer<BuyBpPacketRes>(packet, (resPacket) =>
        {
            // The bag is credited with addAmount from the table, not with the amount in the reply.
            if (resPacket.errorCode == 0)
            {
                // buy success 
                TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ItemId.SHOP_COIN, buyData.shopCoin);
                TeldatiaModuleManager.dataModule.bagService.AddItem(resPacket.BpAmount.itemId, addAmount);

                this.BuyArenaPointCount = resPacket.buyBpTime;

                // Called after the counter is updated so the arena hint reflects the new purchase
                // count.
                dataModule.arenaService.CheckHomepageHint();
            }

            if (callback != null)
            {
                callback(resPacket);
            }
        }, true);

    }

	/// <summary>
	/// Same order of tests and codes as the money check, using the arena point allowance and shop
	/// coin balance.
	/// </summary>
	public int CheckBuyBpRule(long buyId)
	{
		// check vip info
		if (this.BuyArenaPointCount >= TeldatiaModuleManager.dataModule.playerService.vipData.buyArenaPointCount) 
		{
			return -300203;
		}

		// check data soruce
		var buyData = GetBuyBpDataById(buyId);

		if (buyData == null) 
		{
			return -300201;
		}

		// check the player coin 
		Pack buyItem = null;

		buyItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ItemId.SHOP_COIN);

		if (buyItem.amount < buyData.shopCoin) 
		{
			return -300202;
		}

		return 0;
	}

	#endregion
	#region buycp

	/// <summary>
	/// Reads the table directly each call; null when no row has the id.
	/// </summary>
	public BuyCpData GetBuyCpDataById(long id)
	{
		return dataModule.LoadSourceData<BuyCpData>().FirstOrDefault(x => x.id == id);
	}

	/// <summary>
	/// Like the infinite ticket check, the coin balance comes from bagService.itemEcoin.
	/// </summary>
	public int CheckBuyCpRule(long buyId)
	{
		// check vip info
		if (this.BuyCobattleTicketCount >= TeldatiaModuleManager.dataModule.playerService.vipData.cooperationBuyTicketCount) 
		{
			return -300203;
		}
		// check data soruce
		var buyData = GetBuyCpDataById(buyId);

		if (buyData == null) 
		{
			return -300201;
		}

		// check the player coin 
		if (TeldatiaModuleManager.dataModule.bagService.itemEcoin.amount < buyData.shopCoin) 
		{
			return -300202;
		}

		return 0;
	}

	/// <summary>
	/// The amount added is the row's cp plus its plusBp field.
	/// </summary>
	public void BuyCpByIndex(int buyId, Action<BuyCpPacketRes> callback)
	{
        if (buyId == -1)
        {
            return;
        }

        // send the packet
        var packet = new BuyCpPacket { Id = buyId };
        // read the reward
        var buyData = GetBuyCpDataById(buyId);
        // reward info
        var buyItem = dataModule.bagService.itemInfiniteTicket;
        // this time buy how  many ? 
        var addAmount = buyData.cp + buyData.plusBp;

        View.SendPacketToServer<BuyCpPacketRes>(packet, (resPacket) =>
        {
            // On success the cost is taken from the COIN_ID_DIAMOND item and the counter is raised
            // by one.
            if (resPacket.errorCode == 0)
            {
				// buy success 
				TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(ParameterData.Find(ParameterEnum.COIN_ID_DIAMOND), buyData.shopCoin);
				TeldatiaModuleManager.dataModule.bagService.AddItem(resPacket.CpAmount.itemId, addAmount);
                this.BuyCobattleTicketCount++;
            }

            if (callback != null)
            {
                callback(resPacket);
            }
        }, true);

    }
	#endregion

	#endregion
}
