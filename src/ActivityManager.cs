/*
 * Keeps the activity list and the player's activity progress for the activity screen, and claims
 * the rewards of finished activity steps. A list request goes out with the locally stored serial
 * id. When the response arrives, any activity definitions it carries are saved to player prefs and
 * reloaded from there. Both lists are then sorted by each definition's index, and the display is
 * refreshed through the UpdateShowList delegate or, when it is unset, ActivityView's coroutine.
 * Reward claims store the activity and step ids for the response handler, which marks the step
 * received locally. CheckActivityHint counts unclaimed finished steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;
using Packet;

public class ActivityManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null before this component wakes and
    /// after it is destroyed.
    /// </summary>
    public static ActivityManager Instance { get; private set; }
    public PlayerActivityAchievementData MainActivity { get; set; }

    /// <summary>
    /// Compared against the int in PlayerActivityAchievementDetail.type: 0 unfinished, 1 finished
    /// but not claimed, 2 claimed.
    /// </summary>
    enum DetailType {
        Unfinished = 0,
        FinishNotReceive,
        Received,
    }

    private void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
    }

    private void OnDestroy() {
        Instance = null;
    }

    /// <summary>
    /// 詢問活動有沒有更新
    /// </summary>
    /// <param name="id">localID</param>
    public void SendAskActivityListPacket(int id) {
        GetActivityListPacket sendpacket = new GetActivityListPacket();
        sendpacket.serialId = id;
        // The response is handled by OnAskActivityListPacket, which fills activityDataList and
        // playerActivityList.
        View.SendPacketToServer<GetActivityListPacketRes>(sendpacket, OnAskActivityListPacket, true);
    }

    private void OnAskActivityListPacket(GetActivityListPacketRes resPacket) {
        //取得封包內容
        if (resPacket.activityData.Count != 0) {
            // Must run before the new data is written to prefs, because it compares the response
            // against the previously cached list.
            CheckNewActivityData(resPacket.activityData);
            TeldatiaModuleManager.playerPrefsModule.SetInt("LocalSerialId", resPacket.newSerialId);
            string jsonstring = JsonConvert.SerializeObject(resPacket.activityData);
            TeldatiaModuleManager.playerPrefsModule.SetString("LocalActivityData", jsonstring);
        }
        else
            TeldatiaDebug.Log("resPacket.activityData is null");

        //拿到活动列表
        if (TeldatiaModuleManager.playerPrefsModule.GetString("LocalActivityData", "no found") != "no found") {
            string pref = TeldatiaModuleManager.playerPrefsModule.GetString("LocalActivityData");
            // After a non-empty response this reads back the data just saved. After an empty
            // response it reads the older cache instead, so a reply with no activity data keeps
            // the last known definitions.
            activityDataList = JsonConvert.DeserializeObject<List<ActivityAchievementData>>(pref);
        }
        else {
            // Reached only when nothing was cached and the response carried no activity data. Each
            // entry's receiveTime is set to the current time plus 100 seconds, converted to server
            // time.
            activityDataList = resPacket.activityData;
            TeldatiaModuleManager.playerPrefsModule.SetInt("LocalSerialId", resPacket.newSerialId);
            string jsonstring = JsonConvert.SerializeObject(resPacket.activityData);
            TeldatiaModuleManager.playerPrefsModule.SetString("LocalActivityData", jsonstring);
            foreach (var _activityData in activityDataList) {
                _activityData.receiveTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now.AddSeconds(100));
            }

        }
        // Player progress is always taken from the response, never from the cache.
        playerActivityList = resPacket.playerActivityData;

        //排序
        activityDataList.Sort((x, y) => x.index.CompareTo(y.index));
        // Orders player entries by the index of the definition with the same id; e.g. id 7 with
        // index 2 and id 3 with index 1 sort as 3, then 7.
        playerActivityList.Sort((x, y) => {
            var xIndex = activityDataList.FirstOrDefault((i) => { return i.id == x.id; }).index;
            var yIndex = activityDataList.FirstOrDefault((j) => { return j.id == y.id; }).index;
            return xIndex.CompareTo(yIndex);
        });

        // 更新顯示層
        if (UpdateShowList != null)
            UpdateShowList();
        else {
            StartCoroutine(ActivityView.Instance.UpdateShowList());
        }
            
    }

    /// <summary>
    /// 獎勵的按鈕被按下
    /// </summary>
    public void SendAskActivityRewardPacket(PlayerActivityAchievementData activity, PlayerActivityAchievementDetail detail) {
        // Kept in fields because OnAskActivityRewardPacket uses them to find the claimed step in
        // playerActivityList.
        sendActivityId = activity.id;
        sendDetailId = detail.id;
        //活動類型
        if (detail.type == (int)ActivityManager.DetailType.FinishNotReceive) {
            GetActivityRewardPacket sendpacket = new GetActivityRewardPacket();
            sendpacket.id = activity.id;
            sendpacket.detailId = detail.id;
            View.SendPacketToServer<GetActivityRewardPacketRes>(sendpacket, OnAskActivityRewardPacket, true);
        }
        else {
            LoadingAnimation.Close();
        }
    }

    private void OnAskActivityRewardPacket(GetActivityRewardPacketRes resPacket) {
        //取得封包內容
        errorCode = resPacket.errorCode;
        if (errorCode == 0) {
            activityPack = resPacket.items;
            TeldatiaModuleManager.dataModule.bagService.AddAcquisition(activityPack);
            // Marking the step Received locally lets the refresh below show it as claimed without
            // asking the server for the list again.
            var claimedDetail = playerActivityList.FirstOrDefault((x) => x.id == sendActivityId).detail.FirstOrDefault((y) => y.id == sendDetailId);
            claimedDetail.type = (int)ActivityManager.DetailType.Received;
            // Handed to the reward window; VIP level and experience are copied only when the
            // response's vipExp is non-zero.
            Action action = () => {
                if (resPacket.vipExp != 0) {
                    TeldatiaModuleManager.dataModule.playerService.vipLevel = resPacket.vipLv;
                    TeldatiaModuleManager.dataModule.playerService.vipExp = resPacket.vipExp;
                }
            };
            RewardWindow.OpenByResources(activityPack, action);
        }
        else {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
        }

        // The display is refreshed after both success and error.
        if (UpdateShowList != null)
            UpdateShowList();
        else {
            StartCoroutine(ActivityView.Instance.UpdateShowList());
        }
    }

    /// <summary>
    /// Fills newActivityDataList with the entries in data that are not in the cached list, or with
    /// all of data when there is no cache.
    /// </summary>
    private void CheckNewActivityData(List<ActivityAchievementData> data) {
        if (TeldatiaModuleManager.playerPrefsModule.GetString("LocalActivityData", "no found") != "no found") {
            string pref = TeldatiaModuleManager.playerPrefsModule.GetString("LocalActivityData");
            List<ActivityAchievementData> cachedList = JsonConvert.DeserializeObject<List<ActivityAchievementData>>(pref);
            //比對本地有沒有新資料
            newActivityDataList = data.Except(cachedList).ToList();
        }
        else {
            //全部本地都沒有 因此全為新的資料
            newActivityDataList = data;
        }
    }

    /// <summary>
    /// When assigned, called in place of ActivityView's UpdateShowList coroutine after a list or
    /// reward response.
    /// </summary>
    public System.Action UpdateShowList;
    private List<Packet.ActivityAchievementData> newActivityDataList;
    public List<Packet.ActivityAchievementData> NewActivityDataList {
        get {
            return newActivityDataList;
        }
    }

    private List<ActivityAchievementData> activityDataList;
    public List<ActivityAchievementData> ActivityDataList {
        get {
            return activityDataList;
        }
    }

    private List<Packet.PlayerActivityAchievementData> playerActivityList;
    public List<Packet.PlayerActivityAchievementData> PlayerActivityList {
        get {
            // When tutorial progress is at or below TutorialManager's activityProgress, a filtered
            // copy without the entry whose id is 14 is returned; otherwise the stored list itself
            // is returned.
            var showAll = TeldatiaModuleManager.dataModule.tutorialService.progress <= TutorialManager.Inst.activityProgress;
            return showAll ? playerActivityList.Where(x => x.id != 14).ToList() : playerActivityList;
        }
    }
    private Packet.Acquisition activityPack;
    private int errorCode;
    private int sendActivityId;
    private int sendDetailId;

    /// <summary>
    /// 檢查有沒有完成的活動
    /// </summary>
    public void CheckActivityHint() {
        // Counts steps of type 1 across all activities; e.g. two unclaimed steps in one activity
        // and none elsewhere give 2, so the hint is set on.
        int reward = 0;
        foreach (var activity in playerActivityList) {
            foreach (var detail in activity.detail) {
                if (detail.type == (int)ActivityManager.DetailType.FinishNotReceive) {
                    reward += 1;
                }
            }
        }
        TeldatiaModuleManager.dataModule.activityService.SetActivityHint(reward > 0);
    }

}
