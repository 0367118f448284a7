/*
 * Client-side state and server calls for the angel-eye grid map: choosing a country, loading grid
 * data, starting and finishing cleansing, collecting rewards, and fighting a boss on a grid. Most
 * public methods are coroutines with the same shape: send a packet, yield one frame at a time
 * until the response callback clears a local flag, report errors through the error window, then
 * update local state. The grid list, the finished-grid index list and the counter-module timers
 * are kept in step by AddAngelEyeTimer, RemoveFinishGrid and MergeAngelEyeGrid. Boss calls share
 * bossIndex and bossBattleId, so GetBossHP must run before StartBossBattle, and StartBossBattle
 * before BossBattleFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

public class AngelEyeService : ServiceBase , IAngelEyeService{
    /// <summary>
    /// Grid types as the integers sent by the server; AngelEyeGrid.type holds these values as an
    /// int, so every comparison casts the enum member.
    /// </summary>
    public enum AngelEyeGridType{
        None = 0,               // under fog, not opened yet
        Cleansing = 1,
        Clear = 2,
        GoldChest=3,
        Gift = 4,
        Monster =5,
        Mine_Money=6,
        Mine_ShopCoin=7,
        Money=8,
        None_Event = 9,         // cleansed with nothing found
    }

    /// <summary>
    /// A CountryData whose angelEyeLockStatus equals this value is listed by GetOpenCountryrList.
    /// </summary>
    const int ANGELEYE_COUNTRY_LOCK_STATUS_OPEN = 1;

    /// <summary>
    /// Id of the chosen country; -1 is treated by InitGetGridData, IsCanClearsingNow and
    /// IsPartnersIdle as having no map.
    /// </summary>
    long selectCountry = 0;
    /// <summary>
    /// Grid data by grid index; null means not yet fetched, which makes GetGridData ask the server
    /// and makes the status checks return false.
    /// </summary>
    List<AngelEyeGrid> angelEyeGridList = null;
    /// <summary>
    /// Indexes of grids whose timer has run out, with no duplicates; its count drives
    /// FinishGridCount and CheckAngelEyeHint.
    /// </summary>
    List<int> finishGridList = new List<int>();
    /// <summary>
    /// Outcome of the most recent request made by any method here, read through GetResponse; each
    /// call overwrites it.
    /// </summary>
    bool responseSuccess = false; 

    public bool IsOpeningAngelEye { get; set; }

    public long GetSelectCountry(){
        return selectCountry;
    }

    /// <summary>
    /// Linear search by grid index; returns null both when the list is not loaded and when no grid
    /// has that index.
    /// </summary>
    public AngelEyeGrid GetAngelEyeGrid(int index){
        if(angelEyeGridList == null) return null; 
        return angelEyeGridList.FirstOrDefault( x => x.index.Equals(index) );
    }

    /// <summary>
    /// On Cleansing grids the id field holds the partner sent to cleanse it (StartCleansing sets it
    /// so), so this yields the partners currently busy.
    /// </summary>
    public List<long> GetCleansingPartnerList(){
        if(angelEyeGridList == null) return null;

        return angelEyeGridList.Where(x=> x.type.Equals((int)AngelEyeGridType.Cleansing)).Select(x=> x.id).ToList();
    }

    /// <summary>
    /// Returns false when grid data is not loaded, so every partner counts as free before the first
    /// fetch.
    /// </summary>
    public bool GetCleansingPartnerStatus(long _partnerId){
        var cleansingPatnerIdList = GetCleansingPartnerList();
        return cleansingPatnerIdList == null?false:cleansingPatnerIdList.Contains(_partnerId);
    }

	/// <summary>
	/// Reads all source CountryData rows each call and keeps those marked open for this feature.
	/// </summary>
	public List<CountryData> GetOpenCountryrList(){
		return TeldatiaModuleManager.dataModule.LoadSourceData<CountryData>().Where(x => x.angelEyeLockStatus.Equals(ANGELEYE_COUNTRY_LOCK_STATUS_OPEN)).ToList();
    }

    /// <summary>
    /// Boss state set by GetBossHP and used by StartBossBattle and BossBattleFinish; GetBossHP
    /// resets all three to -1 before applying a result.
    /// </summary>
    int bossIndex = 0;
    long bossHP = 0; 
    long bossBattleId = 0;
    public long GetBossHP()
    {
        return bossHP;
    }

    /// <summary>
    /// Takes the country from the init packet and starts timers for grids with a running clock, but
    /// leaves angelEyeGridList untouched, so GetGridData still fetches the full list later.
    /// </summary>
    public void AngelEyeInit(AngelEyeInitPacket angelEyeInitPacket)
    {
        selectCountry = angelEyeInitPacket.countryId;
        if (angelEyeInitPacket.gridDatas.Count>0)
        {
            foreach (var angelEyeGrid in angelEyeInitPacket.gridDatas)
            {
                if (angelEyeGrid.type.Equals((int)AngelEyeGridType.Cleansing)
					|| angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_Money)
					|| angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_ShopCoin))
                {
                    AddAngelEyeTimer(angelEyeGrid.time, angelEyeGrid.index);
                }       
            }
        }
    }

    /// <summary>
    /// selectCountry is written only after the server accepts the choice; on an error the previous
    /// country stays selected.
    /// </summary>
    public IEnumerator SelectCountry(long _countryId){
        bool isSendToServer = true;
        AngelEyeSelectCountryPacket angelEyeSelectCountryPacket = new AngelEyeSelectCountryPacket(){ countryId = _countryId };
        AngelEyeSelectCountryPacketRes angelEyeSelectCountryPacketRes = null;

        Action<AngelEyeSelectCountryPacketRes> selectCountryResponceEvent = delegate (AngelEyeSelectCountryPacketRes _angelEyeSelectCountryPacketRes){
            angelEyeSelectCountryPacketRes = _angelEyeSelectCountryPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeSelectCountryPacket, selectCountryResponceEvent, true);

        // The response callback clears this flag; each loop yields one frame so the coroutine
        // resumes once the reply has arrived.
        while( isSendToServer ){
            yield return null;
        }

        responseSuccess = angelEyeSelectCountryPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeSelectCountryPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }
        selectCountry = _countryId;
    }

    /// <summary>
    /// Fire-and-forget version of GetGridData: it returns at once and applies the reply inside the
    /// callback, and it always refetches, even if data is already loaded.
    /// </summary>
    public void InitGetGridData()
    {
		// With no country chosen there is no map, so no request is sent.
		if (selectCountry == -1)
		{
			return;
		}

        AngelEyeGetGridPacketRes angelEyeGetGridPacketRes = null;

        Action<AngelEyeGetGridPacketRes> getGridResponceEvent = delegate (AngelEyeGetGridPacketRes _angelEyeGetGridPacketRes){
            angelEyeGetGridPacketRes = _angelEyeGetGridPacketRes;
            responseSuccess = angelEyeGetGridPacketRes.errorCode >= 0;
            if (!responseSuccess)
            {
                NewMessageWindow.ErrorCode(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    angelEyeGetGridPacketRes.errorCode,
                    false,
                    null
                );
                return;
            }
            // Finish state is rebuilt from scratch: AddAngelEyeTimer below puts back every grid
            // whose time has already passed.
            ClearFinishGrid();

            // Only Cleansing and mine grids carry a running clock; other types need no timer.
            List<AngelEyeGrid> newGridData = angelEyeGetGridPacketRes.gridDatas
                .Where(
                x => x.type.Equals((int)AngelEyeGridType.Cleansing) 
				|| x.type.Equals((int)AngelEyeGridType.Mine_Money) 
				|| x.type.Equals((int)AngelEyeGridType.Mine_ShopCoin)
                ).ToList();
            foreach( AngelEyeGrid _angelEyeGrid in newGridData ){
                AddAngelEyeTimer(_angelEyeGrid.time,_angelEyeGrid.index);
            }
            // The server list replaces the local one wholesale, dropping any grids merged in
            // earlier.
            angelEyeGridList = angelEyeGetGridPacketRes.gridDatas;
        }; 
        View.SendPacketToServer(new AngelEyeGetGridPacket(), getGridResponceEvent, false);
    }

    /// <summary>
    /// Cached: once the list is loaded this ends immediately; AngelEyeReorganizeData clears the
    /// list to force a refetch.
    /// </summary>
    public IEnumerator GetGridData(){
        if( angelEyeGridList != null) yield break;

        bool isSendToServer = true;
        AngelEyeGetGridPacketRes angelEyeGetGridPacketRes = null;
        Action<AngelEyeGetGridPacketRes> getGridResponceEvent = delegate (AngelEyeGetGridPacketRes _angelEyeGetGridPacketRes){
            angelEyeGetGridPacketRes = _angelEyeGetGridPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer(new AngelEyeGetGridPacket(), getGridResponceEvent, false);

        while( isSendToServer ){
            yield return null;
        }

        responseSuccess = angelEyeGetGridPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeGetGridPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }
        // Same update as the InitGetGridData callback: clear finished indexes, restart timers for
        // Cleansing and mine grids, then replace the list.
        ClearFinishGrid();
        var newGridData = angelEyeGetGridPacketRes.gridDatas.Where(x => x.type.Equals((int)AngelEyeGridType.Cleansing) 
			|| x.type.Equals((int)AngelEyeGridType.Mine_Money) || x.type.Equals((int)AngelEyeGridType.Mine_ShopCoin)).ToList();
        foreach( AngelEyeGrid _a in newGridData){
            AddAngelEyeTimer(_a.time,_a.index);
        }
        angelEyeGridList = angelEyeGetGridPacketRes.gridDatas;
    }

    /// <summary>
    /// Sends one partner to cleanse one grid, then records the grid locally as Cleansing with the
    /// partner's id and the server's finish time.
    /// </summary>
    public IEnumerator StartCleansing(int _index, long _partnerId){
        bool isSendToServer = true;
        AngelEyeStartPacket angelEyeStartPacket = new AngelEyeStartPacket(){ 
            index = _index,
            partnerId = _partnerId
        };
        AngelEyeStartPacketRes angelEyeStartPacketRes = null;

        Action<AngelEyeStartPacketRes> startResponceEvent = delegate (AngelEyeStartPacketRes _angelEyeStartPacketRes){
            angelEyeStartPacketRes = _angelEyeStartPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeStartPacket, startResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        responseSuccess = angelEyeStartPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeStartPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }
        // The timer first drops the index from the finished list, then either counts down or marks
        // it finished at once if the finish time has already passed.
        AddAngelEyeTimer(angelEyeStartPacketRes.finishTime,_index);
        AngelEyeGrid angelEyeGrid = new AngelEyeGrid();
        angelEyeGrid.id = _partnerId;
        angelEyeGrid.index = _index;
        angelEyeGrid.time = angelEyeStartPacketRes.finishTime;
        angelEyeGrid.type = (int)AngelEyeGridType.Cleansing;
        // Replacing any existing entry for this index makes GetCleansingPartnerStatus report the
        // partner as busy from now on.
        MergeAngelEyeGrid(angelEyeGrid);
    }

    /// <summary>
    /// resFunc runs only when the server accepts; on an error the coroutine ends without calling
    /// it.
    /// </summary>
    public IEnumerator CleansingFinish(int _index,Action resFunc){
        bool isSendToServer = true;
        AngelEyeFinishPacket angelEyeFinishPacket = new AngelEyeFinishPacket(){ 
            index = _index 
        };
        AngelEyeFinishPacketRes angelEyeFinishPacketRes = null;

        Action<AngelEyeFinishPacketRes> finishResponceEvent = delegate (AngelEyeFinishPacketRes _angelEyeFinishPacketRes){
            angelEyeFinishPacketRes = _angelEyeFinishPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeFinishPacket, finishResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        responseSuccess = angelEyeFinishPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeFinishPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }
        
        // The finished marker is removed using the index echoed in the server's grid data.
        RemoveFinishGrid(angelEyeFinishPacketRes.gridData.index);

        // Mine grids produce again after finishing, so a new timer starts with the time the server
        // returned; other types stay without a timer.
        if (angelEyeFinishPacketRes.gridData.type == (int)AngelEyeGridType.Mine_Money || angelEyeFinishPacketRes.gridData.type == (int)AngelEyeGridType.Mine_ShopCoin)
        {
            AddAngelEyeTimer(angelEyeFinishPacketRes.gridData.time, angelEyeFinishPacketRes.gridData.index);
        }

        // The server's grid (its new type, id and time) replaces the local entry.
        MergeAngelEyeGrid(angelEyeFinishPacketRes.gridData);
        resFunc();
    }

    /// <summary>
    /// _type picks the cost: 0 takes costAmount cooldown tickets, 1 takes costAmount shop coins
    /// from the local bag; any other value throws after the server has already accepted and the
    /// grid has been updated.
    /// </summary>
    public IEnumerator CleansingSpeedUp(int _index, int _type, int costAmount, Action resFunc){
        bool isSendToServer = true;
        AngelEyeSpeedUpPacket angelEyeSpeedUpPacket = new AngelEyeSpeedUpPacket(){ 
            index = _index,
            type = _type
        };
        AngelEyeSpeedUpPacketRes angelEyeSpeedUpPacketRes = null;

        Action<AngelEyeSpeedUpPacketRes> speedUpPacketResResponceEvent = delegate (AngelEyeSpeedUpPacketRes _angelEyeSpeedUpPacketRes){
            angelEyeSpeedUpPacketRes = _angelEyeSpeedUpPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeSpeedUpPacket, speedUpPacketResResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        responseSuccess = angelEyeSpeedUpPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeSpeedUpPacketRes.errorCode,
                false,
                null
            );
            // Only this request closes the loading animation on failure.
            LoadingAnimation.Close();
            yield break;
        }

        // The returned time replaces the timer's target; if it is already in the past the grid is
        // marked finished straight away.
        AddAngelEyeTimer(angelEyeSpeedUpPacketRes.gridData.time,angelEyeSpeedUpPacketRes.gridData.index);
        MergeAngelEyeGrid(angelEyeSpeedUpPacketRes.gridData);
        // The local bag is reduced here to mirror what the server charged.
        if (_type == 0)
            TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.CD_CLEAR_TICKET, costAmount);
        else if (_type == 1)
            TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, costAmount);
        else
            throw new NotSupportedException("未知的消費類型" + _type);
        resFunc();
    }

    /// <summary>
    /// Collects one grid's reward; the reward package is handed to resFunc and is not added to the
    /// bag by this method.
    /// </summary>
    public IEnumerator GetCleansingReward(int _index, Action<Package> resFunc){
        bool isSendToServer = true;
        AngelEyeGetRewardPacket angelEyeGetRewardPacket = new AngelEyeGetRewardPacket(){ 
            index = _index 
        };
        AngelEyeGetRewardPacketRes angelEyeGetRewardPacketRes = null;

        Action<AngelEyeGetRewardPacketRes> getRewardResponceEvent = delegate (AngelEyeGetRewardPacketRes _angelEyeGetRewardPacketRes){
            angelEyeGetRewardPacketRes = _angelEyeGetRewardPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeGetRewardPacket, getRewardResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        responseSuccess = angelEyeGetRewardPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeGetRewardPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }
        // Local bookkeeping is skipped when the grid is not in the list, but resFunc still
        // receives the rewards.
        var angelEyeGrid = GetAngelEyeGrid(_index);
        if(angelEyeGrid != null)
        {
            // Opening a gold chest consumes one key if the bag holds any, otherwise a fixed amount
            // of shop coins, mirroring the server's charge.
            if (angelEyeGrid.type.Equals((int)AngelEyeGridType.GoldChest)){
                bool hasKey = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.ANGEL_EYE_GOLD_CHEST_KEY).amount > 0;
                if (hasKey) TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.ANGEL_EYE_GOLD_CHEST_KEY, 1);
                else TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, Constants.AngelEyeConst.GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT);
            }

            // The grid is done, so any timer left for its index is dropped.
            removeAngelEyeTimer(angelEyeGrid.index);

            // Mine grids may already sit in the finished list; removing them keeps FinishGridCount
            // in step.
            if (angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_Money) || angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_ShopCoin))
            {
                RemoveFinishGrid(angelEyeGrid.index);
            }
            // An id of -1, time 0 and type Clear mark the grid as emptied; the entry stays in the
            // list.
            angelEyeGrid.id = -1;
            angelEyeGrid.time = 0;
            angelEyeGrid.type = (int)AngelEyeGridType.Clear;
        }
        resFunc(angelEyeGetRewardPacketRes.rewards);
    }

    /// <summary>
    /// Sends as many idle eligible partners as there are free grids, always including the grid at
    /// oriGridIndex and filling the rest at random.
    /// </summary>
    public IEnumerator StartOneTouchCleansing(int oriGridIndex, Action endFunc){
        // Eligible partners reach the cleansing level and are not already on a Cleansing grid;
        // their list order decides who goes to which grid.
        List<Packet.Partner> partnerList = TeldatiaModuleManager.dataModule.partnerService.partners.Where(
            partner => partner.lv >= Constants.AngelEyeConst.CLEANSING_LV && !GetCleansingPartnerStatus(partner.id)
        ).ToList();
        // Map cells that are not AngelEyeGridItem become null through the as cast and are skipped
        // in the loop below.
        List<MissionGridObjectAbstract> mapGrids = MissionCountryView.Inst.AngelEyeMap.MapGrids;
        List<AngelEyeGridItem> angelEyeGridItems = new List<AngelEyeGridItem>();
        for(int i = 0;i<mapGrids.Count;i++){
            if(mapGrids[i] != null){
                angelEyeGridItems.Add(mapGrids[i] as AngelEyeGridItem);
            }
        }

		Debug.Log("angelEyeGrids count : " + angelEyeGridItems.Count);

        // Drops grids that cannot be cleansed: grids on a large node, and grids that already have
        // an entry in angelEyeGridList.
        for(int i = 0;i<angelEyeGridItems.Count;i++){
            if (angelEyeGridItems[i] == null) continue;
            if (angelEyeGridItems[i].NodeID > 0)
            {
                NodeData node = TeldatiaModuleManager.dataModule.missionService.GetNodeData(angelEyeGridItems[i].NodeID);
                if (node.IsNodeType_Large())
                {
                    // After removing from the list being walked, i is stepped back so the element
                    // that moved into slot i is still checked.
                    angelEyeGridItems.Remove(angelEyeGridItems[i]);
                    i--;
                    continue;
                }
            }
            var grid= GetAngelEyeGrid(angelEyeGridItems[i].Index);
            if(grid != null){
                angelEyeGridItems.Remove(angelEyeGridItems[i]);
                i--;
            }
        }

        // Example: 5 free partners and 3 free grids give 3 pairings; 0 of either ends the
        // coroutine without sending anything.
        int cleansingMinCount = Mathf.Min(partnerList.Count,angelEyeGridItems.Count);
        if (cleansingMinCount <= 0) yield break;
        AngelEyeOneTouchStartPacket angelEyeOneTouchStartPacket = new AngelEyeOneTouchStartPacket();

		bool isSendToServer = true;

		// Pool of the other free grids; the origin grid is taken out so it cannot be picked twice.
		List<AngelEyeGridItem> tempGridItem = new List<AngelEyeGridItem>();
		tempGridItem.AddRange(angelEyeGridItems);
		tempGridItem.Remove(tempGridItem.FirstOrDefault(x => x.Index == oriGridIndex));

		List<AngelEyeGridItem> selectedGridItem = new List<AngelEyeGridItem>();
		// The origin grid always takes slot 0, so it is paired with the first eligible partner.
		selectedGridItem.Add(angelEyeGridItems.FirstOrDefault(x => x.Index == oriGridIndex));

		System.Random _random = new System.Random();		
		// Each pass moves one random grid from the pool into the selection until there are
		// cleansingMinCount grids; example: 3 needed gives 2 random picks after the origin.
		while(selectedGridItem.Count < cleansingMinCount)
		{
			int idx = _random.Next(0, tempGridItem.Count);
			selectedGridItem.Add(tempGridItem[idx]);
			tempGridItem.Remove(tempGridItem[idx]);
		}

		angelEyeGridItems = selectedGridItem;

		// Pairs grid i with partner i in one batch request.
		for (int i = 0;i< cleansingMinCount; ++i)
		{
			angelEyeOneTouchStartPacket.packets.Add(new AngelEyeStartPacket()
			{
				index = angelEyeGridItems[i].Index, 
				partnerId = partnerList[i].id
			});
		}

		AngelEyeOneTouchStartPacketRes angelEyeOneTouchStartPacketRes = null;

		Action<AngelEyeOneTouchStartPacketRes> startResponceEvent = delegate (AngelEyeOneTouchStartPacketRes packetRes){
			angelEyeOneTouchStartPacketRes = packetRes;
			isSendToServer = false;
		};

		View.SendPacketToServer( angelEyeOneTouchStartPacket, startResponceEvent, true);

		while( isSendToServer ){
			yield return null;
		}
		responseSuccess = angelEyeOneTouchStartPacketRes.errorCode >= 0;
		if (!responseSuccess){
			NewMessageWindow.ErrorCode(
				TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
				angelEyeOneTouchStartPacketRes.errorCode,
				false,
				null
			);
			yield break;
		}

		// Response packets are read by position, so packet i is taken to belong to grid i and
		// partner i from the request.
		for (int i = 0;i< cleansingMinCount; ++i)
		{
			var finishTime = angelEyeOneTouchStartPacketRes.packets[i].finishTime;
			int index = angelEyeGridItems[i].Index;
			var partnerId = partnerList[i].id;

			AddAngelEyeTimer(finishTime, index);
			AngelEyeGrid angelEyeGrid = new AngelEyeGrid();
			angelEyeGrid.id = partnerId;
			angelEyeGrid.index = index;
			angelEyeGrid.time = finishTime;
			angelEyeGrid.type = (int)AngelEyeGridType.Cleansing;
			MergeAngelEyeGrid(angelEyeGrid);
		}

		// endFunc runs before the chosen grid items refresh their display.
		if(endFunc!= null) endFunc();

		for (int i = 0;i < angelEyeGridItems.Count; ++i)
			angelEyeGridItems[i].RefreshGrid();
    }

	/// <summary>
	/// Finishes every grid whose time has passed in one request; the same response also carries the
	/// rewards, which OneTouchGetCleansingReward then applies.
	/// </summary>
	public IEnumerator OneTouchCleansingFinish(Action endFunc)
	{
        // Needs the grid list loaded; the filter is in GetCanFinishAngelEyeGrids.
        List<AngelEyeGrid> canFinishAngelEyeGrid = GetCanFinishAngelEyeGrids();
        bool isSendToServer = true;
        AngelEyeOneTouchFinishAndGetRewardPacket angelEyeOneTouchFinishAndGetRewardPacket = new AngelEyeOneTouchFinishAndGetRewardPacket();
        for (int i = 0; i < canFinishAngelEyeGrid.Count; i++)
        {
            angelEyeOneTouchFinishAndGetRewardPacket.packets.Add(new AngelEyeFinishPacket() { index = canFinishAngelEyeGrid[i].index });
        }
        AngelEyeOneTouchFinishAndGetRewardPacketRes angelEyeOneTouchFinishAndGetRewardPacketRes = null;

        Action<AngelEyeOneTouchFinishAndGetRewardPacketRes> finishResponceEvent = delegate (AngelEyeOneTouchFinishAndGetRewardPacketRes packetRes)
        {
            angelEyeOneTouchFinishAndGetRewardPacketRes = packetRes;
            isSendToServer = false;
        };

        View.SendPacketToServer(angelEyeOneTouchFinishAndGetRewardPacket, finishResponceEvent, true);

        while (isSendToServer)
        {
            yield return null;
        }
        responseSuccess = angelEyeOneTouchFinishAndGetRewardPacketRes.errorCode >= 0;
        if (!responseSuccess)
        {
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeOneTouchFinishAndGetRewardPacketRes.errorCode,
                false,
                null
            );
            yield break;
        }

        // Each finished grid is updated the same way as in CleansingFinish: clear its finished
        // marker, restart mine timers, merge the server's grid.
        for (int i = 0; i < angelEyeOneTouchFinishAndGetRewardPacketRes.finishPackets.Count; i++)
        {
            var packetRes = angelEyeOneTouchFinishAndGetRewardPacketRes.finishPackets[i];
            RemoveFinishGrid(packetRes.gridData.index);

            if (packetRes.gridData.type == (int)AngelEyeGridType.Mine_Money || packetRes.gridData.type == (int)AngelEyeGridType.Mine_ShopCoin)
            {
                AddAngelEyeTimer(packetRes.gridData.time, packetRes.gridData.index);
            }

            MergeAngelEyeGrid(packetRes.gridData);
        }
        // Runs after the merges, so reward handling sees each grid's new type, such as GoldChest.
        OneTouchGetCleansingReward(angelEyeOneTouchFinishAndGetRewardPacketRes);

        if (endFunc != null) endFunc();
    }

	/// <summary>
	/// Applies a batch reward response: charges gold-chest costs, resets each rewarded grid, adds
	/// every reward to the bag, and shows all packs in one combined window.
	/// </summary>
	public void OneTouchGetCleansingReward(AngelEyeOneTouchFinishAndGetRewardPacketRes angelEyeOneTouchFinishAndGetRewardPacketRes)
    {
        Package package = new Package();
        package.acquisition = new Acquisition();
        
        for (int i = 0; i < angelEyeOneTouchFinishAndGetRewardPacketRes.rewardPackets.Count; i++)
        {
            var packetRes = angelEyeOneTouchFinishAndGetRewardPacketRes.rewardPackets[i];
            // Rewards whose grid index is not in the local list are skipped entirely, including
            // the bag add and the display.
            var angelEyeGrid = GetAngelEyeGrid(packetRes.gridDatas.index);

            if (angelEyeGrid != null)
            {
                // Same key-or-coins charge as in GetCleansingReward.
                if (angelEyeGrid.type.Equals((int)AngelEyeGridType.GoldChest))
                {
                    bool hasKey = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.ANGEL_EYE_GOLD_CHEST_KEY).amount > 0;
                    if (hasKey) TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.ANGEL_EYE_GOLD_CHEST_KEY, 1);
                    else TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, Constants.AngelEyeConst.GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT);
                }

                removeAngelEyeTimer(angelEyeGrid.index);

                if (angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_Money) || angelEyeGrid.type.Equals((int)AngelEyeGridType.Mine_ShopCoin))
                {
                    RemoveFinishGrid(angelEyeGrid.index);
                }
                angelEyeGrid.id = -1;
                angelEyeGrid.time = 0;
                angelEyeGrid.type = (int)AngelEyeGridType.Clear;

                // Unlike GetCleansingReward, rewards go into the bag here as well as into the
                // combined display package.
                TeldatiaModuleManager.dataModule.bagService.AddPackage(packetRes.rewards);
                for (int index = 0; index < packetRes.rewards.acquisition.packs.Count; index++)
                {
                    var pack = packetRes.rewards.acquisition.packs[index];
                    package.acquisition.packs.Add(pack);
                }

                // If any single reward is lucky the combined package is flagged lucky, and all
                // lucky packs are gathered.
                if (packetRes.rewards.isLucky == 1)
                {
                    package.isLucky = 1;
                    package.luckyPack.AddRange(packetRes.rewards.luckyPack);
                }
            }
        }
        // Counts how often each event id occurs; example: eventIds 3, 3, 7 give {3: 2, 7: 1}.
        Dictionary<int, int> oneTouchEventToCount = new Dictionary<int, int>();
        foreach (var evtId in angelEyeOneTouchFinishAndGetRewardPacketRes.eventIds)
        {
            if (!oneTouchEventToCount.ContainsKey(evtId))
            {
                oneTouchEventToCount.Add(evtId, 1);
            }
            else
            {
                oneTouchEventToCount[evtId]++;
            }
        }

        // Handed to the package window as its action, so the event summary window is tied to it
        // rather than opened here.
        Action openEventWindow = () => {
            AngelEyeOneTouchTotalEventWindow
                .OpenByResources(oneTouchEventToCount);
        };
        PackageWindow.OpenNoDoubleByResources(package, openEventWindow);

        // Every map cell is refreshed, not only the rewarded ones, and then the one-touch collect
        // button.
        var angelEyeGrids = MissionCountryView.Inst.AngelEyeMap.MapGrids.Where(x => x != null).ToList();        
        for(int i = 0;i < angelEyeGrids.Count; ++i)
        {
            var _x = angelEyeGrids[i] as AngelEyeGridItem;
            _x.RefreshGrid();
        } 
        MissionCountryView.Inst.AngelEyeMap.UpdateOneTouchReceiveButton();
    }

    /// <summary>
    /// Grids of types Clear, GoldChest, Monster and the two mine types are skipped; any other grid
    /// is included once the current time reaches its finish time converted to local time. Needs
    /// angelEyeGridList to be loaded.
    /// </summary>
    public List<AngelEyeGrid> GetCanFinishAngelEyeGrids()
    {
        var timeModule = TeldatiaModuleManager.timeModule;
        List<AngelEyeGrid> canFinishAngelEyeGrid = new List<AngelEyeGrid>();

        for (int i = 0; i < angelEyeGridList.Count; i++)
        {
            AngelEyeGrid _individualGrind = angelEyeGridList[i];
            if (_individualGrind.type.Equals((int)AngelEyeGridType.Clear)
                || _individualGrind.type.Equals((int)AngelEyeGridType.GoldChest)
                || _individualGrind.type.Equals((int)AngelEyeGridType.Monster)
                || _individualGrind.type.Equals((int)AngelEyeGridType.Mine_Money)
                || _individualGrind.type.Equals((int)AngelEyeGridType.Mine_ShopCoin)
            ) continue;
            // Uses >=, so a grid counts as finished at the exact finish tick.
            if (timeModule.Now.Ticks >= timeModule.ConvertToLocalTime(_individualGrind.time).Ticks)
            {
                canFinishAngelEyeGrid.Add(_individualGrind);
            }
        }
        return canFinishAngelEyeGrid;
    }

    /// <summary>
    /// Passed as the close action of some error windows, which sends the player to the login view.
    /// </summary>
    public void OnLoginClick()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToLogin();
	}

    /// <summary>
    /// Reads the boss HP for one grid and remembers that grid as bossIndex for StartBossBattle and
    /// BossBattleFinish.
    /// </summary>
    public IEnumerator GetBossHP(int _index,Action<long> resFunc){
        bool isSendToServer = true;
        AngelEyeGetBossHPPacket angelEyeGetBossHPPacket = new AngelEyeGetBossHPPacket(){ 
            index = _index
        };
        AngelEyeGetBossHPPacketRes angelEyeGetBossHPPacketRes = null;

        Action<AngelEyeGetBossHPPacketRes> getBossHPResponceEvent = delegate (AngelEyeGetBossHPPacketRes _angelEyeGetBossHPPacketRes)
        {
            angelEyeGetBossHPPacketRes = _angelEyeGetBossHPPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeGetBossHPPacket, getBossHPResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        // Boss state is reset after every reply, so a failed call leaves bossIndex, bossBattleId
        // and bossHP at -1.
        bossBattleId = bossIndex = -1;
        bossHP = -1;
        responseSuccess = angelEyeGetBossHPPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeGetBossHPPacketRes.errorCode,
                false,
                OnLoginClick
            );
            yield break;
        }
        bossIndex = _index;
        bossHP = angelEyeGetBossHPPacketRes.bossHp;
        resFunc(angelEyeGetBossHPPacketRes.bossHp);
    }

    /// <summary>
    /// Uses bossIndex from the last successful GetBossHP; _partnerIds are sent as given and the
    /// helper is chosen by _battleHelperId.
    /// </summary>
    public IEnumerator StartBossBattle(long _battleHelperId,List<long> _partnerIds){
        bool isSendToServer = true;
        AngelEyeBossBattlePacket angelEyeBossBattlePacket = new AngelEyeBossBattlePacket(){ 
            index = bossIndex,
            battleHelperId = _battleHelperId
        };
        angelEyeBossBattlePacket.partnerIds.AddRange(_partnerIds);
        AngelEyeBossBattlePacketRes angelEyeBossBattlePacketRes = null;

        List<Packet.Partner> teamMembers_ = new List<Packet.Partner>();
        // The callback builds the battle team: the current team, plus the first partner of the
        // helper's data if present, or a null slot otherwise.
        Action<AngelEyeBossBattlePacketRes> bossBattleResponceEvent = delegate (AngelEyeBossBattlePacketRes _angelEyeBossBattlePacketRes)
        {
		    angelEyeBossBattlePacketRes = _angelEyeBossBattlePacketRes;
			teamMembers_ = TeldatiaModuleManager.dataModule.teamService.team.ToList();
			if(angelEyeBossBattlePacketRes.rivalPartnerInfo != null){
				if(angelEyeBossBattlePacketRes.rivalPartnerInfo.partnerDatas != null
				   &&angelEyeBossBattlePacketRes.rivalPartnerInfo.partnerDatas.Count > 0){
					// The helper's equipment, star sum and, when present, treasures, holy
					// treasures and research are handed to the battle service.
					teamMembers_.Add(angelEyeBossBattlePacketRes.rivalPartnerInfo.partnerDatas[0]);
					TeldatiaModuleManager.dataModule.battleService.BattleHelperEquipments = 
						angelEyeBossBattlePacketRes.rivalPartnerInfo.equipments;

                    if (angelEyeBossBattlePacketRes.rivalPartnerInfo.treasures != null)
                        TeldatiaModuleManager.dataModule.battleService.BattleHelperTreasures =
                            angelEyeBossBattlePacketRes.rivalPartnerInfo.treasures;

                    if (angelEyeBossBattlePacketRes.rivalPartnerInfo.holyTreasures != null)
                        TeldatiaModuleManager.dataModule.battleService.BattleHelperHolyTreasures =
                            angelEyeBossBattlePacketRes.rivalPartnerInfo.holyTreasures;

                    TeldatiaModuleManager.dataModule.battleService.BattleHelperStarSum = 
						angelEyeBossBattlePacketRes.rivalPartnerInfo.starSum;

					if(angelEyeBossBattlePacketRes.rivalPartnerInfo.leagueResearchs != null)
						TeldatiaModuleManager.dataModule.battleService.BattleHelperLeagueResearchList = 
							angelEyeBossBattlePacketRes.rivalPartnerInfo.leagueResearchs;
				}
				else{
					// A null slot keeps the team length the same whether or not a helper came
					// back.
					teamMembers_.Add(null);
				}
			}
			else{
				teamMembers_.Add(null);
			}
			// The team with the helper slot is written back to the team service as well as used
			// for the battle info below.
			TeldatiaModuleManager.dataModule.teamService.team = teamMembers_.ToArray();
			ViewManager.ClearPrevViewIds();
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeBossBattlePacket, bossBattleResponceEvent, false);

        while( isSendToServer ){
            yield return null;
        }
        // This reply has no error code; a negative battleId carries the error instead.
        responseSuccess = angelEyeBossBattlePacketRes.battleId >= 0;
        if( !responseSuccess ){
            // Two specific codes show a plain message with a game text; every other negative value
            // goes to the error window, whose close action is OnLoginClick.
            switch ( angelEyeBossBattlePacketRes.battleId)
            {
                case -191506:
                    NewMessageWindow.Basic(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("BATTLE_PARTNER_NOT_JOIN"));
                    break;
                case -191505:
                    NewMessageWindow.Basic(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("PARTNER_NOT_ENOUGH_LVUP_ITEM_TITLE"));
                    break;
                default:
                    NewMessageWindow.ErrorCode(
                        TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                        angelEyeBossBattlePacketRes.battleId,
                        false,
                        OnLoginClick
                    );
                    break;
            }
            yield break;
        }
        // For the boss grid the grid's id is used as the mission id.
        MissionData missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(GetAngelEyeGrid(bossIndex).id);
        bossBattleId = angelEyeBossBattlePacketRes.battleId;
        var commonBattleInfo = new CommonBattleInfo(CommonBattleType.AngelEyeBossBattle, missionData);
		commonBattleInfo.team = teamMembers_.ToArray();
        // The battle view gets the team built in the callback, helper slot included.
        ViewManager.LoadView("AngelEyeBossBattleViewTop", null, commonBattleInfo);
    }

    /// <summary>
    /// Reports the remaining boss HP for the battle started by StartBossBattle, using the stored
    /// bossIndex and bossBattleId.
    /// </summary>
    public IEnumerator BossBattleFinish(long _bossHp,Action<AngelEyeBossBattleResultPacketRes> resFunc){
        bool isSendToServer = true;
        AngelEyeBossBattleResultPacket angelEyeBossBattleResultPacket = new AngelEyeBossBattleResultPacket(){ 
            index = bossIndex,
            battleId = bossBattleId,
            bossRemainHp = _bossHp
        };
        AngelEyeBossBattleResultPacketRes angelEyeBossBattleResultPacketRes = null;

        Action<AngelEyeBossBattleResultPacketRes> bossBattleResultResponceEvent = delegate (AngelEyeBossBattleResultPacketRes _angelEyeBossBattleResultPacketRes)
        {
            angelEyeBossBattleResultPacketRes = _angelEyeBossBattleResultPacketRes;
            ViewManager.ClearPrevViewIds();
            isSendToServer = false;
        };

        View.SendPacketToServer( angelEyeBossBattleResultPacket, bossBattleResultResponceEvent, true);

        while( isSendToServer ){
            yield return null;
        }
        responseSuccess = angelEyeBossBattleResultPacketRes.errorCode >= 0;
        if( !responseSuccess ){
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                angelEyeBossBattleResultPacketRes.errorCode,
                false,
                OnLoginClick
            );
            yield break;
        }
        // Stores the reported HP rather than any value from the server.
        bossHP = _bossHp;
        if(angelEyeBossBattleResultPacketRes.rewards != null)
        {
            TeldatiaModuleManager.dataModule.bagService.AddAcquisition(angelEyeBossBattleResultPacketRes.rewards.acquisition);
        }
        if(angelEyeBossBattleResultPacketRes.threeStartTreasure != null)
        {
            TeldatiaModuleManager.dataModule.bagService.AddAcquisition(angelEyeBossBattleResultPacketRes.threeStartTreasure);
        }
        // A boss brought to zero or below empties its grid the same way a collected reward does:
        // id -1, time 0, type Clear.
        if (bossHP <= 0)
        {
            var angelEyeGrid = GetAngelEyeGrid(bossIndex);
            if (angelEyeGrid != null)
            {
                angelEyeGrid.id = -1;
                angelEyeGrid.time = 0;
                angelEyeGrid.type = (int)AngelEyeGridType.Clear;
            }
        }

        resFunc(angelEyeBossBattleResultPacketRes);
    }

    /// <summary>
    /// Only reflects the latest request; a later call from any method overwrites it.
    /// </summary>
    public bool GetResponse(){
        return responseSuccess;
    }

    /// <summary>
    /// Saved ids are read back by GetAttackTeamIds.
    /// </summary>
    public void SetupAttackTeam(long[] attackTeam){
        TeldatiaModuleManager.playerPrefsModule.SetLongArray("AngelEyeAttackTeam", true, attackTeam);
    }

    /// <summary>
    /// Always three slots; slot i holds whatever GetMyPartnerByID returns for id i, including ids
    /// of -1.
    /// </summary>
    public Packet.Partner[] AttackTeam{
        get{
            Packet.Partner[] attackTeam = new Packet.Partner[3];
            long[] attackTeamIds = GetAttackTeamIds();
            for(int i = 0;i<attackTeamIds.Length;i++){
                Packet.Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(attackTeamIds[i]);
                attackTeam[i] = partner;
            }
            return attackTeam;
        }
    }

    /// <summary>
    /// Example: saved ids 10, 20, 30 with partner 20 cleansing give 10, 30, -1; busy partners are
    /// dropped and the list is padded with -1 up to three.
    /// </summary>
    public long[] GetAttackTeamIds(){
        List<long> attackTeamIds = new List<long>();
        long[] savedIds = TeldatiaModuleManager.playerPrefsModule.GetLongArray("AngelEyeAttackTeam", -1L, 3L, true);
        for(int i = 0;i<savedIds.Length;i++){
            if(GetCleansingPartnerStatus(savedIds[i])) continue;
            attackTeamIds.Add(savedIds[i]);
        }
        if(attackTeamIds.Count < 3){
            for(int i = attackTeamIds.Count;i<3;i++){
                attackTeamIds.Add(-1);
            }
        }
        return attackTeamIds.ToArray();
    }

    /// <summary>
    /// Upsert by grid index: creates the list if needed, and a replaced grid is removed and the new
    /// one appended, so it moves to the end.
    /// </summary>
    void MergeAngelEyeGrid(AngelEyeGrid _angelEyeGrid){
        if(angelEyeGridList == null) angelEyeGridList = new List<AngelEyeGrid>();
        AngelEyeGrid _grid = GetAngelEyeGrid(_angelEyeGrid.index);
        if( _grid == null){
            angelEyeGridList.Add(_angelEyeGrid);
        }else{
            angelEyeGridList.Remove(_grid);
            angelEyeGridList.Add(_angelEyeGrid);
        }
    }

    /// <summary>
    /// Syncs the counter-module timer for one grid with a finish time from the server, or marks the
    /// grid finished if that time has passed.
    /// </summary>
    private void AddAngelEyeTimer(long time,int gridIndex){
        // The converted local DateTime's ticks become an absolute TimeSpan, compared below with
        // Now.Ticks.
        TimeSpan timeSpan = new TimeSpan( TeldatiaModuleManager.timeModule.ConvertToLocalTime(time).Ticks );
		// Clearing the finished marker first means a grid with a future time leaves the finished
		// list.
		RemoveFinishGrid(gridIndex); 
        List<AngelEyeTimer> _a = TeldatiaModuleManager.counterModule.GetCounters<AngelEyeTimer>()
                    .Select( x => (AngelEyeTimer)x).Where( x => x.index == gridIndex ).ToList();
        // With zero or several timers for this index: a past time only marks the grid finished
        // (any timers found are left as they are); a future time removes all of them and adds one
        // new timer.
        if ( _a.Count != 1 ){
            if( TeldatiaModuleManager.timeModule.Now.Ticks > timeSpan.Ticks ){
                AddFinishGrid(gridIndex);
            }else{
                foreach( AngelEyeTimer _angelEyeConterFinish in _a ){
                    TeldatiaModuleManager.counterModule.RemoveCounter(_angelEyeConterFinish);
                }
                AngelEyeTimer _angelEyeTimer = new AngelEyeTimer( timeSpan, gridIndex );
                TeldatiaModuleManager.counterModule.AddCounter( _angelEyeTimer );
            }
        }
        else{
            // With exactly one timer: a past time marks the grid finished and removes the timer; a
            // future time moves the timer's target instead of replacing it.
            foreach( AngelEyeTimer _angelEyeConterFinish in _a ){
                if( TeldatiaModuleManager.timeModule.Now.Ticks > timeSpan.Ticks ){
                    AddFinishGrid(_angelEyeConterFinish.index);
                    TeldatiaModuleManager.counterModule.RemoveCounter(_angelEyeConterFinish);
                }else{
                    _angelEyeConterFinish.UpdataTargetTime( timeSpan );
                }
            }
        }
    }
    /// <summary>
    /// Used when a grid is emptied, so no timer for it is left running.
    /// </summary>
    void removeAngelEyeTimer(int gridIndex){
        List<AngelEyeTimer> _a = TeldatiaModuleManager.counterModule.GetCounters<AngelEyeTimer>()
                    .Select( x => (AngelEyeTimer)x).Where( x => x.index == gridIndex ).ToList();
        // Every timer matching this index is removed.
        if ( _a.Count > 0 ){
                foreach( AngelEyeTimer _angelEyeConterFinish in _a ){
                    TeldatiaModuleManager.counterModule.RemoveCounter(_angelEyeConterFinish);
                }
        }
    }

    /// <summary>
    /// Adds the index only once, keeping FinishGridCount equal to the number of distinct finished
    /// grids.
    /// </summary>
    public void AddFinishGrid(int gridIndex){
        List<int> _resut = finishGridList.Where(x=>x==gridIndex).ToList();
        if( _resut.Count == 0 ){
            finishGridList.Add(gridIndex);
        }
    }
    /// <summary>
    /// Builds a new list without the index; does nothing when the index is absent.
    /// </summary>
    void RemoveFinishGrid(int gridIndex){
        List<int> _resut = finishGridList.Where(x=>x==gridIndex).ToList();
        if( _resut.Count > 0 ){
            finishGridList = finishGridList.Except(_resut).ToList();
        }
    }
    void ClearFinishGrid(){
        finishGridList.Clear();
    }
    /// <summary>
    /// Read by CheckAngelEyeHint to show the hint while any grid waits to be finished.
    /// </summary>
    public int FinishGridCount(){
        return finishGridList.Count;
    }

    /// <summary>
    /// 現在是否能派遣神官清除
    /// </summary>
    /// <returns>true = 可以</returns>
	public bool IsCanClearsingNow(){
		// 沒有地圖
        if(selectCountry == -1)
        {
            // With no country chosen, cleansing counts as possible as soon as any partner reaches
            // the cleansing level.
            int lv = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => x.lv >= Constants.AngelEyeConst.CLEANSING_LV).Count();
            return lv > 0;
        }

        // Without grid data nothing can be judged, so the answer is false.
        if (angelEyeGridList == null) return false;

        var angelEyeGrids = 0;        
        var countryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(selectCountry);
        // Counts map cells with GridType above -10, leaving out cells on large nodes, the same
        // filter StartOneTouchCleansing uses.
        foreach (MissionGridDetail individualGridDetail in countryData.GetMapData().Select( x => x.Value).Where( x => x.GridType > -10) )
        {
            if (individualGridDetail.NodeID > 0)
            {
                var node = TeldatiaModuleManager.dataModule.missionService.GetNodeData(individualGridDetail.NodeID);
                if (!node.IsNodeType_Large()) angelEyeGrids++;
            }
            else angelEyeGrids++;
        }

        //建築的格子(開啟與清除)
        var currentBuildings = angelEyeGridList.Where(x => x.type == (int)AngelEyeGridType.Clear 
            || x.type == (int)AngelEyeGridType.Monster 
            || x.type == (int)AngelEyeGridType.Mine_Money
            || x.type == (int)AngelEyeGridType.Mine_ShopCoin).Count();

		// Only partners at the cleansing level that are not already cleansing are counted.
		var itemList = TeldatiaModuleManager.dataModule.partnerService.partners.Where(
			partner => partner.lv >= Constants.AngelEyeConst.CLEANSING_LV 
			           && !GetCleansingPartnerStatus(partner.id)).Count();

        // Example: 20 usable cells minus 18 emptied or built grids leaves 2, so with at least one
        // free partner this is true.
        if (angelEyeGrids - currentBuildings > 0 && itemList > 0)
            return true;
        else return false;
    }

    /// <summary>
    /// 是否神官皆閒置
    /// </summary>
    public bool IsPartnersIdle()
    {
        // Same no-country rule as IsCanClearsingNow.
        if (selectCountry == -1)
        {
            int lv = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => x.lv >= Constants.AngelEyeConst.CLEANSING_LV).Count();
            return lv > 0;
        }

        if (angelEyeGridList == null) return false;

        var angelEyeGrids = 0;
        var countryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(selectCountry);
        foreach (MissionGridDetail individualGridDetail in countryData.GetMapData().Select(x => x.Value).Where(x => x.GridType > -10))
        {
            if (individualGridDetail.NodeID > 0)
            {
                var node = TeldatiaModuleManager.dataModule.missionService.GetNodeData(individualGridDetail.NodeID);
                if (!node.IsNodeType_Large()) angelEyeGrids++;
            }
            else angelEyeGrids++;
        }

        //建築的格子(開啟與清除)
        var currentBuildings = angelEyeGridList.Where(x => x.type == (int)AngelEyeGridType.Clear
            || x.type == (int)AngelEyeGridType.Monster
            || x.type == (int)AngelEyeGridType.Mine_Money
            || x.type == (int)AngelEyeGridType.Mine_ShopCoin).Count();

        // Any grid still being cleansed means some partner is working, which makes the result
        // false.
        var cleanings = angelEyeGridList.Where(x => x.type == (int)AngelEyeGridType.Cleansing).Count();
        var itemList = TeldatiaModuleManager.dataModule.partnerService.partners.Where(
            partner => partner.lv >= Constants.AngelEyeConst.CLEANSING_LV).Count();

        // Unlike IsCanClearsingNow, all partners at the cleansing level are counted, busy or not.
        if (angelEyeGrids - currentBuildings > 0 && itemList > 0)
        {//還有格子可淨化，且有神官
            if (cleanings > 0) return false;//但現在有神官在淨化
            else return true; //有建築物可去淨化,且有神官
        }
        else return false; //目前都不需淨化
    }

	/// <summary>
	/// Dropping the grid list makes GetGridData fetch again, and the status checks return false
	/// until it does.
	/// </summary>
	public void AngelEyeReorganizeData(){
		angelEyeGridList = null; 
        IsOpeningAngelEye = false;
	}

	/// <summary>
	/// Called when the service is reorganized; it resets the grid data and the opening flag.
	/// </summary>
	public override void OnReorganizeFinished() {
		AngelEyeReorganizeData();
	}

    /// <summary>
    /// 系統 天使眼 是否開啟
    /// </summary>
    public bool AngelEyeSystemIsOpen()
    {
        // Finds the SystemIdData row whose enumName matches the ANGEL_EYE member's name.
        var indexList = TeldatiaModuleManager.dataModule.LoadSourceData<SystemIdData>();
        var system = indexList.FirstOrDefault(x => x.enumName == SystemIdEnum.ANGEL_EYE.ToString());

        // A threshold of -1 turns the feature off whatever the player's level.
        if (system.lvThreshold == -1)
        {
            return false;
        }

        return TeldatiaModuleManager.dataModule.playerService.Level >= system.lvThreshold;
    }

    /// <summary>
    /// 是否 有叉叉 - 天使眼
    /// </summary>
    public bool CheckAngelEyeHint()
    {
        // The hint shows only when the feature is open and either a grid is waiting to be finished
        // or all partners are idle with grids left to cleanse.
        return AngelEyeSystemIsOpen() && (FinishGridCount() > 0 || IsPartnersIdle());
    }
}
