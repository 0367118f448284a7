/*
 * Draws one entry of the activity list: its name, a red dot when a reward is claimable and a
 * highlight when it is the main activity. It also shows an icon from the highest-order reward tier
 * and an ended marker during the claim window. Show stores the player's activity data and takes
 * the manager from view unless the three-argument overload already supplied one. ShowActivityList
 * then looks up the static activity by id and renders it. UpdateShow redraws from the stored data.
 */
using System.Linq;
using Packet;
using UnityEngine;
using System.Collections.Generic;
using System;

public class ActivityItem : MonoBehaviour
{

    public GameObject activityPoint;
    public UITexture activityType;
    public UISprite activityLight;
    public UILabel activityName;
    public UISprite sliceIcon;
    public GameObject activityEndImg;

    [HideInInspector]
    public ActivityView view;                               //活動系統畫面
    private ActivityManager manager;//活動管理
    //2018.01.30 增加特效和音效需求
    private Action<string, UITexture> SetIconAction;
    private PlayerActivityAchievementData activityNow;                //現活動
    /// <summary>
    /// Read-only access to the entry last passed to Show.
    /// </summary>
    public PlayerActivityAchievementData SelectActivity
    {
        get { return activityNow; }
    }

    public void Start()
    {
    }
    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="activity"></param>
    public void Show(PlayerActivityAchievementData activity)
    {
        activityNow = activity;
        // A manager that is already set is kept, so the first one assigned stays for this item's
        // lifetime.
        if (manager == null)
            manager = view.activityManager;
        ShowActivityList();
    }

    /// <summary>
    /// 在其他view顯示
    /// </summary>
    /// <param name="activity"></param>
    public void Show(PlayerActivityAchievementData activity, ActivityManager manager_, Action<string, UITexture> setIconAction_)
    {
        // Clearing view makes the icon code use setIconAction_ instead.
        this.view = null;
        if (manager == null)
            manager = manager_;
        SetIconAction = setIconAction_;
        Show(activity);
    }
    void ShowActivityList()
    {
        if (activityNow != null)
        {
            ActivityAchievementData showOne = manager.ActivityDataList.Where(x => x.id == activityNow.id).FirstOrDefault();
            activityName.text = showOne.title;
            //紅點
            if (showOne.detail.Count > 0)
            {
                if (activityPoint != null)
                {
                    // The red dot shows when any detail is in the Finished state, meaning a reward
                    // is ready to claim.
                    if (manager.PlayerActivityList.Where(x => x.id == activityNow.id).FirstOrDefault().detail.Where(x => x.type == (int)ActivityDetailType.Finished).Count() == 0)
                        activityPoint.SetActive(false);
                    else
                        activityPoint.SetActive(true);
                }
                // The same main-activity rule as elsewhere: the manager's, otherwise the view's.
                int activityId = manager.MainActivity == null ? ActivityView.Instance.MainActivity.id : manager.MainActivity.id;
                if (activityNow.id == activityId)
                {
                    activityLight.gameObject.SetActive(true);
                }
                else
                {
                    activityLight.gameObject.SetActive(false);
                }
				//根據order排序
				List<ActivityAchievementDetail> detailList = showOne.detail;
				// This sorts showOne.detail in place, since detailList refers to the same list;
				// the last element is then the highest-order tier, and its first reward becomes
				// the entry's icon.
				detailList.Sort((ActivityAchievementDetail x, ActivityAchievementDetail y) => x.detailOrder.CompareTo(y.detailOrder));
				// At least one detail exists here because of the Count check above.
				List<ItemAmount> items = detailList[detailList.Count - 1].items;
				if (items.Count > 0) {
					if (this.view != null) {
						view.SetIcon (items [0].item.spriteName, activityType);
					} else if (this.SetIconAction != null) {
						SetIconAction (items [0].item.spriteName, activityType);
					}

					TeldatiaNGUITools.SetSliceIcon(sliceIcon, items[0].item);
				}
            }
            var timer = TeldatiaModuleManager.timeModule;
            DateTime endTime = timer.ConvertToLocalTime(showOne.endTime);
            DateTime receiveTime = timer.ConvertToLocalTime(showOne.receiveTime);

            if (activityEndImg != null)
            {
                // The ended marker shows only between the activity's end and its reward deadline,
                // both in local time; before the end or after receiveTime it is hidden.
                activityEndImg.SetActive(endTime < timer.Now && timer.Now < receiveTime);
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
        ShowActivityList();
    }
}
