/*
 * Caches a player's mines, one target mine with its guarders' HP, and a diary list, and exposes
 * getters over that cache. Each IEnumerator method is a coroutine that sends one request through
 * View.SendPacketToServer and yields a frame at a time until the reply callback clears a local
 * flag. It then sets the shared response field from the reply's errorCode, where a non-negative
 * code means success, and updates the cache. The getters only return data after the matching
 * loading coroutine has run, and the target flow goes GetRobMineData, optional StartExplore, then
 * FreeRobBattle or StartRobBattle and RobBattleFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;

/// <summary>
/// All state lives in instance fields that the coroutines change in place. Two coroutines running
/// at once that touch the same field leave whichever reply is handled last.
/// </summary>
public class MineService : ServiceBase, IMineService
{
    // 所有挖礦資料
    private List<Mine> mineList;
    // 被搶挖礦資料
    private AngelEyeRobGetMinePacketRes robGetMinePacketRes;
    // 被搶守護者血量
    private Dictionary<int, List<PartnerHP>> robGuarderHpDict;
    // 日誌
    private List<Diary> diaryList;
    // 對戰編號，因為要交互驗證所以要暫時儲存起來
    private long robBattleId;
    /// <summary>
    /// Shared success flag. Every public coroutine sets it false on entry, and most set it to
    /// errorCode &gt;= 0 once their reply arrives, so GetResponse is only meaningful after the
    /// awaited coroutine has finished.
    /// </summary>
    private bool response;

    /// <summary>
    /// Returns null, not an empty list, until GetAllMineData, GetMineData or StartMining has filled mineList, so
    /// callers can tell whether data was ever loaded.
    /// </summary>
    public List<Mine> GetMineListData()
    {
        if (mineList == null)
        {
            return null;
        }

        // Mines are split into four groups so that finished ones come first, then mines with no
        // guarder, then one guarder, then two or more.
        List<Mine> mineFinishList = new List<Mine>();
        List<Mine> mineNoGuarderList = new List<Mine>();
        List<Mine> mineGuarderList = new List<Mine>();
        List<Mine> mineGuarder2List = new List<Mine>();

        foreach (Mine mine in mineList)
        {
            // Converts local time to server time so it can be compared with finishTime, which is
            // held in server time.
            long now = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
            // A finishTime of 0 or less counts as not finished. Such a mine falls through to the
            // guarder checks instead.
            if (mine.finishTime > 0 && now >= mine.finishTime)
            {
                mineFinishList.Add(mine);
            }
            else if (mine.guarders == null || mine.guarders.Count == 0)
            {
                mineNoGuarderList.Add(mine);
            }
            else if (mine.guarders.Count == 1)
            {
                mineGuarderList.Add(mine);
            }
            else if (mine.guarders.Count >= 2)
            {
                mineGuarder2List.Add(mine);
            }
        }

        // Each group is sorted by finishTime ascending. For example, finish times 300, 100 and 200
        // in one group come out as 100, 200, 300.
        mineFinishList.Sort((o1, o2) => o1.finishTime.CompareTo(o2.finishTime));
        mineNoGuarderList.Sort((o1, o2) => o1.finishTime.CompareTo(o2.finishTime));
        mineGuarderList.Sort((o1, o2) => o1.finishTime.CompareTo(o2.finishTime));
        mineGuarder2List.Sort((o1, o2) => o1.finishTime.CompareTo(o2.finishTime));

        // Concatenating with Union keeps the group order above. Union also drops any element
        // already seen under the Mine type's default equality.
        return mineFinishList.Union(mineNoGuarderList).Union(mineGuarderList).Union(mineGuarder2List).ToList();
    }

    /// <summary>
    /// 取得被搶的礦坑資料。
    /// </summary>
    /// <returns>被搶的礦坑資料。</returns>
    public Mine GetRobMine()
    {
        // Before GetRobMineData has stored a reply, or after ClearRobMine, the target-mine getters
        // return null or 0 rather than throwing.
        if (robGetMinePacketRes == null)
        {
            return null;
        }

        return robGetMinePacketRes.mines;
    }

    /// <summary>
    /// 取得被搶的次數。
    /// </summary>
    /// <returns>被搶的次數。</returns>
    public int GetRobbedTimes()
    {
        if (robGetMinePacketRes == null)
        {
            return 0;
        }

        return robGetMinePacketRes.robbedTimes;
    }

    /// <summary>
    /// Returns the reward from the last target-mine reply. FreeRobBattle overwrites this field with
    /// its own reward.
    /// </summary>
    public Acquisition GetRobMineReward()
    {
        if (robGetMinePacketRes == null)
        {
            return null;
        }

        return robGetMinePacketRes.reward;
    }

    public PartnerHP GetRobTeamMemberHp(long partnerId)
    {
        if (robGetMinePacketRes == null)
        {
            return null;
        }

        // An empty or missing partnerHP list gives null, the same result as an id that is not
        // found.
        if (robGetMinePacketRes.partnerHP == null || robGetMinePacketRes.partnerHP.Count <= 0)
        {
            return null;
        }

        // Matches on partnerId and returns the first entry found, or null if none matches.
        return robGetMinePacketRes.partnerHP.FirstOrDefault(x => x.partnerId == partnerId);
    }

    /// <summary>
    /// 取得被搶守護者Hp列表。
    /// </summary>
    /// <param name="_locate">位置，0為一號位置，1為二號位置。</param>
    /// <returns>被搶守護者Hp列表。</returns>
    public List<PartnerHP> GetRobGuarderHpList(int _locate)
    {
        // The dictionary is null until GetRobMineGuarderHp has found guarders on the target mine.
        // Keys 0 and 1 are added in order, so a failed request for slot 1 leaves only key 0.
        if (robGuarderHpDict == null)
        {
            return null;
        }

        if (!robGuarderHpDict.ContainsKey(_locate))
        {
            return null;
        }

        return robGuarderHpDict[_locate];
    }

    /// <summary>
    /// Removes the cached mine with this id. It does nothing when the id is not cached, and GetMine
    /// returns null when mineList is null, so this never reaches Remove on a null list.
    /// </summary>
    private void ClearMine(int _mineId)
    {
        Mine mine = GetMine(_mineId);

        if (mine == null)
        {
            return;
        }

        // Removes only the first match that GetMine found.
        mineList.Remove(mine);
    }

    /// <summary>
    /// Drops the target-mine reply and the guarder HP cache together. After this, GetExploreCost
    /// falls back to an explore count of 0.
    /// </summary>
    public void ClearRobMine()
    {
        robGetMinePacketRes = null;
        robGuarderHpDict = null;
    }

    /// <summary>
    /// 取得日誌列表。
    /// </summary>
    /// <returns>日誌列表。</returns>
    public List<Diary> GetDiaryList()
    {
        return diaryList;
    }

    /// <summary>
    /// Reports the outcome of the most recently finished coroutine, not of any particular one.
    /// </summary>
    public bool GetResponse()
    {
        return response;
    }

    /// <summary>
    /// 取得挖礦資料。
    /// </summary>
    /// <param name="_mindId">挖礦Id。</param>
    /// <returns>挖礦資料。</returns>
    public Mine GetMine(long _mindId)
    {
        if (mineList == null)
        {
            return null;
        }

        // Returns the first mine whose mineId equals the given id, or null.
        return mineList.FirstOrDefault(x => x.mineId == _mindId);
    }

    /// <summary>
    /// 是否有足夠道具得進行探索。
    /// </summary>
    /// <returns><c>true</c> 足夠, <c>false</c> 不足.</returns>
    public bool IsExploreEnoughCost()
    {
        // Compares the bag's amount of this item with the next explore cost, for example 3 owned
        // against a cost of 2 gives true.
        Pack exploreTicket = dataModule.bagService.FindByItemId(Constants.ItemId.EXPAND_TICKET);
        return exploreTicket.amount >= GetExploreCost();
    }

    /// <summary>
    /// 是否有足夠道具得進行搶奪。
    /// </summary>
    /// <returns><c>true</c> 足夠, <c>false</c> 不足.</returns>
    public bool IsRobEnoughCost()
    {
        // Checks the same bag item as the explore check, compared with the fixed rob cost.
        Pack robTicket = dataModule.bagService.FindByItemId(Constants.ItemId.EXPAND_TICKET);
        return robTicket.amount >= GetRobCost();
    }

    /// <summary>
    /// 取得探索耗費。
    /// </summary>
    /// <returns>探索耗費。</returns>
    public int GetExploreCost()
    {
        // Uses the explore count from the stored target-mine reply, or 0 when no reply is stored.
        return GetExploreCost(robGetMinePacketRes == null ? 0 : robGetMinePacketRes.exploreTimes);
    }

    /// <summary>
    /// 探索過幾次後的探索耗費：下一次探索的 AngelEyeExploreCost，超過最後一筆時取最後一筆。
    /// </summary>
    public static int GetExploreCost(int _exploreTimes)
    {
        // Reads the AngelEyeExploreCost table through the data module each time it is called.
        AngelEyeExploreCost[] costs = TeldatiaModuleManager.dataModule.LoadSourceData<AngelEyeExploreCost>();
        // Picks the row with the highest id that does not exceed exploreTimes + 1. With rows 1 to
        // 5, exploreTimes 2 selects row 3 and exploreTimes 10 selects row 5.
        AngelEyeExploreCost cost = costs == null ? null : costs.Where(x => x.id <= _exploreTimes + 1).OrderByDescending(x => x.id).FirstOrDefault();
        // A missing table, or no row at or below exploreTimes + 1, gives a cost of 0.
        return cost == null ? 0 : cost.cost;
    }

    /// <summary>
    /// 取得搶奪耗費。
    /// </summary>
    /// <returns>搶奪耗費。</returns>
    public int GetRobCost()
    {
        // The rob cost is a single parameter value cast to int, so it does not depend on how many
        // times the player has explored or robbed.
        return (int)ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_WREST_COST);
    }

    /// <summary>
    /// 搶奪是否免費。
    /// </summary>
    /// <returns><c>true</c> 免費, <c>false</c> 不免費.</returns>
    public bool IsRobFree()
    {
         Mine mine = GetRobMine();

        if (mine == null)
        {
            return false;
        }

        // The rob is free only when the target mine has no guarders, meaning the list is null or
        // empty.
        return mine.guarders == null || !(mine.guarders.Count > 0);
    }

    /// <summary>
    /// 取得所有挖礦資料。
    /// </summary>
    public IEnumerator GetAllMineData()
    {
        response = false;
        bool isSendToServer = true;

        AngelEyeGetAllMinePacketRes getAllMinePacketRes = null;
        // The callback runs when the reply arrives. It replaces mineList wholesale and clears the
        // flag that ends the wait loop.
        System.Action<AngelEyeGetAllMinePacketRes> getAllMineResponce =
            (_angelEyeGetAllMinePacket) =>
            {
                getAllMinePacketRes = _angelEyeGetAllMinePacket;
                mineList = getAllMinePacketRes.mines;
                isSendToServer = false;
            };
        // The final argument true is passed on every request in this class.
        View.SendPacketToServer(new AngelEyeGetAllMinePacket(), getAllMineResponce, true);

        // Yields one frame per pass until the callback has run.
        while (isSendToServer)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 取得挖礦資料。
    /// </summary>
    /// <param name="_mindId">挖礦Id。</param>
    public IEnumerator GetMineData(int _mindId)
    {
        // 檢查客戶端是否掌握指定礦坑資料。
        response = false;
        // Skips the request when the mine is already cached, and response stays false in that
        // case.
        if (mineList != null && GetMine(_mindId) != null)
        {
            yield break;
        }

        bool isSendToServer = true;

        AngelEyeGetMinePacket angelEyeGetMinePacket = new AngelEyeGetMinePacket { mineId = _mindId };
        AngelEyeGetMinePacketRes angelEyeGetMinePacketRes = null;
        System.Action<AngelEyeGetMinePacketRes> getMineResponce =
            (_angelEyeGetMinePacketRes) =>
            {
                angelEyeGetMinePacketRes = _angelEyeGetMinePacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeGetMinePacket, getMineResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        // Only non-negative error codes count as success. A negative code shows the server error
        // window and leaves the cache unchanged.
        response = angelEyeGetMinePacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeGetMinePacketRes.errorCode);
            yield break;
        }

        // Creates the list on first use, so a single fetched mine becomes the whole cache when
        // GetAllMineData has not run.
        if (mineList == null)
        {
            mineList = new List<Mine>()
            {
                angelEyeGetMinePacketRes.mine
            };
        }
        else
        {
            mineList.Add(angelEyeGetMinePacketRes.mine);
        }
    }

    /// <summary>
    /// 進行挖礦。
    /// </summary>
    /// <param name="_mindId">挖礦Id。</param>
    public IEnumerator StartMining(int _mindId)
    {
        // 是否前往開始挖礦。
        response = false;
        bool isSendToServer = true;

        AngelEyeMiningPacket angelEyeMiningPacket = new AngelEyeMiningPacket { mineId = _mindId };
        AngelEyeMiningPacketRes angelEyeMiningPacketRes = null;
        System.Action<AngelEyeMiningPacketRes> miningResponce =
            (_angelEyeMiningPacketRes) =>
            {
                angelEyeMiningPacketRes = _angelEyeMiningPacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeMiningPacket, miningResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeMiningPacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeMiningPacketRes.errorCode);
            yield break;
        }

        // Removes any cached copy of this mine before adding the server's copy, so the id does not
        // appear twice.
        ClearMine(_mindId);
        if (mineList == null)
        {
            mineList = new List<Mine>();
        }
        // The server's returned mine is appended, which puts it at the end of mineList.
        // GetMineListData re-sorts the list on each call.
        mineList.Add(angelEyeMiningPacketRes.mine);
    }

    /// <summary>
    /// 取得可駐守夥伴列表。
    /// </summary>
    /// <returns>
    /// 可駐守夥伴列表。
    /// </returns>
    /// <param name="_type">Type。</param>
    public IEnumerator GetGuarderInfoList(int _type, System.Action<List<GuarderInfo>> resFunc)
    {
        // Returns the guarder list only through the callback. Nothing is cached here.
        response = false;
        bool isSendToServer = true;

        AngelEyeGetGuarderInfoPacket angelEyeGetGuarderInfoPacket = new AngelEyeGetGuarderInfoPacket { type = _type };
        AngelEyeGetGuarderInfoPacketRes angelEyeGetGuarderInfoPacketRes = null;
        System.Action<AngelEyeGetGuarderInfoPacketRes> getGuarderInfoResponce =
            (_angelEyeGetGuarderInfoPacketRes) =>
            {
                angelEyeGetGuarderInfoPacketRes = _angelEyeGetGuarderInfoPacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeGetGuarderInfoPacket, getGuarderInfoResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeGetGuarderInfoPacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeGetGuarderInfoPacketRes.errorCode);
            yield break;
        }

        // A null callback is allowed. The request still runs and response is still set.
        if (resFunc != null)
        {
            resFunc(angelEyeGetGuarderInfoPacketRes.guarders);
        }
    }

    /// <summary>
    /// 選擇守護者。
    /// </summary>
    /// <param name="_mindId">礦坑Id。</param>
    /// <param name="_locate">守護位置。</param>
    /// <param name="_guarderInfoId">守護者Id。</param>
    public IEnumerator SelectGuarder(int _mindId, int _locate, int _guarderInfoId)
    {
        response = false;
        bool isSendToServer = true;

        AngelEyeSetGuarderPacket angelEyeSetGuarderPacket = new AngelEyeSetGuarderPacket
        {
            mineId = _mindId,
            locate = _locate,
            guarderId = _guarderInfoId
        };
        AngelEyeSetGuarderPacketRes angelEyeSetGuarderPacketRes = null;
        System.Action<AngelEyeSetGuarderPacketRes> setGuarderResponce =
            (_angelEyeSetGuarderPacketRes) =>
            {
                angelEyeSetGuarderPacketRes = _angelEyeSetGuarderPacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeSetGuarderPacket, setGuarderResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeSetGuarderPacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeSetGuarderPacketRes.errorCode);
            yield break;
        }

        // Applies the new guarder to the cached mine without asking the server again. When the
        // mine is not cached, nothing is updated locally.
        Mine mine = GetMine(_mindId);

        if (mine == null)
        {

        }
        else if (mine.guarders == null || mine.guarders.Count <= 0)
        {
            mine.guarders.Add(angelEyeSetGuarderPacketRes.guarder);
        }
        else
        {
            // Each mine holds at most one guarder per locate value. An existing guarder at the
            // returned slot is removed before the new one is added.
            Guarder guarder = mine.guarders.FirstOrDefault(x => x.locate == angelEyeSetGuarderPacketRes.guarder.locate);
            if (guarder != null)
            {
                mine.guarders.Remove(guarder);
            }
            mine.guarders.Add(angelEyeSetGuarderPacketRes.guarder);
        }
    }

    /// <summary>
    /// 取得挖礦報酬
    /// </summary>
    /// <param name="_mineId">挖礦Id</param>
    public IEnumerator GetMineReward(int _mineId, System.Action<Acquisition> resFunc)
    {
        response = false;
        bool isSendToServer = true;

        AngelEyeGetMineRewardPacket angelEyeGetMineRewardPacket = new AngelEyeGetMineRewardPacket { mineId = _mineId };
        AngelEyeGetMineRewardPacketRes angelEyeGetMineRewardPacketRes = null;
        System.Action<AngelEyeGetMineRewardPacketRes> getMineRewardResponce =
            (_angelEyeGetMineRewardPacketRes) =>
            {
                angelEyeGetMineRewardPacketRes = _angelEyeGetMineRewardPacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeGetMineRewardPacket, getMineRewardResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeGetMineRewardPacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeGetMineRewardPacketRes.errorCode);
            yield break;
        }
        // The reward goes into the bag before the mine is dropped from the cache, and the same
        // reward object is then handed to the callback.
        dataModule.bagService.AddAcquisition(angelEyeGetMineRewardPacketRes.reward);
        // A mine whose reward has been collected is removed from mineList, so it no longer shows
        // in GetMineListData.
        ClearMine(_mineId);

        if (resFunc != null)
        {
            resFunc(angelEyeGetMineRewardPacketRes.reward);
        }
    }

    /// <summary>
    /// 取得被搶挖礦資料。
    /// </summary>
    public IEnumerator GetRobMineData()
    {
        response = false;
        bool isSendToServer = true;

        System.Action<AngelEyeRobGetMinePacketRes> robGetMineResponce =
            (_angelEyeRobGetMinePacketRes) =>
            {
                // Stores the reply before anything else, so GetRobMine and the cost getters see it
                // as soon as the callback has run.
                robGetMinePacketRes = _angelEyeRobGetMinePacketRes;
                // A reward in this reply is added to the bag immediately, inside the callback.
                if (_angelEyeRobGetMinePacketRes.reward != null)
                {
                    dataModule.bagService.AddAcquisition(_angelEyeRobGetMinePacketRes.reward);
                }
                isSendToServer = false;
            };
        View.SendPacketToServer(new AngelEyeRobGetMinePacket(), robGetMineResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        // Waits for the guarder HP fetch to finish, so this coroutine ends only once
        // robGuarderHpDict has been rebuilt.
        yield return ViewManager.Inst.StartCoroutine(GetRobMineGuarderHp());
    }

    /// <summary>
    /// 取得被搶的守護者Hp。
    /// </summary>
    /// <returns>取得被搶的守護者Hp。</returns>
    private IEnumerator GetRobMineGuarderHp()
    {
        // The old HP cache is cleared first. With no target mine, or a mine without guarders, it
        // stays null.
        robGuarderHpDict = null;

        Mine _robMine = GetRobMine();
        if (_robMine == null)
        {
            yield break;
        }

        if (_robMine.guarders == null || _robMine.guarders.Count <= 0)
        {
            yield break;
        }

        robGuarderHpDict = new Dictionary<int, List<PartnerHP>>();
        // Resets response only once guarders exist. For a mine without guarders, it keeps whatever
        // value the caller left.
        response = false;

        // Requests slots 0 and 1 in turn, one round trip each. A failure stops the loop and keeps
        // the entries already added.
        for (int i = 0; i <= 1; i++)
        {
            bool isSendToServer = true;

            AngelEyeGetRobMineGuarderHpPacket angelEyeGetRobMineGuarderHpPacket = new AngelEyeGetRobMineGuarderHpPacket { locate = i };
            AngelEyeGetRobMineGuarderHpPacketRes angelEyeGetRobMineGuarderHpPacketRes = null;
            System.Action<AngelEyeGetRobMineGuarderHpPacketRes> getRobMineGuarderHpResponce =
                (_angelEyeGetRobMineGuarderHpPacketRes) =>
                {
                    angelEyeGetRobMineGuarderHpPacketRes = _angelEyeGetRobMineGuarderHpPacketRes;
                    isSendToServer = false;
                };
            View.SendPacketToServer(angelEyeGetRobMineGuarderHpPacket, getRobMineGuarderHpResponce, true);

            while (isSendToServer)
            {
                yield return null;
            }

            response = angelEyeGetRobMineGuarderHpPacketRes.errorCode >= 0;
            if (!response)
            {
                MessageWindow.OpenServerError(angelEyeGetRobMineGuarderHpPacketRes.errorCode);
                yield break;
            }

            // Keyed by the slot index i, which GetRobGuarderHpList and StartRobBattle use to look
            // the list up.
            robGuarderHpDict.Add(i, angelEyeGetRobMineGuarderHpPacketRes.guarderHpList);
        }
    }

    /// <summary>
    /// 開始探索。
    /// </summary>
    public IEnumerator StartExplore()
    {
        response = false;
        // With too few items, the coroutine ends before any request is sent, and response stays
        // false.
        if (!IsExploreEnoughCost())
        {
            yield break;
        }

        bool isSendToServer = true;

        AngelEyeExploreMinePacketRes angelEyeExploreMinePacketRes = null;
        System.Action<AngelEyeExploreMinePacketRes> exploreMineResponce =
            (_angelEyeExploreMinePacketRes) =>
            {
                angelEyeExploreMinePacketRes = _angelEyeExploreMinePacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(new AngelEyeExploreMinePacket(), exploreMineResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeExploreMinePacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeExploreMinePacketRes.errorCode);
            yield break;
        }

        // Exploring replaces the target mine and counts one more explore in the stored reply. With
        // no stored reply, neither happens.
        if (robGetMinePacketRes != null)
        {
            robGetMinePacketRes.mines = angelEyeExploreMinePacketRes.mine;
            robGetMinePacketRes.exploreTimes++;
        }

        // Runs after the increment above, so the amount removed from the bag is GetExploreCost()
        // for the updated explore count.
        dataModule.bagService.RemoveItemByItemId(Constants.ItemId.EXPAND_TICKET, GetExploreCost());

        //探索後重新取得被搶守護者Hp
        yield return ViewManager.Inst.StartCoroutine(GetRobMineGuarderHp());
    }

    /// <summary>
    /// 免費戰鬥。
    /// </summary>
    public IEnumerator FreeRobBattle()
    {
        response = false;

        // 是否有免費的方式可進行搶奪。
        if (!IsRobFree())
        {
            yield break;
        }

    	bool isSendToServer = true;

        AngelEyeRobMineFreeBattlePacketRes angelEyeRobMineFreeBattlePacketRes = null;
        System.Action<AngelEyeRobMineFreeBattlePacketRes> robMineFreeBattleResponce =
            (_angelEyeRobMineFreeBattlePacketRes) =>
            {
                angelEyeRobMineFreeBattlePacketRes = _angelEyeRobMineFreeBattlePacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(new AngelEyeRobMineFreeBattlePacket(), robMineFreeBattleResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeRobMineFreeBattlePacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeRobMineFreeBattlePacketRes.errorCode);
            yield break;
        }

        // The battle reward replaces the one GetRobMineReward returns, and a non-null reward is
        // also added to the bag.
        if (robGetMinePacketRes != null)
        {
            robGetMinePacketRes.reward = angelEyeRobMineFreeBattlePacketRes.reward;
        }

        if (angelEyeRobMineFreeBattlePacketRes.reward != null)
        {
            dataModule.bagService.AddAcquisition(angelEyeRobMineFreeBattlePacketRes.reward);
        }
    }

    /// <summary>
    /// 開始搶奪戰鬥。
    /// </summary>
    /// <param name="_partnerIds">夥伴編號。</param>
    /// <param name="_buffIds">夥伴Buff編號。</param>
    public IEnumerator StartRobBattle(List<long> _partnerIds, List<long> _buffIds)
    {
        response = false;

        // The rob cost check comes first. With too few items, nothing is sent and response stays
        // false.
        if (!IsRobEnoughCost())
        {
            yield break;
        }

        // 預計攻打守護者位置。
        int _locate = -1;
        // Targets the first slot, 0 before 1, whose HP list has an entry with HP above 0. With no
        // such slot, _locate stays -1 and is sent as is.
        for (int i = 0; i <= 1; i++)
        {
            // 有無該位置的守護者Hp資料。
            List<PartnerHP> partnerHpList = GetRobGuarderHpList(i);
            if (partnerHpList == null || partnerHpList.Count <= 0)
            {
                continue;
            }

            // 該位置的守護者是否存活。
            PartnerHP partnerHp = partnerHpList.FirstOrDefault(x => x.HP > 0);
            if (partnerHp != null)
            {
                _locate = i;
                break;
            }
        }

        bool isSendToServer = true;

        AngelEyeRobMineBattlePacket angelEyeRobMineBattlePacket = new AngelEyeRobMineBattlePacket();
        // The buff and partner ids are copied into the packet's lists in the order the caller gave
        // them.
        angelEyeRobMineBattlePacket.attackGuarderLocate = _locate;
        angelEyeRobMineBattlePacket.buffids.AddRange(_buffIds);
        angelEyeRobMineBattlePacket.partnerIds.AddRange(_partnerIds);

        AngelEyeRobMineBattlePacketRes angelEyeRobMineBattlePacketRes = null;
        System.Action<AngelEyeRobMineBattlePacketRes> robMineBattleResponce =
            (_angelEyeRobMineBattlePacketRes) =>
            {
                angelEyeRobMineBattlePacketRes = _angelEyeRobMineBattlePacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(angelEyeRobMineBattlePacket, robMineBattleResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeRobMineBattlePacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeRobMineBattlePacketRes.errorCode);
            yield break;
        }

        // Stored only on success. A failed battle keeps the id from the previous successful one.
        robBattleId = angelEyeRobMineBattlePacketRes.battleId;
    }

    /// <summary>
    /// 搶奪戰鬥結束。
    /// </summary>
    /// <param name="_myPartnerHpList">己方夥伴Hp列表。</param>
    /// <param name="_enemypartnerHpList">敵方守護者Hp列表。</param>
    public IEnumerator RobBattleFinish(List<PartnerHP> _myPartnerHpList, List<PartnerHP> _enemypartnerHpList)
    {
        response = false;
        bool isSendToServer = true;

        AngelEyeRobMineBattleResultPacket angelEyeRobMineBattleResultPacket = new AngelEyeRobMineBattleResultPacket();
        // Both HP lists are copied into the result packet in the caller's order.
        angelEyeRobMineBattleResultPacket.partnerHpList.AddRange(_myPartnerHpList);
        angelEyeRobMineBattleResultPacket.guarderHpList.AddRange(_enemypartnerHpList);

        AngelEyeRobMineBattlePacketResultRes angelEyeRobMineBattleResultPacketRes = null;
        System.Action<AngelEyeRobMineBattlePacketResultRes> robMineBattleResultResponce =
            (_angelEyeRobMineBattleResultPacketRes) =>
            {
                angelEyeRobMineBattleResultPacketRes = _angelEyeRobMineBattleResultPacketRes;
                isSendToServer = false;
            };
        // This request passes an explicit reply PacketType, unlike the other requests in this
        // class.
        View.SendPacketToServer(angelEyeRobMineBattleResultPacket, robMineBattleResultResponce, PacketType.AngelEyeRobMineBattlePacketResultRes, true);

        while (isSendToServer)
        {
            yield return null;
        }

        response = angelEyeRobMineBattleResultPacketRes.errorCode >= 0;
        if (!response)
        {
            MessageWindow.OpenServerError(angelEyeRobMineBattleResultPacketRes.errorCode);
            yield break;
        }
    }

    /// <summary>
    /// 取得德爾菲曼陀羅日誌。
    /// </summary>
    public IEnumerator GetDiaryData()
    {
        response = false;
        bool isSendToServer = true;

        AngelEyeGetDiaryPacketRes angelEyeGetDiaryPacketRes = null;
        System.Action<AngelEyeGetDiaryPacketRes> getDiaryResponce =
            (_angelEyeGetDiaryPacketRes) =>
            {
                angelEyeGetDiaryPacketRes = _angelEyeGetDiaryPacketRes;
                isSendToServer = false;
            };
        View.SendPacketToServer(new AngelEyeGetDiaryPacket(), getDiaryResponce, true);

        while (isSendToServer)
        {
            yield return null;
        }

        // Replaces the diary cache with whatever list the reply carries.
        diaryList = angelEyeGetDiaryPacketRes.diarys;
    }
}
