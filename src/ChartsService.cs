/*
 * Client-side cache and network layer for ranking activities. It requests the activity list, the
 * player's contributions, rank rewards, leaderboards and exchange lists from the server, and keeps
 * each in a dictionary keyed by activity id that the UI queries read from. Most getters send a
 * packet only when the cache has no entry, while the leaderboard is fetched again once its copy is
 * older than an hour. Coroutine methods wait on a local flag until the response callback clears
 * it, and callback-style methods pass the result to the caller when the packet returns. Claimed
 * rank rewards and read activities are stored in player prefs as comma-separated id lists, and a
 * server broadcast drops cached data and starts a reload.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Packet;

/// <summary>
/// 抓取排行榜資料
/// </summary>
public class ChartsService : ServiceBase, IChartsService
{
    /// <summary>
    /// Age limit in hours for a cached leaderboard. GetPlayerInfo subtracts it from the current
    /// time and compares the result with the stored update time.
    /// </summary>
    private const int CHARTS_UPDATE_PER_HOUR = 1; //排行榜資訊距上一次更新時數

    /// <summary>
    /// A null or empty list means the activity list must be fetched again.
    /// SendChartsGetActivityPacket returns early when this list has entries, and the refresh
    /// broadcast sets it back to null.
    /// </summary>
    private List<ChartsActivityDetail> chartsActivityDetail = null; //活動列表所有資料
    /// <summary>
    /// Created on the first contribution request and filled by activity id. Many getters below
    /// index it directly, so they expect an entry for every id they are given.
    /// </summary>
    private Dictionary<long, ChartsMyActivityInfo> myActivityInfo = null; //玩家本身資訊 Key：活動ID
    /// <summary>
    /// Lazily created by GetRankReward before any reward-list packet is sent, because the response
    /// handler writes into it without a null check.
    /// </summary>
    private Dictionary<long, List<ChartsRankReward>> rankReward = null; //排行榜獎勵和資料 Key：活動ID
    private Dictionary<long, List<ChartsPlayerInfo>> playerInfo = null; //玩家資訊 Key：活動ID
    private Dictionary<long, DateTime> playerInfoUpdateTime = null; //玩家排行榜資料更新時間 Key：活動ID
    private Dictionary<long, List<ChartsExchangeReward>> personalExchangeList = null; //個人兌換獎勵 Key：活動ID
    private Dictionary<long, List<ChartsExchangeReward>> globalExchangeList = null; //全服兌換獎勵 Key：活動ID
    /// <summary>
    /// Filled in step with rankReward by the same response, so a cache hit in GetRankReward needs
    /// both keys.
    /// </summary>
    private Dictionary<long, int> requiredContribution = null; //到達required contribution時領獎 Key：活動ID
    /// <summary>
    /// Copied from the activity-list response. CheckGlobalReward falls back to it while
    /// contribution data is not yet loaded.
    /// </summary>
    private bool hasGlobalRewardToGet = false;
    /// <summary>
    /// Keyed by URL. OnDestroy does not clear it, so downloaded banners outlive the other caches.
    /// </summary>
    private Dictionary<string, Texture2D> ActivityBannerDic = new Dictionary<string, Texture2D>();// 取得活動banner Dictionary <key:圖片url, Texture2D>

    /// <summary>
    /// onRefreshDetail is invoked when a refresh broadcast arrives while no charts view exists, so
    /// other screens can reload their own data.
    /// </summary>
    public delegate void OnRefresh();
    /// <summary>
    /// 伺服器通知更新的回呼
    /// </summary>
    public OnRefresh onRefreshDetail { get; set; }

    #region 取資料

    /// <summary>
    /// 更新資料
    /// </summary>
    public IEnumerator UpdateData()
    {
        // Sequential: the activity list is requested first, then contributions. The activity
        // handler may also start a contribution request of its own when none is cached, but both
        // responses overwrite entries by key, so the outcome is the same.
        yield return ViewManager.Inst.StartCoroutine(SendChartsGetActivityPacket());
        yield return ViewManager.Inst.StartCoroutine(SendChartsGetMyContributionPacket());
    }

    /// <summary>
    /// 排行榜⇔５５４ ChartsRefreshActivityPacket：活動刷新事件
    /// </summary>
    public void ChartsRefreshActivityPacketBc()
    {
        // Registers the broadcast handlers. Removing each handler before adding it keeps a single
        // registration when this method runs more than once.
        INetworkModule networkModule = TeldatiaModuleManager.networkModule;

        networkModule.RemovePacketHandler<ChartsRefreshActivityPacketBc>();
        networkModule.AddPacketHandler<ChartsRefreshActivityPacketBc>(
            (ChartsRefreshActivityPacketBc _packet) =>
            {
                // Dropping the list makes the next SendChartsGetActivityPacket request it again
                // instead of returning early. Contributions, rank rewards and leaderboards stay
                // cached.
                chartsActivityDetail = null;

                // When the charts view is open, the player must confirm before the reload, and the
                // view is then rebuilt. Otherwise the caches are cleared at once and listeners are
                // notified.
                if (true == ChartsSystem.IsExist)
                {
                    MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
                    TeldatiaModuleManager.dataModule.GetGameText("CHARTS_UPDATE_MESSAGE_TITLE"),
                    TeldatiaModuleManager.dataModule.GetGameText("CHARTS_UPDATE_MESSAGE_DESC"),
                    () =>
                    {
                        // The exchange lists are emptied rather than set to null, so
                        // SendChartsGetActivityPacket sees a count of zero and requests them again
                        // for each activity.
                        if (null != globalExchangeList)
                        {
                            globalExchangeList.Clear();
                        }
                        if (null != personalExchangeList)
                        {
                            personalExchangeList.Clear();
                        }

                        ViewManager.Inst.StartCoroutine(UpdateData());
                        TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
                    },
                    TeldatiaModuleManager.dataModule.GetGameText("CHARTS_UPDATE_MESSAGE_BUTTON"));
                }
                else
                {
                    if (null != globalExchangeList)
                    {
                        globalExchangeList.Clear();
                    }
                    if (null != personalExchangeList)
                    {
                        personalExchangeList.Clear();
                    }

                    if (null != onRefreshDetail)
                    {
                        onRefreshDetail();
                    }
                }
            });

        // Remaining-contribution syncs update one activity in place and do not reload the whole
        // list.
        networkModule.RemovePacketHandler<ChartsRemainContributionSyncPacket>();
        networkModule.AddPacketHandler<ChartsRemainContributionSyncPacket>(OnChartsRemainContributionSyncPacket);
    }

    /// <summary>
    /// 排行榜⇔ ActivityTimesUp 存活結束 領取排行榜獎勵
    /// </summary>
    public IEnumerator ChartsTimeupGetRankReward(MonoBehaviour coroutineObject, ChartsActivityDetail detail)
    {
        // Three guards run before the claim: a null detail, an activity already marked as claimed
        // in player prefs, and an activity whose end time, converted to local time, is not yet in
        // the past. For example, if now equals the end time exactly, nothing is sent.
        if (null == detail)
        {
            yield break;
        }

        if (true == IsGetRankRewardActivity(detail.activityId))
        {
            TeldatiaDebug.Log("ChartsService.ChartsTimeupGetRankReward()：此活動已領過排行獎勵！");
            yield break;
        }

        if (TeldatiaModuleManager.timeModule.Now <= TeldatiaModuleManager.timeModule.ConvertToLocalTime(detail.endTime))
        {
            TeldatiaDebug.Log("ChartsService.ChartsTimeupGetRankReward()：活動未結束！");
            yield break;
        }

        // Runs on the caller's MonoBehaviour, so the claim stops if that object is destroyed.
        yield return coroutineObject.StartCoroutine(ChartsGetRankRewardPacket(detail.activityId));
    }

    /// <summary>
    /// 封包：排行榜可用的活動列表
    /// </summary>
    public IEnumerator SendChartsGetActivityPacket()
    {
        // A non-empty list means the activity list is cached and no packet is sent.
        // RefreshGetRankRewardActivity is also skipped in that case.
        if (null != chartsActivityDetail && 0 < chartsActivityDetail.Count)
        {
            yield break;
        }

        bool isSend = true;
        Action<ChartsGetActivityPacketRes> res = (chartsGetActivityPacketRes) =>
        {
            // The flag is cleared first so the waiting loop below ends on the error path too.
            isSend = false;

            // Any non-zero code is treated as an error here, while the other handlers in this
            // class treat only negative codes as errors.
            if (0 != chartsGetActivityPacketRes.errorCode)
            {
                NewMessageWindow.ErrorCode(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    chartsGetActivityPacketRes.errorCode);
                return;
            }

            chartsActivityDetail = chartsGetActivityPacketRes.details; //可用的活動
            hasGlobalRewardToGet = chartsGetActivityPacketRes.hasGlobalRewardToGet;

            // Contributions are needed by the sort and hint methods, so they are requested when
            // not yet loaded. The request runs on its own coroutine and is not awaited.
            if (null == myActivityInfo || 0 >= myActivityInfo.Count)
            {
                ViewManager.Inst.StartCoroutine(SendChartsGetMyContributionPacket());
            }

            // Each personal exchange list is prefetched with an empty callback, only to fill the
            // cache. Each response also refreshes the homepage hint.
            if (null == personalExchangeList || 0 >= personalExchangeList.Count)
            {
                foreach (var ChartsActivityDetail in chartsActivityDetail)
                {
                    GetPersonalExchangeList(
                        ChartsActivityDetail.activityId,
                        (activityList) =>
                        {
                        });
                }
            }
        };

        // The final false argument is also used by the other coroutine-based requests, which wait
        // for the reply through isSend, while the callback-style requests pass true.
        View.SendPacketToServer<ChartsGetActivityPacketRes>(new ChartsGetActivityPacket(), res, false);

        while (true == isSend)
        {
            yield return null;
        }

        // Runs after the response, so the claimed-reward record is pruned against the newly
        // received list. After an error the list may still be null, and the method then returns
        // without changes.
        RefreshGetRankRewardActivity();
    }

    /// <summary>
    /// 封包：玩家在所有活動的貢獻度，有排名可用的即可
    /// </summary>
    private IEnumerator SendChartsGetMyContributionPacket()
    {
        // The dictionary is created before sending so the handler can merge into it, and so a
        // request that fails still leaves a non-null, empty cache.
        if (null == myActivityInfo)
        {
            myActivityInfo = new Dictionary<long, ChartsMyActivityInfo>();
        }
        bool isSend = true;
        Action<ChartsGetMyContributionPacketRes> res = (chartsGetMyContributionPacketRes) =>
        {
            isSend = false;

            // On a negative code the existing entries are kept unchanged and an error window is
            // shown.
            if (0 > chartsGetMyContributionPacketRes.errorCode)
            {
                MessageWindow.OpenServerError(chartsGetMyContributionPacketRes.errorCode);
                return;
            }

            // Merges by activity id. Entries for activities missing from this response are kept,
            // not removed.
            foreach (var chartsMyActivityInfo in chartsGetMyContributionPacketRes.myActivityInfos)
            {
                if (myActivityInfo.ContainsKey(chartsMyActivityInfo.activityId))
                {
                    myActivityInfo[chartsMyActivityInfo.activityId] = chartsMyActivityInfo;
                }
                else
                {
                    myActivityInfo.Add(chartsMyActivityInfo.activityId, chartsMyActivityInfo);
                }
            }
        };

        View.SendPacketToServer<ChartsGetMyContributionPacketRes>(new ChartsGetMyContributionPacket(), res, false);

        while (true == isSend)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 封包：抓取該活動貢獻度獎勵資訊
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="endFunc">封包結束 callback function</param>
    private void SendChartsGetActivityRewardListPacket(
        long activityId,
        Action<List<ChartsRankReward>, int> endFunc)
    {
        // Called only from GetRankReward, which creates rankReward and requiredContribution
        // beforehand. The handler writes into both without null checks.
        var packet = new ChartsGetActivityRewardListPacket();
        packet.activityId = activityId;

        Action<ChartsGetActivityRewardListPacketRes> res = (chartsGetActivityRewardListPacketRes) =>
        {
            if (0 > chartsGetActivityRewardListPacketRes.errorCode)
            {
                MessageWindow.OpenServerError(chartsGetActivityRewardListPacketRes.errorCode);
                // On error the caller gets a null list and a required contribution of 0, and the
                // cache is left untouched, so the next call sends the packet again.
                endFunc(null, 0);
                return;
            }

            if (rankReward.ContainsKey(activityId))
            {
                rankReward[activityId] = chartsGetActivityRewardListPacketRes.rewards;
            }
            else
            {
                rankReward.Add(activityId, chartsGetActivityRewardListPacketRes.rewards);
            }

            if (requiredContribution.ContainsKey(activityId))
            {
                requiredContribution[activityId] = chartsGetActivityRewardListPacketRes.requiredContribution;
            }
            else
            {
                requiredContribution.Add(activityId, chartsGetActivityRewardListPacketRes.requiredContribution);
            }

            // The values are read back from the cache, so the caller sees exactly what later cache
            // hits will return.
            endFunc(rankReward[activityId], requiredContribution[activityId]);
        };

        View.SendPacketToServer<ChartsGetActivityRewardListPacketRes>(packet, res, true);
    }

    /// <summary>
    /// 封包：抓取排行版資料
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="resFunc">結束回呼</param>
    private void SendGetChartsPacket(long activityId, Action resFunc)
    {
        // Expects playerInfo and playerInfoUpdateTime to exist. GetPlayerInfo creates both before
        // calling.
        var packet = new GetChartsPacket();
        packet.activityId = activityId;

        Action<GetChartsPacketRes> res = (getChartsPacketRes) =>
        {
            if (0 > getChartsPacketRes.errorCode)
            {
                MessageWindow.OpenServerError(getChartsPacketRes.errorCode);
                // On error resFunc still runs. For an activity never fetched, its callback then
                // passes an empty list to the caller.
                resFunc();
                return;
            }

            // The leaderboard and its timestamp are replaced together. The timestamp uses local
            // client time, which is what GetPlayerInfo later compares against.
            if (playerInfo.ContainsKey(activityId))
            {
                playerInfo[activityId] = getChartsPacketRes.players;
            }
            else
            {
                playerInfo.Add(activityId, getChartsPacketRes.players);
            }

            if (playerInfoUpdateTime.ContainsKey(activityId))
            {
                playerInfoUpdateTime[activityId] = TeldatiaModuleManager.timeModule.Now;
            }
            else
            {
                playerInfoUpdateTime.Add(activityId, TeldatiaModuleManager.timeModule.Now);
            }

            resFunc();
        };

        View.SendPacketToServer<GetChartsPacketRes>(packet, res, true);
    }

    /// <summary>
    /// 封包：抓取兌換清單
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="type">
    /// 清單類別：
    /// 0.個人
    /// 1.全服
    /// </param>
    /// <param name="endFunc">封包結束 callback function</param>
    private void SendChartsGetExchangeListPacket(long activityId, int type, Action<List<ChartsExchangeReward>> endFunc)
    {
        // The type value selects which dictionary receives the response, and it must match one of
        // the two ChartsTypeId exchange values.
        var packet = new ChartsGetExchangeListPacket();
        packet.activityId = activityId;
        packet.type = type;

        Action<ChartsGetExchangeListPacketRes> res = (chartsGetExchangeListPacketRes) =>
        {
            if (0 > chartsGetExchangeListPacketRes.errorCode)
            {
                MessageWindow.OpenServerError(chartsGetExchangeListPacketRes.errorCode);
                // On error the caller receives null, nothing is cached, and the hint update below
                // is skipped.
                endFunc(null);
                return;
            }

            switch (type)
            {
                case (int)ChartsTypeId.EXCHANGE_TYPE_PERSON:
                    {
                        if (personalExchangeList.ContainsKey(activityId))
                        {
                            personalExchangeList[activityId] = chartsGetExchangeListPacketRes.rewards;
                        }
                        else
                        {
                            personalExchangeList.Add(activityId, chartsGetExchangeListPacketRes.rewards);
                        }
                        endFunc(personalExchangeList[activityId]);
                    }
                    break;
                case (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL:
                    {
                        if (globalExchangeList.ContainsKey(activityId))
                        {
                            globalExchangeList[activityId] = chartsGetExchangeListPacketRes.rewards;
                        }
                        else
                        {
                            globalExchangeList.Add(activityId, chartsGetExchangeListPacketRes.rewards);
                        }
                        endFunc(globalExchangeList[activityId]);
                    }
                    break;
                default:
                    // An unknown type throws inside the response callback, after nothing has been
                    // stored and before the hint refresh.
                    throw new System.NotSupportedException("未知的類型：" + type);
            }

            // Each list that arrives re-evaluates the personal-exchange hint, so the homepage hint
            // tracks whichever lists have loaded so far.
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.CHARTS_ACTIVITY, CheckPersonExchangeReward());
        };

        View.SendPacketToServer<ChartsGetExchangeListPacketRes>(packet, res, true);
    }

    /// <summary>
    /// 封包：兌換獎勵
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="type">
    /// 兌換類型：
    /// 0.個人
    /// 1.全服
    /// </param>
    /// <param name="itemSid">獎勵道具 Sid</param>
    /// <param name="endFunc">封包結束 callback function</param>
    private void SendChartsExchangeRewardPacket(long activityId, int type, int itemSid, Action<Acquisition> endFunc)
    {
        // Callers always pass an id whose exchange list and contribution info are already cached.
        // The success handler indexes both directly.
        var packet = new ChartsExchangeRewardPacket();
        packet.activityId = activityId;
        packet.type = type;
        packet.itemSid = itemSid;

        Action<ChartsExchangeRewardPacketRes> res = (chartsExchangeRewardPacketRes) =>
        {
            // On error only a message window is shown. endFunc is not called, so callers must not
            // wait on it for failures.
            if (0 > chartsExchangeRewardPacketRes.errorCode)
            {
                NewMessageWindow.ErrorCode(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    chartsExchangeRewardPacketRes.errorCode);
                return;
            }

            ChartsExchangeReward CER = null;

            switch (type)
            {
                case (int)ChartsTypeId.EXCHANGE_TYPE_PERSON:
                    {
                        // The cached reward is found by item id and updated locally to match the
                        // exchange, without refetching the list.
                        CER = personalExchangeList[activityId].FirstOrDefault(
                        (x) =>
                        {
                            return x.reward.id.Equals(itemSid);
                        });

                        // Local bookkeeping: the item's cost is subtracted from the remaining
                        // points. For example, 1,000 remaining minus a cost of 300 leaves 700, and
                        // the use count goes up by one.
                        myActivityInfo[activityId].myRemainContribution -= CER.requiredContribution;
                        CER.alreadyExchangeTimes++;

                        break;
                    }

                case (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL:
                    {
                        CER = globalExchangeList[activityId].FirstOrDefault(
                        (x) =>
                        {
                            return x.reward.id.Equals(itemSid);
                        });

                        CER.alreadyExchangeTimes++;

                        // The global-reward flag is recomputed from the cached list. It becomes 1
                        // when any reward still has uses left (a maximum of -1 means unlimited)
                        // and its requirement is no higher than the global contribution. For
                        // example, if a reward with max 1 has already been used once it is
                        // skipped, and a reward with max -1 needing 500 while the global total is
                        // 600 sets the flag.
                        myActivityInfo[activityId].hasGlobalReward = 0;
                        foreach (var exchangeReward in globalExchangeList[activityId])
                        {
                            if (exchangeReward.maxExchangeTimes != -1 &&
                                exchangeReward.alreadyExchangeTimes >= exchangeReward.maxExchangeTimes)
                            {
                                continue;
                            }

                            if (myActivityInfo[activityId].globalContribution < exchangeReward.requiredContribution)
                            {
                                continue;
                            }

                            myActivityInfo[activityId].hasGlobalReward = 1;
                            break;
                        }

                        break;
                    }
                default:
                    throw new System.NotSupportedException("未知的類型：" + type);
            }

            // Acquisition describes the granted item and is passed to the caller for display.
            endFunc(chartsExchangeRewardPacketRes.item);
        };

        View.SendPacketToServer<ChartsExchangeRewardPacketRes>(packet, res, true);
    }

    /// <summary>
    /// 排行榜⇔ ChartsGetRankRewardPacket 領取排行獎勵
    /// </summary>
    /// <param name="activityId">結束的活動 ID</param>
    /// <returns></returns>
    private IEnumerator ChartsGetRankRewardPacket(long activityId)
    {
        bool isSend = true;

        Action<ChartsGetRankRewardPacketRes> res = (chartsGetRankRewardPacketRes) =>
        {
            // Only -281302 leaves the activity unrecorded, so ChartsTimeupGetRankReward can try
            // again later. Every other code, including 0, marks the activity as claimed in player
            // prefs.
            switch (chartsGetRankRewardPacketRes.errorCode)
            {
                case -281302:
                    TeldatiaDebug.Log("ChartsService.ChartsGetRankRewardPacket()：可以領但是領失敗 -281302");
                    break;
                case -281303:
                case -281301:
                default:
                    TeldatiaDebug.Log("ChartsService.ChartsGetRankRewardPacket()：可以領且領成功 or 不可領，記錄為已領 " + chartsGetRankRewardPacketRes.errorCode);
                    RecordGetRankRewardActivity(activityId);
                    break;
            }

            // Cleared after the record is written, so the awaiting coroutine resumes with player
            // prefs already updated.
            isSend = false;
        };

        View.SendPacketToServer<ChartsGetRankRewardPacketRes>(
            new ChartsGetRankRewardPacket()
            {
                activityId = activityId
            }, res, false);

        while (true == isSend)
        {
            yield return null;
        }
    }

    #endregion

    #region 處理資料

    /// <summary>
    /// 跳轉的活動
    /// </summary>
    public ChartsActivityDetail JumpActivity { get; set; } //null == JumpActivity 表示沒有要直跳

    /// <summary>
    /// 取得活動列表中ChartsActivityDetail
    /// </summary>
    /// <returns></returns>
    public List<ChartsActivityDetail> GetChartsActivityDetail()
    {
        // Returns the cached list itself, not a copy, and it can be null before the first fetch or
        // after a refresh broadcast.
        return chartsActivityDetail;
    }

    /// <summary>
    /// 取得排序後ChartsActivityDetail
    /// </summary>
    /// <returns></returns>
    public List<ChartsActivityDetail> GetSortChartsActivityDetail()
    {
        // Builds four groups in this order: unread with a global reward, unread without, read
        // with, read without. Each activity needs an entry in myActivityInfo, because the lookups
        // below index it directly.
        List<ChartsActivityDetail> newActivityTopList = new List<ChartsActivityDetail>();
        List<ChartsActivityDetail> newActivityBottomList = new List<ChartsActivityDetail>();
        List<ChartsActivityDetail> oldActivityTopList = new List<ChartsActivityDetail>();
        List<ChartsActivityDetail> oldActivityBottomList = new List<ChartsActivityDetail>();
        foreach (var activityInfo in chartsActivityDetail)
        {
            if (IsNewActivity(activityInfo.activityId))
            {
                if (myActivityInfo[activityInfo.activityId].hasGlobalReward.Equals(1))
                {
                    newActivityTopList.Add(activityInfo);
                }
                else
                {
                    newActivityBottomList.Add(activityInfo);
                }
            }
            else
            {
                if (myActivityInfo[activityInfo.activityId].hasGlobalReward.Equals(1))
                {
                    oldActivityTopList.Add(activityInfo);
                }
                else
                {
                    oldActivityBottomList.Add(activityInfo);
                }
            }
        }

        // Groups with a claimable reward sort by end time and the others by start time, both
        // newest first, so the order within each group differs.
        SortChartsActivityDetail(newActivityTopList, true);
        SortChartsActivityDetail(newActivityBottomList, false);
        SortChartsActivityDetail(oldActivityTopList, true);
        SortChartsActivityDetail(oldActivityBottomList, false);

        List<ChartsActivityDetail> outPutDetailList = new List<ChartsActivityDetail>();
        outPutDetailList.AddRange(newActivityTopList);
        outPutDetailList.AddRange(newActivityBottomList);
        outPutDetailList.AddRange(oldActivityTopList);
        outPutDetailList.AddRange(oldActivityBottomList);

        return outPutDetailList;
    }

    /// <summary>
    /// 紀錄是否已領取排行榜獎勵
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    private bool IsGetRankRewardActivity(long activityId)
    {
        // Player prefs hold claimed activity ids as one comma-separated string, for example
        // "12,34". An empty or missing value means nothing has been claimed.
        string rankRewardActivityString = TeldatiaModuleManager.playerPrefsModule.GetString("IsGetRankRewardActivity");
        if (string.IsNullOrEmpty(rankRewardActivityString))
        {
            return false;
        }
        string[] rankRewardActivityArray = rankRewardActivityString.Split(',');
        // Every part must parse as a long. This list is written only by
        // RecordGetRankRewardActivity and RefreshGetRankRewardActivity.
        List<long> rankRewardActivityList = rankRewardActivityArray.Select(x => long.Parse(x)).ToList();

        return rankRewardActivityList.Contains(activityId);
    }

    /// <summary>
    /// 記錄已領取排行榜獎勵
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    private void RecordGetRankRewardActivity(long activityId)
    {
        string rankRewardActivityString = TeldatiaModuleManager.playerPrefsModule.GetString("IsGetRankRewardActivity");
        if (string.IsNullOrEmpty(rankRewardActivityString))
        {
            rankRewardActivityString = activityId.ToString();
        }
        else
        {
            // Appends only when the id is not already present. For example, "12,34" plus 56
            // becomes "12,34,56", and adding 34 again leaves the string unchanged.
            if (false == rankRewardActivityString.Split(',').Contains(activityId.ToString()))
            {
                rankRewardActivityString += "," + activityId;
            }
        }
        TeldatiaModuleManager.playerPrefsModule.SetString("IsGetRankRewardActivity", rankRewardActivityString);
    }

    /// <summary>
    /// 更新是否已領取排行榜獎勵資料
    /// </summary>
    private void RefreshGetRankRewardActivity()
    {
        // Nothing is pruned while the activity list is unknown, so stored ids are not lost after a
        // failed fetch.
        if (null == chartsActivityDetail || 0 >= chartsActivityDetail.Count)
        {
            return;
        }

        string rankRewardActivityString = TeldatiaModuleManager.playerPrefsModule.GetString("IsGetRankRewardActivity");
        if (string.IsNullOrEmpty(rankRewardActivityString))
        {
            return;
        }

        string[] rankRewardActivityArray = rankRewardActivityString.Split(',');
        List<long> rankRewardActivityList = rankRewardActivityArray.Select(x => long.Parse(x)).ToList();

        // Keeps only the ids that are still in the current activity list. For example, stored
        // "12,34" with current activities 34 and 56 becomes "34", and if none match an empty
        // string is written.
        List<long> refreshRankRewardActivityList = new List<long>();
        foreach (var activityDetail in chartsActivityDetail)
        {
            if (true == rankRewardActivityList.Contains(activityDetail.activityId))
            {
                refreshRankRewardActivityList.Add(activityDetail.activityId);
            }
        }

        string rankRewardActivityStringResult = string.Join(",", refreshRankRewardActivityList.ConvertAll(x => x.ToString()).ToArray());
        TeldatiaModuleManager.playerPrefsModule.SetString("IsGetRankRewardActivity", rankRewardActivityStringResult);
    }

    /// <summary>
    /// 根據是否有獎勵可領將活動排序，有獎勵可領的活動依結束日期、其餘依開始日期，由新到舊排序
    /// </summary>
    /// <param name="statsList">活動資訊</param>
    /// <param name="hasReward">是否有獎勵可領</param>
    private void SortChartsActivityDetail(List<ChartsActivityDetail> statsList, bool hasReward)
    {
        // Comparing o2 to o1 gives descending order, newest first. List.Sort is not stable, so
        // activities with equal times can appear in any order.
        statsList.Sort(delegate (ChartsActivityDetail o1, ChartsActivityDetail o2)
        {
            if (hasReward)
            {
                return o2.endTime.CompareTo(o1.endTime);
            }
            else
            {
                return o2.startTime.CompareTo(o1.startTime);
            }
        });
    }

    /// <summary>
    /// 取得玩家在該活動的貢獻度
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public ChartsMyActivityInfo GetChartsMyActivityInfo(long activityId)
    {
        // Throws when the id has no cached contribution. Callers must load contributions first.
        return myActivityInfo[activityId];
    }

    /// <summary>
    /// 取得貢獻度獎勵資訊
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void GetRankReward(long activityId, Action<List<ChartsRankReward>, int> endFunc)
    {
        // The caches are created lazily here because SendChartsGetActivityRewardListPacket writes
        // into them without null checks.
        if (null == rankReward)
        {
            rankReward = new Dictionary<long, List<ChartsRankReward>>();
        }
        if (null == requiredContribution)
        {
            requiredContribution = new Dictionary<long, int>();
        }

        // Both caches are filled by the same response, so a hit needs both keys. On a hit endFunc
        // runs synchronously, before this method returns.
        if (rankReward.ContainsKey(activityId) && requiredContribution.ContainsKey(activityId))
        {
            endFunc(rankReward[activityId], requiredContribution[activityId]);
        }
        else
        {
            SendChartsGetActivityRewardListPacket(activityId, endFunc);
        }
    }

    /// <summary>
    /// 取得玩家排行
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void GetPlayerInfo(long activityId, Action<List<ChartsPlayerInfo>> endFunc)
    {
        if (null == playerInfoUpdateTime)
        {
            playerInfoUpdateTime = new Dictionary<long, DateTime>();
        }
        if (null == playerInfo)
        {
            playerInfo = new Dictionary<long, List<ChartsPlayerInfo>>();
        }

        // The shared completion reads from the cache and falls back to an empty list, so the
        // caller never receives null from this path.
        Action sendGetChartsPacket = () =>
        {
            endFunc(playerInfo.ContainsKey(activityId) ? playerInfo[activityId] : new List<ChartsPlayerInfo>());
        };

        if (playerInfoUpdateTime.ContainsKey(activityId))
        {
            // Refetch when the cached board is older than the limit. For example, with an update
            // at 10:00, a call at 10:59 compares 09:59 with 10:00 and uses the cache, while a call
            // at 11:01 compares 10:01 and sends the packet.
            if (TeldatiaModuleManager.timeModule.Now.AddHours(-CHARTS_UPDATE_PER_HOUR).Ticks > playerInfoUpdateTime[activityId].Ticks)
            {
                SendGetChartsPacket(activityId, sendGetChartsPacket);
            }
            else
            {
                sendGetChartsPacket();
            }
        }
        else
        {
            SendGetChartsPacket(activityId, sendGetChartsPacket);
        }
    }

    /// <summary>
    /// 取得個人兌換清單
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void GetPersonalExchangeList(long activityId, Action<List<ChartsExchangeReward>> endFunc)
    {
        // A list already in the cache is returned synchronously, even when empty. The refresh
        // broadcast clears this dictionary so stale lists are requested again.
        if (null == personalExchangeList)
        {
            personalExchangeList = new Dictionary<long, List<ChartsExchangeReward>>();
        }

        if (personalExchangeList.ContainsKey(activityId))
        {
            endFunc(personalExchangeList[activityId]);
        }
        else
        {
            SendChartsGetExchangeListPacket(activityId, (int)ChartsTypeId.EXCHANGE_TYPE_PERSON, endFunc);
        }
    }

    /// <summary>
    /// 取得全服兌換清單
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void GetGlobalExchangeList(long activityId, Action<List<ChartsExchangeReward>> endFunc)
    {
        // Same caching rule as the personal list, applied to the global exchange dictionary.
        if (null == globalExchangeList)
        {
            globalExchangeList = new Dictionary<long, List<ChartsExchangeReward>>();
        }

        if (globalExchangeList.ContainsKey(activityId))
        {
            endFunc(globalExchangeList[activityId]);
        }
        else
        {
            SendChartsGetExchangeListPacket(activityId, (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL, endFunc);
        }
    }

    /// <summary>
    /// 個人兌換道具
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="itemSid">獎勵道具 Sid</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void ExchangePersonalReward(long activityId, int itemSid, Action<Acquisition> endFunc)
    {
        // The type constant picks the personal branch in the response handler, which deducts the
        // cost from the remaining contribution.
        SendChartsExchangeRewardPacket(activityId, (int)ChartsTypeId.EXCHANGE_TYPE_PERSON, itemSid, endFunc);
    }

    /// <summary>
    /// 全服兌換道具
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <param name="itemSid">獎勵道具 Sid</param>
    /// <param name="endFunc">封包結束 callback function</param>
    public void ExchangeGlobalReward(long activityId, int itemSid, Action<Acquisition> endFunc)
    {
        // The global branch in the response handler updates the use count and recomputes
        // hasGlobalReward instead of deducting points.
        SendChartsExchangeRewardPacket(activityId, (int)ChartsTypeId.EXCHANGE_TYPE_GLOBAL, itemSid, endFunc);
    }

    /// <summary>
    /// 顯示的排名
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public int GetRank(long activityId)
    {
        // Throws when the id has no cached contribution. GetRankToString relies on this value.
        return myActivityInfo[activityId].myRank;
    }

    /// <summary>
    /// 顯示排名
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public string GetRankToString(long activityId)
    {
        int rank = GetRank(activityId);
        // A negative rank is shown as a dash. A rank of 0 is shown as "0".
        if (0 > rank)
        {
            return "─";
        }

        return rank.ToString();
    }

    /// <summary>
    /// 貢獻度（個人）
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public int GetContribution(long activityId)
    {
        return myActivityInfo[activityId].myContribution;
    }

    /// <summary>
    /// 剩餘積分
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public int GetRemainContribution(long activityId)
    {
        // Returns -1 when no contribution is cached for the id, instead of throwing like the other
        // getters. With -1, HasExchangeReward finds no affordable reward as long as requirements
        // are non-negative.
        if(!myActivityInfo.ContainsKey(activityId))
        {
            TeldatiaDebug.LogWarning("ChartsService.GetRemainContribution()：myActivityInfo 未有 Key 值(activityId) =「" + activityId + "」");
            return -1;
        }

        return myActivityInfo[activityId].myRemainContribution;
    }

    /// <summary>
    /// 全服貢獻度
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public int GetGlobalContribution(long activityId)
    {
        return myActivityInfo[activityId].globalContribution;
    }

    /// <summary>
    /// 是否有全部貢獻度獎勵可領
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public bool HasGlobalReward(long activityId)
    {
        // hasGlobalReward is an integer flag, and only the value 1 counts as true.
        return myActivityInfo[activityId].hasGlobalReward.Equals(1);
    }

    /// <summary>
    /// 是否有兌換獎勵可用
    /// </summary>
    /// <param name="activityId">活動 ID</param>
    /// <returns></returns>
    public bool HasExchangeReward(long activityId)
    {
        // Read before the list checks. It returns -1 with a warning when the contribution is
        // missing.
        int nowContribution = GetRemainContribution(activityId);

        if (null == personalExchangeList)
        {
            return false;
        }

        if (!personalExchangeList.ContainsKey(activityId))
        {
            return false;
        }

        // True when at least one cached personal reward still has uses left (a maximum of -1 means
        // unlimited) and costs no more than the remaining points. For example, with 300 remaining,
        // a reward needing 500 fails and one needing 200 with uses left succeeds.
        var exchangeReward = personalExchangeList[activityId].FirstOrDefault(
        (x) =>
        {
            if (-1 != x.maxExchangeTimes &&
                x.alreadyExchangeTimes >= x.maxExchangeTimes)
            {
                return false;
            }

            if (nowContribution < x.requiredContribution)
            {
                return false;
            }
            return true;
        });

        return null != exchangeReward;
    }

    /// <summary>
    /// 是否是新活動
    /// </summary>
    /// <param name="activityId">活動ID</param>
    /// <returns>true 是 / false 否</returns>
    public bool IsNewActivity(long activityId)
    {
        // Read activities are stored as a comma-separated id list under their own player-prefs
        // key. An empty value makes every activity count as new.
        string readActivityString = TeldatiaModuleManager.playerPrefsModule.GetString("IsReadActivity");
        if (string.IsNullOrEmpty(readActivityString))
        {
            return true;
        }
        string[] readActivityArray = readActivityString.Split(',');
        List<long> readActivityList = readActivityArray.Select(x => long.Parse(x)).ToList();

        return !readActivityList.Contains(activityId);
    }

    /// <summary>
    /// 記錄已讀過該活動
    /// </summary>
    /// <param name="activityId">活動ID</param>
    public void RecordKnowActivity(long activityId)
    {
        string readActivityString = TeldatiaModuleManager.playerPrefsModule.GetString("IsReadActivity");
        if (string.IsNullOrEmpty(readActivityString))
        {
            readActivityString = activityId.ToString();
        }
        else
        {
            // Appends without a duplicate check. A repeated id does not change IsNewActivity,
            // because that method tests membership only.
            readActivityString += "," + activityId;
        }
        TeldatiaModuleManager.playerPrefsModule.SetString("IsReadActivity", readActivityString);
    }

    /// <summary>
    /// 千分位
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public string GetThousands(int _value)
    {
        // Zero and negative values both show as a dash.
        if (0 >= _value)
        {
            return "─";
        }
        // Up to nine digits use invariant grouping, for example 123456789 becomes "123,456,789".
        // Longer values are split into hundred-million and ten-thousand units using localized
        // format texts.
        if (9 >= _value.ToString().Length)
        {
            return _value.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture);
        }

        string outPutStr = string.Empty;
        int temInt = 0;
        int sendInt = 0;

        // Example: 1234567890 gives 12 hundred-millions and leaves 34567890. That gives 3456
        // ten-thousands and leaves 7890, which is appended as plain digits.
        temInt = Mathf.FloorToInt(_value / 100000000f);
        if (0 < temInt)
        {
            outPutStr += string.Format(TeldatiaModuleManager.dataModule.GetGameText("HUNDRED_MILLION"), temInt);
        }
        _value -= temInt * 100000000;

        sendInt = Mathf.FloorToInt(_value / 10000f);
        if (0 < sendInt)
        {
            outPutStr += string.Format(TeldatiaModuleManager.dataModule.GetGameText("TEN_THOUSAND"), sendInt);
        }
        _value -= sendInt * 10000;

        if (0 < _value)
        {
            outPutStr += _value.ToString();
        }

        return outPutStr;
    }

    /// <summary>
    /// 取得該類型的活動資訊
    /// </summary>
    /// <param name="type">活動類型</param>
    /// <returns></returns>
    public ChartsActivityDetail GetChartsActivityDetailByType(int type)
    {
        // Returns the first activity whose type matches, or null when the list is not loaded or
        // has no match.
        if (null == chartsActivityDetail || 0 >= chartsActivityDetail.Count)
        {
            return null;
        }

        return chartsActivityDetail.FirstOrDefault(
            (x) =>
            {
                return x.type == type;
            });
    }

    /// <summary>
    /// 是否有紅點提醒
    /// </summary>
    /// <returns>true 有 / false 沒有</returns>
    public bool CheckChartsHint()
    {
        // The checks run in a fixed order and stop at the first true result: unread activities,
        // then global rewards, then personal exchanges.
        if (true == CheckNewCharts())
        {
            return true;
        }

        if (true == CheckGlobalReward())
        {
            return true;
        }

        if (true == CheckPersonExchangeReward())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否有新活動
    /// </summary>
    /// <returns>true 有 / false 沒有</returns>
    public bool CheckNewCharts()
    {
        if (null == chartsActivityDetail || 0 == chartsActivityDetail.Count)
        {
            return false;
        }
        else
        {
            // Player prefs are read once per activity, through IsNewActivity.
            return 0 < chartsActivityDetail.Where(
                (x) =>
                {
                    return IsNewActivity(x.activityId);
                }).Count();
        }
    }

    /// <summary>
    /// 是否有團隊獎勵獎勵可領
    /// </summary>
    /// <returns>true 有 / false 沒有</returns>
    public bool CheckGlobalReward()
    {
        // Before contributions are loaded, the flag from the activity-list response answers.
        // Afterwards each listed activity is checked through HasGlobalReward, which needs a
        // contribution entry for its id.
        if (null == myActivityInfo || 0 == myActivityInfo.Count)
        {
            return hasGlobalRewardToGet;
        }
        else
        {
            return null != chartsActivityDetail && 0 < chartsActivityDetail.Where(
                (x) =>
                {
                    return HasGlobalReward(x.activityId);
                }).Count();
        }
    }

    /// <summary>
    /// 是否有兌換可獎勵可領
    /// </summary>
    /// <returns>true 有 / false 沒有</returns>
    public bool CheckPersonExchangeReward()
    {
        // Only activities whose personal exchange list is cached are checked, so lists that are
        // still loading count as having nothing to exchange.
        if (null == myActivityInfo || 0 == myActivityInfo.Count)
        {
            return false;
        }
        else
        {
            return 0 < personalExchangeList.Where(
                (x) =>
                {
                    return HasExchangeReward(x.Key);
                }).Count();
        }
    }

    #endregion

    #region 事件 / 回呼

    /// <summary>
    /// 摧毀
    /// </summary>
    public override void OnDestroy()
    {
        // Resets every data cache to its unloaded state, so the next requests start from the
        // server again. The banner dictionary, JumpActivity and onRefreshDetail are not reset.
        chartsActivityDetail = null;
        myActivityInfo = null;
        rankReward = null;
        playerInfo = null;
        playerInfoUpdateTime = null;
        personalExchangeList = null;
        globalExchangeList = null;
        requiredContribution = null;
        hasGlobalRewardToGet = false;

        return;
    }

    /// <summary>
    /// 活動剩餘contribution更新
    /// </summary>
    /// <param name="syncPacket"></param>
    public void OnChartsRemainContributionSyncPacket(ChartsRemainContributionSyncPacket syncPacket)
    {
        // The sync is ignored until contributions are loaded, and also for ids not in the cache,
        // so no entries are created from sync packets.
        if (null == myActivityInfo)
        {
            return;
        }

        if (!myActivityInfo.ContainsKey(syncPacket.activityId))
        {
            return;
        }

        myActivityInfo[syncPacket.activityId].myRemainContribution = syncPacket.remainContribution;

        // Unlike the exchange-list handler, this runs the full hint check, so unread activities
        // and global rewards count as well.
        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.CHARTS_ACTIVITY, CheckChartsHint());
    }

    /// <summary>
    /// 取得 banner 圖片
    /// </summary>
    /// <param name="iImageUrl">圖片路徑</param>
    /// <param name="getBannerCallback">取得圖片的Callback</param>
    /// <returns></returns>
    public IEnumerator GetBannerTexture(string iImageUrl, Action<Texture2D> getBannerCallback)
    {
        // A missing URL still invokes the callback with null, so callers can always count on one
        // callback per call.
        if (string.IsNullOrEmpty(iImageUrl))
        {
            if (getBannerCallback != null)
            {
                getBannerCallback.Invoke(null);
            }
            yield break;
        }

        // A cached texture is returned at once, without a download.
        if (ActivityBannerDic.ContainsKey(iImageUrl))
        {
            if (getBannerCallback != null)
            {
                getBannerCallback.Invoke(ActivityBannerDic[iImageUrl]);
            }
            yield break;
        }

        // Uses Unity's WWW loader. The coroutine yields until the download finishes or fails.
        WWW loader = new WWW(iImageUrl);
        yield return loader;
        if (string.IsNullOrEmpty(loader.error))
        {
            // The key is checked again because another call for the same URL may have finished
            // while this one was waiting. In that case the newer texture replaces the cached one.
            if (!ActivityBannerDic.ContainsKey(iImageUrl))
            {
                ActivityBannerDic.Add(iImageUrl, loader.texture);
            }
            else
            {
                ActivityBannerDic[iImageUrl] = loader.texture;
            }
            if (getBannerCallback != null)
            {
                getBannerCallback.Invoke(ActivityBannerDic[iImageUrl]);
            }
        }
        else if (getBannerCallback != null)
        {
            // On a download error nothing is cached, so a later call tries the URL again.
            getBannerCallback.Invoke(null);
        }
    }

    #endregion
}
