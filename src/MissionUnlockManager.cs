/*
 * Decides which one-time unlock pop-ups and hint markers the mission library should show, and
 * remembers what has been shown by appending ids to comma-separated PlayerPrefs strings through
 * Record and HasRecord. ShowCountryMessage chains the master-mission check into the road-open
 * check. Each check that plays something starts a single animation through
 * MissionUnlockAnimation.OpenUnlockAnimation and hands it the continuation callback, so the next
 * step runs only when the animation ends. When nothing plays, the continuation runs at once.
 * Several query methods also write records, so the same call can answer differently the second
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Packet;

/// <summary>
/// 關卡解鎖管理器
/// </summary>
public class MissionUnlockManager
{
    private const string SE_SMALL_EVENT = "se_countrymap_01";   //小型飄提示 音效ID
    private const string SE_LARGE_EVENT = "se_countrymap_02";   //大型飄提示 音效ID

    /// <summary>
    /// 判斷是否需要跑跳國解鎖大師任務的動畫
    /// </summary>
    public static void ShowCountryMessage(long countryId, System.Action endFunc = null)
    {
        // The road check runs only after the master check has finished, so endFunc is invoked once.
        ShowMasterMessage(countryId, () => ShowRoadOpenMessage(countryId, endFunc));
    }

    /// <summary>
    /// 判斷是否需要跑大師任務的動畫
    /// </summary>
    private static void ShowMasterMessage(long countryId, System.Action endFunc = null)
    {
        // The early exit runs endFunc, which then starts the road check.
        List<NodeData> unlockNodeList = TeldatiaModuleManager.dataModule.missionService.GetUnlockLargeNodeList(countryId);
        if (unlockNodeList == null || unlockNodeList.Count <= 0)
        {
            if (endFunc != null)
            {
                endFunc.Invoke();
                // Clearing endFunc only affects this method's local copy; the caller's reference
                // is unaffected.
                endFunc = null;
            }
            return;
        }
        // storyType equal to 1 selects the first mode and every other value selects the second, so
        // each master mission matches exactly one of the two predicates.
        Func<int, bool> isTypeMatchPassFunc = (int storyType) =>
        {
            return storyType.Equals(1);
        };

        Func<int, bool> isTypeMatchNewFunc = (int storyType) =>
        {
            return !storyType.Equals(1);
        };
        // The predicate, PlayerPrefs key, message and sound arrays are parallel, and index i picks
        // one mode's entry from each. Adding a mode means extending all four arrays and the loop
        // bound of 2 together.
        Func<int, bool>[] isTypeMatchFuncArray = new Func<int, bool>[]
        {
            isTypeMatchPassFunc,   // 模式：通關
            isTypeMatchNewFunc     // 模式：解鎖新劇情
        };
        string[] playerPrefsKeyArray = new string[]
        {
            "IsChapterFinish",  // PlayerPrefs Key：大師任務解鎖（通關）
            "IsMasterOpen"      // PlayerPrefs Key：大師任務解鎖（新劇情）
        };
        string[] messageArray = new string[]
        {
            TeldatiaModuleManager.dataModule.GetGameText("MISSION_CHAPTER_FINISH"), // 訊息：大師任務解鎖 通關
            TeldatiaModuleManager.dataModule.GetGameText("MISSION_MASTER_OPEN")     // 訊息：大師任務解鎖 新劇情
        };
        string[] seArray = new string[]
        {
            SE_LARGE_EVENT, // 音效ID：大型飄提示
            SE_SMALL_EVENT  // 音效ID：小型飄提示
        };

        // Modes form the outer loop, so any qualifying first-mode mission in any node is shown
        // before any second-mode one. For example, if node A holds a second-mode mission and node
        // B a first-mode one, B's message plays.
        for (int i = 0; i < 2; i++)
        {
            foreach (var node in unlockNodeList)
            {
                List<MissionListData> masterMissionListDataList = node.GetMasterMissions();
                if (masterMissionListDataList == null || masterMissionListDataList.Count <= 0) continue;
                foreach (var data in masterMissionListDataList)
                {
                    if (isTypeMatchFuncArray[i](data.storyType) == false) continue;
                    Packet.MissionList dataServer = data.MissionList();
                    // Only missions whose server progress has reached the length of their
                    // missionGroup, that is, every mission in the list cleared, go on. Missions
                    // without server data are passed over.
                    if (dataServer == null)
                    {
                        continue;
                    }
                    else if (dataServer.progress < data.missionGroup.Length)
                    {
                        continue;
                    }
                    // Data 為最後關的情況
                    if (data.nextStoryMissionList == null)
                    {
                        // An already recorded final mission ends the whole scan here and calls
                        // endFunc. Later missions in this loop are not examined in this call.
                        if (HasRecord("IsOpeningChapterFinish", data.id))
                        {
                            if (endFunc != null)
                            {
                                endFunc.Invoke();
                            }
                            return;
                        }
                        else
                        {
                            // The final-mission case uses its own key, message and large sound
                            // whatever mode i is.
                            TeldatiaModuleManager.audioMoule.PlaySE(SE_LARGE_EVENT);
                            MissionUnlockAnimation.OpenUnlockAnimation(TeldatiaModuleManager.dataModule.GetGameText("MISSION_OPENING_CHAPTER_FINISH"), endFunc);
                            // The record is written as soon as the animation starts, not when it
                            // ends. The animation owns endFunc, so the road check runs after it
                            // closes.
                            Record("IsOpeningChapterFinish", data.id);
                            return;
                        }
                    }
                    // Data 不為最後關的情況
                    else
                    {
                        Packet.MissionList nextDataSever = data.nextStoryMissionList.MissionList();
                        if (nextDataSever != null && nextDataSever.progress > 0)    // 劇情進度大於 0 代表解鎖過了
                        {
                            continue;
                        }
                        else if (HasRecord(playerPrefsKeyArray[i], data.id))
                        {
                            continue;
                        }
                        else
                        {
                            // Only the first qualifying mission is shown per call. Because it is
                            // recorded, a later call skips it and reaches the next one.
                            TeldatiaModuleManager.audioMoule.PlaySE(seArray[i]);
                            MissionUnlockAnimation.OpenUnlockAnimation(messageArray[i], endFunc);
                            Record(playerPrefsKeyArray[i], data.id);
                            return;
                        }
                    }
                }
            }
        }
        // Reached only when no mission in either mode produced an animation, so the continuation
        // still runs exactly once.
        if (endFunc != null)
        {
            endFunc.Invoke();
        }
    }

    /// <summary>
    /// 判斷是否需要跑小據點解鎖
    /// </summary>
    private static void ShowRoadOpenMessage(long countryId, System.Action endFunc = null)
    {
        // The same unlocked large-node list is fetched again. Nodes stay eligible for the road
        // message only while none of their mission lists has been started.
        List<NodeData> unlockNodeList = TeldatiaModuleManager.dataModule.missionService.GetUnlockLargeNodeList(countryId);
        if (unlockNodeList == null || unlockNodeList.Count <= 0)
        {
            if (endFunc != null)
            {
                endFunc.Invoke();
            }
            return;
        }
        foreach (var node in unlockNodeList)
        {
            // 略過關卡頭目，因頭目關開始冒險時是可以進入的，不算解鎖
            if (node.id == ParameterData.Find(ParameterEnum.FIRST_NODE_ID))
            {
                continue;
            }
            // A node counts as open if any mission list has server progress above zero. Lists with
            // no server data do not make it open.
            bool isOpen = false;
            foreach (var data in node.missionListGroup)
            {
                Packet.MissionList dataServer = data.MissionList();
                if (dataServer == null)
                {
                    continue;
                }
                else if (dataServer.progress > 0)
                {
                    isOpen = true;
                    break;
                }
            }
            if (isOpen)
            {
                continue;
            }
            else
            {
                // Records are keyed by node id under "IsRoadOpen". The first unopened, unrecorded
                // node gets the message, and the rest wait for later calls.
                if (HasRecord("IsRoadOpen", node.id))
                {
                    continue;
                }
                else
                {
                    TeldatiaModuleManager.audioMoule.PlaySE(SE_SMALL_EVENT);
                    MissionUnlockAnimation.OpenUnlockAnimation(TeldatiaModuleManager.dataModule.GetGameText("MISSION_ROAD_OPEN"), endFunc);
                    Record("IsRoadOpen", node.id);
                    return;
                }
            }
        }
        // No node needed a road message, so the caller's continuation runs directly.
        if (endFunc != null)
        {
            endFunc.Invoke();
            endFunc = null;
        }
    }
    
    /// <summary>
    /// 判斷是否需要跑大師任務解鎖的動畫
    /// </summary>
    public static void ShowMissionListMessage(NodeData node, System.Action checkOpenWindowsFunc)
    {
        // A null node only logs a warning. checkOpenWindowsFunc is not called on that path, while
        // every other path calls it, either directly or after the animation.
        if (node == null)
        {
            TeldatiaDebug.LogWarning("MissionUnlockManager.ShowMissionListMessage()：傳入的NodeData = null！");
        }
        else if (node.IsLock())
        {
            // checkOpenWindowsFunc is invoked without a null check, so callers must pass one.
            checkOpenWindowsFunc.Invoke();
        }
        else
        {
            // The two queues are filled in step, so each id is recorded for the message that was
            // shown for it.
            System.Collections.Generic.Queue<string> messageList = new System.Collections.Generic.Queue<string>();
            System.Collections.Generic.Queue<long> idList = new System.Collections.Generic.Queue<long>();
            foreach (var missionListData in node.missionListGroup)
            {
                //-------------------------------
                //判斷前置解鎖
                //-------------------------------
                // 不是任務前置的cell跳過
                if (missionListData.precondition == null ||　missionListData.precondition.Length <= 0)
                {
                    continue;
                }
                // 前置解鎖未達成時跳過
                if (missionListData.IsFinishPrecondition() == false)
                {
                    continue;
                }
                // 本次登入有表演前置解鎖表現時跳過
                if (HasRecord("IsMissionListMessageOpen", missionListData.id) == true)
                {
                    continue;
                }

                //-------------------------------
                //施放飄提示
                //-------------------------------
                var dataServer = missionListData.MissionList();
                // 劇情通關
                if (missionListData.IsType_Fetter() || missionListData.IsType_Character())
                {
                    // 進度不足不表演前置解鎖
                    if (dataServer == null || dataServer.progress < missionListData.missionGroup.Length)
                    {
                        continue;
                    }
                    // 加入表演項目
                    messageList.Enqueue(TeldatiaModuleManager.dataModule.GetGameText("MISSION_COMPLETE"));
                    idList.Enqueue(missionListData.id);
                }
                // 探索模式一般
                else if (missionListData.IsType_ExploreNormal())
                {
                    // 已開過則不表演
                    if (dataServer != null && dataServer.progress > 0)
                    {
                        continue;
                    }
                    // 加入表演項目
                    messageList.Enqueue(TeldatiaModuleManager.dataModule.GetGameText("MISSION_NORMAL_MODE_OPEN"));
                    idList.Enqueue(missionListData.id);
                }
                // 探索模式困難
                else if (missionListData.IsType_ExploreHard())
                {
                    // 已開過則不表演
                    if (dataServer != null && dataServer.progress > 0)
                    {
                        continue;
                    }
                    // 加入表演項目
                    messageList.Enqueue(TeldatiaModuleManager.dataModule.GetGameText("MISSION_HARD_MODE_OPEN"));
                    idList.Enqueue(missionListData.id);
                }
                // 其他情況不處理
                else
                {
                    continue;
                }
            }
            // 施放連續飄提示
            string message = string.Empty;
            if (messageList.Count > 0)
            {
                // All queued messages are merged into one pop-up. For example, two entries give
                // "first\nsecond", and the small sound plays once.
                message = string.Join("\n", messageList.ToArray());
                TeldatiaModuleManager.audioMoule.PlaySE(SE_SMALL_EVENT);
                MissionUnlockAnimation.OpenUnlockAnimation(message, checkOpenWindowsFunc);

                // 施放結束，寫入 PlayerPrefs 記錄
                while (idList.Count > 0)
                {
                    // Every id is recorded immediately after the animation is started, without
                    // waiting for it to finish.
                    Record("IsMissionListMessageOpen", idList.Dequeue());
                }
            }
            else
            {
                checkOpenWindowsFunc.Invoke();
            }
        }
    }

    /// <summary>
    /// 圖書館解鎖跳國提示
    /// </summary>
    /// <param name="kingdomId">母國ID</param>
    /// <param name="endFunc">動畫播完執行此 Callback 的程式碼(執行時傳入是前往的國家)</param>
    public static void ShowKingdomMessage(long kingdomId, System.Action<long, List<long>> endFunc, System.Action openWindowsFunc = null)
    {
        List<long> newCountry = new List<long>();
        List<CountryData> countryList = TeldatiaModuleManager.dataModule.missionService.GetUnlockCountry(kingdomId);
        // With zero or one unlocked country, the method returns without calling endFunc or
        // openWindowsFunc.
        if (countryList.Count <= 1)
        {
            return;
        }
        foreach (var country in countryList)
        {
            // 不是最新的國家跳過(最新的國家無法判斷是否表演過)
            if (IsCountryNewest(country.id) == false)
            {
                // A country qualifies only when IsCountryNewest says it is untouched and no
                // "IsCountryOpen" record exists for it.
                continue;
            }
            // 已表演過跳過
            if (HasRecord("IsCountryOpen", country.id) == true)
            {
                continue;
            }

            newCountry.Add(country.id);
        }

        // 沒有任何項目表演則直接跳離提示
        if (newCountry.Count <= 0)
        {
            // -1 and null tell endFunc that no new country is to be presented.
            endFunc.Invoke(-1, null);
            if (openWindowsFunc != null)
            {
                openWindowsFunc.Invoke();
            }
        }
        else
        {
            // The closure captures kingdomId and the newCountry list, so endFunc receives every
            // new id after the single shared animation ends.
            System.Action eventEndFunc = () =>
            {
                endFunc.Invoke(kingdomId, newCountry);
                if (openWindowsFunc != null)
                {
                    openWindowsFunc.Invoke();
                }
            };
            TeldatiaModuleManager.audioMoule.PlaySE(SE_LARGE_EVENT);
            MissionUnlockAnimation.OpenUnlockAnimation(TeldatiaModuleManager.dataModule.GetGameText("MISSION_COUNTRY_OPEN"), eventEndFunc);
            foreach (var id in newCountry)
            {
                // All new countries are recorded right after one animation starts, so a later call
                // finds none of them.
                Record("IsCountryOpen", id);
            }
        }
    }

    /// <summary>
    /// 取得圖書館國家圖示或標題動態提示
    /// </summary>
    public static bool IsMissionListShowRemind(MissionListData missionListData, bool isRecord = true)
    {
        // 已表演過跳過
        if (HasRecord("IsMissionListRemind", missionListData.id) == true)
        {
            // The checks run in order, and the first failing one returns false. Records are
            // consulted before any game state is read.
            return false;
        }
        // 區域沒有解啟跳過
        if (missionListData.belong.IsLock())
        {
            return false;
        }
        // 不是需要紅色提示的MissionListData跳過
        else if (missionListData.IsNeedRemind() == false)
        {
            return false;
        }
        // 條件不足跳過
        else if (missionListData.IsFinishPrecondition() == false)
        {
            return false;
        }
        // 預設的解鎖跳過
        else if (missionListData.IsHiddenMission() == true)
        {
            return false;
        }
        // 已遊玩過跳過
        var misisonListDataServer = missionListData.MissionList();
        if (misisonListDataServer != null && misisonListDataServer.progress > 0)
        {
            return false;
        }
        else
        {
            // With isRecord true, the first positive answer marks the mission list, so every later
            // call for it returns false. IsNodeRemindDynamic passes false so it can ask repeatedly
            // without consuming the hint.
            if (isRecord)
            {
                Record("IsMissionListRemind", missionListData.id);
            }
            // 符合條件，返回 true
            return true;
        }
    }
    
    /// <summary>
    /// 取得圖書館大區塊動態提示
    /// </summary>
    public static bool IsCountryRemindDynamic(CountryData countryData)
    {
        // Returns true at the first node that needs a hint. A country with an empty nodeGroup
        // returns false.
        foreach (var nodeData in countryData.nodeGroup)
        {
            if (IsNodeRemindDynamic(nodeData))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判斷大區塊是否要有動態提示
    /// </summary>
    public static bool IsNodeRemindDynamic(NodeData nodeData)
    {
        // Only large, unlocked nodes can carry a hint. A node is flagged if any of its mission
        // lists would show a reminder.
        if (nodeData.IsNodeType_Large() == false)
        {
            return false;
        }
        if (nodeData.IsLock())
        {
            return false;
        }
        foreach (var missionListData in nodeData.missionListGroup)
        {
            if (IsMissionListShowRemind(missionListData, false))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否顯示手指圖示
    /// </summary>
    public static bool IsShowFingerTip(long countryId)
    {
        // The record is written before the country comparison. The tip is therefore offered at
        // most once per current master mission, and never if that first check happens in the
        // master country.
        MissionListData missionListData = TeldatiaModuleManager.dataModule.missionService.CurrentMasterMission;
        if (missionListData == null)
        {
            return false;
        }
        // 已顯示過則不再顯示（玩家只要再次進入冒險頁面就隱藏）
        if (HasRecord("IsFingerTipOpen", missionListData.id))
        {
            return false;
        }
        // 紀錄
        Record("IsFingerTipOpen", missionListData.id);
        // 若本次的前往國家是冒險國家，則不再顯示，反之則顯示
        return !TeldatiaModuleManager.dataModule.missionService.MasterCountryID.Equals(countryId);
    }

    /// <summary>
    /// 取得是否顯示小震動
    /// </summary>
    public static bool IsShowKingdomButtonRemind(long countryId)
    {
        MissionListData missionListData = TeldatiaModuleManager.dataModule.missionService.CurrentMasterMission;
        if (missionListData == null)
        {
            return false;
        }
        if (HasRecord("IsKingdomButtonRemindOpen", missionListData.id))
        {
            return false;
        }
        // Unlike the finger tip, the record is written only when the player is in the master
        // country. Until then, every call returns true.
        if (TeldatiaModuleManager.dataModule.missionService.MasterCountryID.Equals(countryId))
        {
            Record("IsKingdomButtonRemindOpen", missionListData.id);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 圖書館解鎖跳張小頭目
    /// </summary>
    /// <param name="countryId">國家ID</param>
    /// <param name="staticNodeEndRes">直接跳到大師的結果(回頭控制目標大師的族群,和找到目標時大師的NodeID目標)</param>
    /// <param name="dynamicNodeEndRes">要先上目標所屬國家的大師任(回頭控制要跳到那個國家,和移動終地目標大師NodeID)</param>
    /// <param name="checkOpenWindowsFunc">沒有解鎖關卡時執行的callback</param>
    public static void GetMasterNode(long countryId, System.Action<long> staticNodeEndRes, System.Action<long, long> dynamicNodeEndRes, System.Action checkOpenWindowsFunc = null)
    {
        // countryProgressIdList is read from missionService.CountryProgressIdList, and its count
        // takes part in the single-remaining-mission test below.
        List<NodeData> unlockNodeList = TeldatiaModuleManager.dataModule.missionService.GetUnlockLargeNodeList(countryId);
        List<long> countryProgressIdList = TeldatiaModuleManager.dataModule.missionService.CountryProgressIdList;
        if (unlockNodeList == null || unlockNodeList.Count <= 0)
        {
            if (checkOpenWindowsFunc != null)
            {
                checkOpenWindowsFunc.Invoke();
            }
            return;
        }
        
        foreach (var node in unlockNodeList)
        {
            // 大師任務跟大師任務可能存在多個
            List<MissionListData> missionListData = node.GetMasterMissions();
            if (missionListData == null || missionListData.Count <= 0)
            {
                continue;
            }
            foreach (var mData in missionListData)
            {
                // 取的該mission所屬的missionList的progress進度資料
                Packet.MissionList progressData = mData.MissionList();
                // 確認目前進度狀態
                if (progressData == null)
                {
                    continue;
                }
                else if (progressData.progress < mData.missionGroup.Length)
                {
                    // 未完成的條件要為該國家唯一的未完成任務 且 該國家唯一的總關卡數只有1關 (或是目標的部屬國家只有1個國家)
                    if (countryProgressIdList.Count <= 1 && unlockNodeList.Count <= 1)
                    {
                        staticNodeEndRes(node.id);
                        return;
                    }
                }
                else
                {
                    // 如果是該關卡的最後一個mission 就進入下一個迴圈
                    if (mData.nextStoryMissionList == null)
                    {
                        continue;
                    }

                    // This branch is reached only for a fully cleared mission that has a following
                    // story list, whose own progress decides whether the flag still has to move.
                    var nextProgressData = mData.nextStoryMissionList.MissionList();

                    // 如果下一個君王任務的解鎖情況有進度了、插過旗了進入下一個迴圈
                    if (nextProgressData != null && nextProgressData.progress >= mData.nextStoryMissionList.missionGroup.Length)
                    {
                        continue;
                    }

                    // 判斷下一個目標並把旗幟插上去
                    if (mData.nextStoryMissionList.belong.belong.id.Equals(countryId))  // 如果目標的部屬country與傳入的country id相同 就把大師旗幟插在目標管線的位置上
                    {
                        // The first time a target in this country is found, the flag-move
                        // animation path (dynamicNodeEndRes) is used and recorded. Later calls
                        // jump straight to the target node.
                        if (HasRecord("IsMasterTagMove", mData.id))
                        {
                            staticNodeEndRes(mData.nextStoryMissionList.belong.id);     // 返回目標nodeId和國家ID讓missionService修改目前讀取的國家、並讓圖書館直接移動到該大師
                            return;
                        }
                        else
                        {
                            dynamicNodeEndRes(node.id, mData.nextStoryMissionList.belong.id); // 返回目標nodeId和國家ID讓missionService修改目前讀取的國家、並讓圖書館把旗子保持在目前cell上的位置並紀錄cell id供下一次載入圖書館時讀取預設位置
                            Record("IsMasterTagMove", mData.id);
                            return;
                        }
                    }
                }
            }
        }

        // 該國家沒有再有剩下的未完成大師，但若圖書館指標正在此國時，則回傳    
        // 圖書館指標不在此國時，不移動至此國
        if (TeldatiaModuleManager.dataModule.missionService.MasterCountryID.Equals(countryId))
        {
            // Without a pending target, the flag stays on the stored master node only if this
            // country holds it. Otherwise no callback runs at all, including checkOpenWindowsFunc.
            staticNodeEndRes(TeldatiaModuleManager.dataModule.missionService.MasterNodeID);
        }
    }
    
    /// <summary>
    /// 判斷是否為關卡回退
    /// </summary>
    public static MissionData GetMoveOutMission(MissionData missionData)
    {
        // 該关卡仅有一个任务，跳出
        if (missionData.belong.missionGroup.Length <= 1)
        {
            // A single-mission group has nothing to step back to.
            return null;
        }
        // 第一个任务跳出
        if (missionData.progress == 0)
        {
            return null;
        }
        // 回退的前一个 Mission
        MissionData dataBefore = missionData.belong.missionGroup.FirstOrDefault(x => x.progress.Equals(missionData.progress - 1));
        // 判断已移出，跳出
        if (HasRecord("IsMissionMoveOut", dataBefore.id))
        {
            // Example: for a mission with progress 3, the lookup picks the mission in the same
            // group whose progress is 2. The first call records and returns it, and every later
            // call ends here with null.
            return null;
        }
        // 没有已移出，记录
        Record("IsMissionMoveOut", dataBefore.id);
        // 回传上一个 Mission
        return dataBefore;
    }

    /// <summary>
    /// 是否紀錄過
    /// </summary>
    public static bool HasRecord(string playerPrefsKey, long checkValue)
    {
        // Records are stored under each key as one comma-separated string of ids.
        string playerPrefsValue = TeldatiaModuleManager.playerPrefsModule.GetString(playerPrefsKey, null, true);
        if (string.IsNullOrEmpty(playerPrefsValue))
        {
            return false;
        }
        // Tokens are compared whole. For example, with the stored value "12,3", checking 1 gives
        // false and checking 12 gives true.
        var recordList = playerPrefsValue.Split(',').ToList();
        return recordList.Contains(checkValue.ToString());
    }

    /// <summary>
    /// 記錄PlayerPref
    /// </summary>
    public static void Record(string playerPrefsKey, long recordKey)
    {
        // The new id is appended without checking for duplicates. For example, "5" plus 7 becomes
        // "5,7", and recording 5 again gives "5,7,5". HasRecord is unaffected by the repeat.
        string playerPrefsValue = TeldatiaModuleManager.playerPrefsModule.GetString(playerPrefsKey, null, true);
        if (string.IsNullOrEmpty(playerPrefsValue))
        {
            playerPrefsValue = recordKey.ToString();
        }
        else
        {
            playerPrefsValue = playerPrefsValue + "," + recordKey;
        }
        TeldatiaModuleManager.playerPrefsModule.SetString(playerPrefsKey, playerPrefsValue, true);
    }

    /// <summary>
    /// 判斷國家關卡是否為最新的關卡
    /// </summary>
    public static bool IsCountryNewest(long countryId)
    {
        // 判斷該國家是否為已進了的君王任務的關卡
        bool isContines = TeldatiaModuleManager.dataModule.missionService.CountryProgressIdList.Contains(countryId);
        // 判斷該君王任務是否有打過任務
        List<NodeData> unlockNodeList = TeldatiaModuleManager.dataModule.missionService.GetUnlockNodeList(countryId);
        // A country not in the progress list, or with no unlocked nodes, counts as newest.
        if (isContines == false)
        {
            return true;
        }
        else if (unlockNodeList == null || unlockNodeList.Count <= 0)
        {
            return true;
        }
        else if (unlockNodeList.Count > 1)
        {
            // More than one unlocked node means the country has been advanced, so it is not
            // newest.
            return false;
        }
        else
        {
            NodeData nodeData = unlockNodeList[0];
            if (nodeData == null)
            {
                // A null single node is logged and treated as not newest.
                TeldatiaDebug.LogWarning("MissionUnlockManager.IsCountryNewest():Settings 查無關卡，CountryId = " + countryId);
                return false;
            }
            // With exactly one unlocked node, the country stays newest unless any of its mission
            // lists has server progress above zero.
            foreach (var missionListData in nodeData.missionListGroup)
            {
                //-------------------------------
                //Server有進度代表有打過，不為最新
                //-------------------------------
                Packet.MissionList dataServer = missionListData.MissionList();
                if (dataServer == null)
                {
                    continue;
                }
                else if (dataServer.progress > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
