/*
 * Renders one mission row in a wrapping list and handles taps on it. The list calls SetItem each
 * time it reuses the row. SetItem stops any running slide, clears the row, stores the new
 * MissionData, and then does one of two things. Normally it fills the row directly through
 * ShowMission. When MissionUnlockManager reports a previous mission to move out, it runs
 * LastMissionMoveOut instead, which slides the old mission away and the new one in. ShowMission
 * picks the background, mask, colours, progress text, achievement and bonus from the mission's
 * type and its belong data. On a locked row, taps are ignored and a long press shows the unlock
 * condition.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionObject : TeldatiaWrapItem
{
    MissionData missionData;

    [SerializeField]
    UISprite missionType;
    [SerializeField]
    UILabel missionTitle;

    [SerializeField]
    UISprite bg;
    [SerializeField]
    UISprite missionIcon;   // 任務 icon
    [SerializeField]
    UILabel missionProgressGroup;      // 任務進度
    [SerializeField]
    UILabel missionProgress;      // 任務進度
    [SerializeField]
    UILabel missionName;        // 任務名稱

    [SerializeField]
    UILabel achievementCondition;   // 成就條件
    [SerializeField]
    ItemObject bonusItem;          // 條件獎勵
    [SerializeField]
    GameObject bonusComplete;       // 條件獎勵完成
    [SerializeField]
    UISprite mask;                  // 解鎖條件
    [SerializeField]
    RemindObject remind; // 有新內容時驚嘆號
    [SerializeField]
    LongPressListener longPressListener;    // 功能沒有開啟，說明解鎖條件

    bool needToDoLongPressEvent;

    /// <summary>
    /// Progress label colour for story missions. Battle missions use the colour on the next line.
    /// </summary>
    Color storyProgressColor = new Color32(62, 110, 126, 255);      // 遠征
    Color battleProgressColor = new Color32(199, 91, 91, 255);      // 討伐

    /// <summary>
    /// Both colour arrays list the same five entries in the same order. The index returned by
    /// SetTextColor therefore picks a matching title colour and name colour.
    /// </summary>
    Color[] missionTitleColor = {
		new Color32( 54,  46,   0,  255),       // Master
		new Color32( 81,  28,   0,  255),       // 契約
		new Color32(118,   0,   0,  255),       // 角色
		new Color32(  0,  54,   7,  255),       // 無窮無之奈落
        new Color32(  0,  27,  54,  255)        // 日常
    };
    Color[] missionNameColor = {
        new Color32(171,  95,   0,  255),       // Master
        new Color32(171,  53,   0,  255),       // 契約
        new Color32(174,  15,  38,  255),       // 角色
        new Color32( 29,  90,  10,  255),       // 無窮無之奈落
        new Color32(  0,  73, 124,  255)        // 日常
    };

    // Init SubViews
    void Initialize()
    {
        missionProgressGroup.gameObject.SetActive(false);
        missionTitle.text = string.Empty;
        missionName.text = string.Empty;
        achievementCondition.text = string.Empty;
        bonusItem.gameObject.SetActive(false);
        missionProgress.text = string.Empty;
        missionData = null;

        // Reassigned each time the row is reused, so a long press always reads this row's current
        // missionData.
        longPressListener.onLongPress = OnLongPress;
        ResetX();
    }

    void ResetX()
    {
        // Only x is reset. The y value is kept because the list sets the row's vertical position.
        var pos = transform.localPosition; // prevent set y force on 0.
        pos.x = 0;
        transform.localPosition = pos;
    }

    void OnLongPress(GameObject button, bool isPress)
    {
        // Long presses on unlocked missions do nothing.
        if (!ExtMissionListData.IsLockMission(missionData.belong))
            return;

        if (isPress)
        {
            // A press on a row that is not visible shows no message.
            if (!Widget.isVisible)
                return;

            MessageFloatingWindow.OpenByResources(ExtMissionListData.GetUnlockCondition(missionData.belong));
        }
    }

    /// <summary>
    /// Reference by class TeldatiaWrapItem.
    /// 插入 TeldatiaWrapContent 前所設定的資訊.
    /// (實作此方法可自訂 Item Object 與外部設定參數的方式.)
    /// </summary>
    protected override void SetItem(object _data)
    {
        // Rows are reused by the list, so an unfinished slide from the previous data is stopped
        // and its tween killed before the new data is applied. StopCoroutine takes the coroutine's
        // name as a string, matching the string form used to start it.
        if (isMissionMoveOut)
        {
            StopCoroutine("LastMissionMoveOut");
            HOTween.Kill(transform);
            isMissionMoveOut = false;
        }

        Initialize();

        // Any data that is not a MissionData is logged, and the row stays in its cleared state.
        if (!(_data is MissionData))
        {
            TeldatiaDebug.LogError("MissionObject.Show():data 請傳入 MissionData！");
            return;
        }

        missionData = (MissionData)_data;

        // A non-null result means a previous mission held this place. That mission is shown first
        // and animated out before the new one appears.
        MissionData lastMissionData = MissionUnlockManager.GetMoveOutMission(missionData);
        if (lastMissionData == null)
        {
            ShowMission(missionData);
        }
        else
        {
            StartCoroutine("LastMissionMoveOut", lastMissionData);
        }
    }

    void ShowMission(MissionData _missionData)
    {
        // The mask covers the row while its mission is locked.
        mask.enabled = ExtMissionListData.IsLockMission(_missionData.belong);

        // Only story and battle missions get a background. For other types, the sprite names and
        // progress colours are left as they were.
        bg.enabled = ExtMissionData.IsStoryType(_missionData) || ExtMissionData.IsBattleType(_missionData);
        if (ExtMissionData.IsStoryType(_missionData))
        {
            bg.spriteName = "ImgStoryList";
            mask.spriteName = "ImgStoryListMask";
            missionProgressGroup.color = missionProgress.color = storyProgressColor;
        }
        else if (ExtMissionData.IsBattleType(_missionData))
        {
            bg.spriteName = "ImgBattleList";
            mask.spriteName = "ImgBattleListMask";
            missionProgressGroup.color = missionProgress.color = battleProgressColor;
        }
        bg.MakePixelPerfect();

        missionIcon.spriteName = ExtMissionData.MissionIconImg(_missionData);
        missionProgressGroup.gameObject.SetActive(ExtMissionListData.IsShowMissionProgress(_missionData.belong));
        if (ExtMissionListData.IsShowMissionProgress(_missionData.belong))
        {
            // For the stored mission, the live progress is read from its belong data. During the
            // move-out, the previous mission shows the progress value stored on it.
            var progress = _missionData.id.Equals(missionData.id)? ExtMissionListData.MissionProgress(_missionData.belong) : _missionData.progress;
            // For example, a progress of 3 and a schedule length of 10 display "3/10".
            missionProgress.text = string.Format("{0}/{1}", progress.ToString(), ExtMissionListData.MissionScheduleLength(_missionData.belong).ToString());
        }
        missionType.spriteName = ExtMissionListData.TypeToImg(_missionData.belong);
        missionTitle.text = ExtMissionData.MissionTitle(_missionData);
        missionName.text = ExtMissionData.MissionName(_missionData);

        SetTextColor();

        var achievement = _missionData.belong.achievement;
        achievementCondition.enabled = !(achievement == null);
        bonusItem.gameObject.SetActive(!(achievement == null));
        if (achievement != null)
        {
            // With a positive target, the current bonus count is appended, for example desc
            // followed by "(2/5)". A target of 0 or less shows only the description.
            var descStr = achievement.desc + ((achievement.targetCount > 0) ? string.Format("({0}/{1})", ExtMissionListData.MissionBonusCount(_missionData.belong), achievement.targetCount) : string.Empty);
            achievementCondition.text = descStr;
            // The label width is estimated from the text's byte length in the default encoding.
            // For example, 20 bytes at font size 24 gives 20 / 2 × 24 = 240.
            achievementCondition.width = (int)(System.Text.Encoding.Default.GetBytes(descStr).Length / 2f * achievementCondition.fontSize);
            
            if (achievement.bonus == null)
            {
                bonusItem.gameObject.SetActive(false);
            }
            else
            {
                bonusItem.gameObject.SetActive(true);
                bonusItem.SetItem(achievement.bonus, achievement.bonusAmount);
            }
        }
        // The completion mark shows whether the bonus was received, whether or not an achievement
        // exists.
        bonusComplete.SetActive(ExtMissionListData.IsBonusReceive(_missionData.belong));

        // The remind mark shows "!" when the manager reports new content for this mission list.
        var showRemind = MissionUnlockManager.IsMissionListShowRemind(_missionData.belong, true);
        remind.gameObject.SetActive(showRemind);
        if (showRemind)
        {
            remind.ShowRemind("!");
        }
    }

    void SetTextColor()
    {
        // The checks run in order, so a list that matches a daily type gets key 4 even if it also
        // matches an explore type. A list that matches none of the types falls back to 0, the
        // first colour entry.
        Func<int> GetColorKey = () =>
        {
            if (ExtMissionListData.IsType_Master(missionData.belong))
                return 0;
            else if (ExtMissionListData.IsType_Fetter(missionData.belong))
                return 1;
            else if (ExtMissionListData.IsType_Character(missionData.belong))
                return 2;
            else if (ExtMissionListData.IsType_Daily(missionData.belong) || ExtMissionListData.IsType_DailyExploreNormal(missionData.belong) || ExtMissionListData.IsType_DailyTime(missionData.belong)) //每日、無窮深淵
                return 4;
            else if (ExtMissionListData.IsType_ExploreNormal(missionData.belong) || ExtMissionListData.IsType_ExploreHard(missionData.belong)) //無窮無之奈落
                return 3;
            else
                return 0;
        };
        var colorKey = GetColorKey();
        missionTitle.color = missionTitleColor[colorKey];
        missionName.color = missionNameColor[colorKey];
    }

    /// <summary>
    /// True while LastMissionMoveOut is running. SetItem uses it to cancel the slide, and OnClick
    /// ignores taps while it is set.
    /// </summary>
    bool isMissionMoveOut = false;

    IEnumerator LastMissionMoveOut(MissionData lastMissionData)
    {
        isMissionMoveOut = true;
        // The slide distance is the width of the enclosing panel. With a width of 720, the row
        // leaves to x = -720 and comes back in from x = 720, keeping its y value in both moves.
        var panelWidth = NGUITools.FindInParents<UIPanel>(gameObject).width;
        var outTarget = -Vector3.right * panelWidth;
        outTarget.y = transform.localPosition.y;
        var inStart = Vector3.right * panelWidth;
        inStart.y = transform.localPosition.y;

        ResetX();
        // After ResetX, this is x = 0 at the row's own y, which is where the new mission slides
        // back to.
        var startPos = transform.localPosition;

        ShowMission(lastMissionData);
        HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", outTarget).Ease(EaseType.EaseInQuad));
        // The wait matches the tween length, so the content changes only after the old mission has
        // left the panel.
        yield return new WaitForSeconds(0.6f);

        ShowMission(missionData);
        // The row jumps to the far side before the new mission slides in, so it enters from the
        // opposite direction.
        transform.localPosition = inStart; // move to inStart.
        HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", startPos).Ease(EaseType.EaseInOutQuad));
        yield return new WaitForSeconds(0.6f);

        isMissionMoveOut = false;
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    void OnClick()
    {
        // Locked rows and rows that are still sliding do not respond to taps.
        if (ExtMissionListData.IsLockMission(missionData.belong)) // LOCK!
            return;

        if (isMissionMoveOut)
            return;

        // Story missions switch to the story view, and battle missions open the Stage child view.
        // Any other type throws NotSupportedException.
        if (ExtMissionData.IsStoryType(missionData))
        {
            TeldatiaModuleManager.guiModule.ChangeViewToStory(missionData);
        }
        else if (ExtMissionData.IsBattleType(missionData))
        {
            View.OpenChild("Stage", missionData); // 討伐類
        }
        else
        {
            throw new NotSupportedException("未知的類型！非劇情/戰鬥");
        }
    }
}
