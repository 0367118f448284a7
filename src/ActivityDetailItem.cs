/*
 * Renders one reward tier of the selected activity and sends its claim request. It shows the
 * formatted title, the player's progress, up to detailItem.Length reward icons, VIP experience and
 * the claim or unfinished buttons. Show stores the static ActivityAchievementDetail and hides
 * every icon slot. GetActivityDetail then fetches the player's matching progress entry by detail
 * id, and ShowActivityDetailList draws everything; UpdateShow repeats these last two steps. Icon
 * textures go through view when it is assigned, otherwise through SetIconAction from the
 * two-argument Show.
 */
using System.Linq;
using Packet;
using UnityEngine;
using System;

public class ActivityDetailItem : MonoBehaviour
{
    public UILabel detailTitle;
    public UILabel detailProgress;
    public UITexture[] detailItem;
    public UILabel vipObject;
    public GameObject receiveButten;
    public GameObject unfinishedButten;

    private ActivityAchievementDetail activityDetailNow;    //活動內容
    private PlayerActivityAchievementDetail playerActivityDetail;      //玩家活動進度

    private ActivityAchievementData mainActivityData;
    string title;


    /// <summary>
    /// When assigned, icon textures are set through view.SetIcon and SetIconAction is ignored.
    /// </summary>
    public ActivityView view;
    //2018.01.30 增加特效和音效需求
    public Action<string, UITexture> SetIconAction;
    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="detail"></param>
    public void Show(ActivityAchievementDetail detail)
    {
        // The activity is looked up by ActivityId, not by detail, so every entry follows the
        // currently selected activity.
        mainActivityData = ActivityManager.Instance.ActivityDataList.FirstOrDefault(x => x.id == ActivityId);
        activityDetailNow = detail;
        // Every slot is hidden first, so slots beyond this detail's reward count stay hidden;
        // ShowActivityDetailList re-enables only the ones it fills.
        for (int j = 0; j < detailItem.Length; j++)
        {
            detailItem[j].gameObject.SetActive(false);
        }
        // Order matters: playerActivityDetail must be refreshed for this detail before drawing,
        // because the progress text and the buttons read it.
        GetActivityDetail();
        ShowActivityDetailList();
    }

    /// <summary>
    /// 在其他view上顯示
    /// </summary>
    /// <param name="detail"></param>
    public void Show(ActivityAchievementDetail detail, Action<string, UITexture> setIconAction_)
    {
        // Stored before Show so the icon loop can use it; it only takes effect while view is null.
        SetIconAction = setIconAction_;
        Show(detail);
    }
    /// <summary>
    /// 顯示Detail
    /// </summary>
    void ShowActivityDetailList()
    {
        if (activityDetailNow != null)
        {
            // The title template is chosen by the activity's type and this detail's type, then
            // filled with the detail's strings as format arguments, so {0} receives the first
            // entry of detail.
            title = TeldatiaModuleManager.dataModule.LoadSourceData<ActivityAchievementDetailData>().Where(x => x.activityType == mainActivityData.type).FirstOrDefault(x => x.activityDetailType == activityDetailNow.type).title;
            detailTitle.text = string.Format(title, activityDetailNow.detail.ToArray());
            if (playerActivityDetail.type == (int)ActivityDetailType.UnFinished)
            {
                // For example, progress 3 with maxProgress 10 shows "3/10"; every other state
                // shows the finished text instead.
                detailProgress.text = playerActivityDetail.progress.ToString() + "/" + activityDetailNow.maxProgress.ToString();
            }
            else
            {
                detailProgress.text = TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_DETAIL_PROGRESS_FINISH");
            }
            // The reward count must not exceed detailItem.Length, since j indexes the slots
            // directly in reward order.
            int j = 0;
            foreach (var reward in activityDetailNow.items)
            {
                // The slot's icon component receives the reward so it can draw the amount and
                // handle long presses.
                detailItem[j].gameObject.GetComponent<ActivityDetailItemIcon>().thisItem = reward;
                detailItem[j].gameObject.SetActive(true);
                if (this.view != null)
                {
                    view.SetIcon(reward.item.spriteName, detailItem[j]);
                }
                else if (this.SetIconAction != null)
                {
                    SetIconAction(reward.item.spriteName, detailItem[j]);
                }
                j++;
            }
            if (vipObject != null)
            {
                vipObject.text = activityDetailNow.vipExp.ToString();
                // The label is hidden when the detail grants no VIP experience.
                vipObject.gameObject.SetActive(activityDetailNow.vipExp != 0);
            }
            // States outside these three cases leave both buttons as they were.
            switch (playerActivityDetail.type)
            {
                case (int)Packet.ActivityDetailType.UnFinished://未完成
                    receiveButten.SetActive(false);
                    unfinishedButten.SetActive(true);
                    break;
                case (int)Packet.ActivityDetailType.Finished://領取
                    receiveButten.SetActive(true);
                    unfinishedButten.SetActive(false);
                    break;
                case (int)Packet.ActivityDetailType.Received://已完成
                    receiveButten.SetActive(false);
                    unfinishedButten.SetActive(false);
                    break;
            }
        }
        else
            return;
    }
    /// <summary>
    /// 更新顯示
    /// </summary>
    public void UpdateShow()
    {
        GetActivityDetail();
        ShowActivityDetailList();
    }

    void GetActivityDetail()
    {
        // When the player's activity entry has no detail list, playerActivityDetail keeps its
        // previous value.
        if (ActivityManager.Instance.PlayerActivityList.Where(x => x.id == ActivityId).FirstOrDefault().detail != null)
        {
            playerActivityDetail = ActivityManager.Instance.PlayerActivityList.Where(x => x.id == ActivityId).FirstOrDefault().detail.Where(x => x.id == activityDetailNow.id).FirstOrDefault();
        }
        else
            return;
    }

    int ActivityId
    {
        get
        {
            // The manager's MainActivity wins; the view's is used only when the manager has none.
            return ActivityManager.Instance.MainActivity == null ? ActivityView.Instance.MainActivity.id : ActivityManager.Instance.MainActivity.id;
        }
    }

    /// <summary>
    /// 須領取按鈕
    /// </summary>
    public void AskActivityReward()
    {
        // Finished marks a reward ready to claim, the same state that shows receiveButten.
        if (playerActivityDetail.type == (int)Packet.ActivityDetailType.Finished)
        {

            // Counts equipment units among the rewards, for example equipment rewards of amount 1
            // and 2 give 3; items whose lookup returns id -1 are skipped.
            int awardEquipCount = 0;
            foreach (var reward in activityDetailNow.items)
            {
                ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(reward.itemId);
                if (itemData.id == -1)
                {                    
                    continue;
                }
                if (itemData.type == (int)Constants.ItemType.EQUIPMENT)
                {
                    awardEquipCount += reward.amount;
                }
            }
            // The claim itself: it opens a loading animation without a mask, sends the request for
            // the current main activity and this progress entry, and logs each reward's limit.
            Action okCallback = () =>
            {
				LoadingAnimation.Open(LoadingAnimationType.NoMask);
				ActivityManager.Instance.SendAskActivityRewardPacket(ActivityManager.Instance.MainActivity ?? ActivityView.Instance.MainActivity, playerActivityDetail);
				foreach (var reward in activityDetailNow.items)
				{
					Debug.Log(reward.itemId + "Limit:" + TeldatiaModuleManager.dataModule.bagService.FindByItemId(reward.itemId).detail.limit);
				}
            };
            if (awardEquipCount > 0)
            {
                // With equipment among the rewards, the count and the callback go to the
                // equipment-full check, so sending depends on that checker invoking okCallback.
                TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker(awardEquipCount, okCallback, null);
            }
            else
            {
                // Without equipment rewards the request is sent at once.
                okCallback.Invoke();
            }

        }
        else
            return;
    }
}
