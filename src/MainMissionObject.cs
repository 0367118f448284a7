/*
 * Shows one mission entry in a mission list and handles taps and long presses on it. ShowMission
 * takes either a mission list or a single mission. It resolves the mission to display through the
 * mission service and then calls Show, which fills every widget from the current list/mission
 * pair. When the entry came from a single mission (node mode), Show ends by asking
 * MissionListMoveOut for a finished mission. If one is found, the LastMissionMoveOut coroutine
 * slides the entry out with the old data and back in with the current data. The flags
 * missionObjectLock, isMissionMoveOut and canClick are shared between the slide, OnClick and
 * OnDisable to block input while a slide or a view change is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

public class MainMissionObject : MonoBehaviour
{
    [Tooltip("主場景")]
    public MissionCountryView mainView;                     //主場景
    [Tooltip("任務new")]
    public GameObject missionNew;                           //任務new
    [Tooltip("任務底圖")]
    public UISprite missionBG;                              //任務底圖
    [Tooltip("任務TYPE ICON")]
    public UISprite missionTypeIcon;                        //任務TYPE ICON
    [Tooltip("任務TYPE ICON 等級")]
    public UILabel missionTypeIconLV;                       //任務TYPE ICON 等級
    [Tooltip("任務名稱")]
    public UILabel missionName;                             //任務名稱
    [Tooltip("任務標題底圖")]
    public UISprite missionTitleBG;                         //任務標題底圖
    [Tooltip("任務node名稱")]
    public UILabel missionNodeName;                        //任務node名稱
    [Tooltip("任務獎勵ICON")]
    public ItemObject missionBonus;                         //任務獎勵ICON
    [Tooltip("任務獎勵星星")]
    public GameObject missionBonusStar;                     //任務獎勵星星
    [Tooltip("任務獎勵星星LIST")]
    public UISprite[] missionBonusStarList;                 //任務獎勵星星LIST
    [Tooltip("任務獎勵完成")]
    public GameObject missionBonusComplete;                 //任務獎勵完成
    [Tooltip("任務iconSprite")]
    public UISprite missionIconSprite;                      //任務iconSprite
    [Tooltip("任務iconTexture")]
    public UITexture missionIconTexture;                    //任務iconTexture
    [Tooltip("任務章節(幾之幾)")]
    public UILabel missionChapter;                          //任務章節(幾之幾)
    [Tooltip("任務進度物件")]
    public UILabel missionProgressObject;                   //任務進度物件
    [Tooltip("任務進度")]
    public UILabel missionProgress;                         //任務進度
    [Tooltip("完成物件")]
    public GameObject missionClear;                         //完成物件
    [Tooltip("完成物件Animator")]
    public Animator missionClearAnimator;                   //完成物件Animator
    [Tooltip("壓暗物件")]
    public GameObject missionMask;                          //壓暗物件
    [Tooltip("長壓監聽")]
    public LongPressListener longPressListener;             //長壓監聽

    /// <summary>
    /// Holds the mission currently drawn. In list mode it comes from the mission service; in the
    /// slide it is replaced by the older mission and then by the current one.
    /// </summary>
    private MissionData data = new MissionData();
    private MissionListData listData;
    private IMissionService missionService;

    private bool needToDoLongPressEvent;
    /// <summary>
    /// True when the entry was shown from a MissionData. In that mode taps open a story or the
    /// Stage child, and each Show may start a slide. False when shown from a MissionListData, where
    /// taps go to mainView.Move.
    /// </summary>
    private bool nodeType;
    /// <summary>
    /// Set only after the first 0.3 s wait of LastMissionMoveOut and cleared at its end. While it
    /// is set, node taps are ignored.
    /// </summary>
    private bool isMissionMoveOut;
    /// <summary>
    /// Set for the whole slide coroutine, including the first wait. It blocks OnClick and any new
    /// slide.
    /// </summary>
    private bool missionObjectLock;
    /// <summary>
    /// Cleared just before a Stage child or a mainView move starts. It is set again only by the
    /// callback handed to that call, so repeated taps cannot start a second transition.
    /// </summary>
    private bool canClick = true;

    private string IMG_STAR_ACTIVE = "ImgClearingStarActive";
    private string IMG_STAR_NORMAL = "ImgClearingStarNormal";
    private string IMG_LOVE_ACTIVE = "ImgClearingHeartActive";
    private string IMG_LOVE_NORMAL = "ImgClearingHeartNormal";

    /// <summary>
    /// 顯示任務
    /// </summary>
    /// <param name="obj">任務資料</param>
    public void ShowMission(object obj)
    {
        // Fetched lazily on the first call. The other ShowMission overload does not fetch it, so
        // the first call must come through this one before Show or the slide needs the service.
        if (missionService == null)
            missionService = TeldatiaModuleManager.dataModule.missionService;

        if (obj is MissionListData)
        {
            nodeType = false;
            listData = obj as MissionListData;
            // The list is passed in, and the service picks which of its missions to display.
            data = missionService.GetShowMissionData(listData, true);
            Show();
        }
        else if (obj is MissionData)
        {
            nodeType = true;
            // A single mission is first mapped back to its list, and the list's display mission
            // replaces it. The shown mission may therefore differ from the one passed in.
            data = missionService.GetShowMissionData((obj as MissionData).belong, true);
            listData = data.belong;
            Show();
        }
        else
        {
            Debug.LogError("資料錯誤!!");
        }

        // Assigned on every call; assigning replaces the previous handler rather than stacking it.
        longPressListener.onLongPress = OnLongPress;
    }

    /// <summary>
    /// 顯示Node任務(Custom)
    /// </summary>
    /// <param name="objData">MissionData資料</param>
    /// <param name="showOld">顯示舊資料</param>
    public void ShowMission(MissionData objData, bool showOld)
    {
        // Used by the slide. It skips the service lookup and the long-press setup and draws
        // exactly the mission given.
        data = objData;
        listData = data.belong;
        Show(showOld);
    }

    /// <summary>
    /// (Local)顯示任務
    /// </summary>
    /// <param name="showOld">顯示舊資料</param>
    private void Show(bool showOld = false)
    {
        // Null means the list has no achievement, which hides the bonus item further down.
        AchievementMissionData achievementData = listData.achievement;
        // The list type picks the frame pair. Only the Master and Monster types show the mission
        // title as a chapter label. The others get a single space.
        if (ExtMissionListData.IsType_Master(listData) || ExtMissionListData.IsType_Monster(listData))
        {
            //背景更換
            missionBG.spriteName = "ImgListFrame01";
            missionTitleBG.spriteName = "ImgListFrame04";
            //章節
            missionChapter.text = data.title;
        }
        else if (ExtMissionListData.IsType_Fetter(listData) || ExtMissionListData.IsType_Character(listData) || ExtMissionListData.IsType_ActivityLimitedPartner(listData))
        {
            //背景更換
            missionBG.spriteName = "ImgListFrame02";
            missionTitleBG.spriteName = "ImgListFrame05";
            //章節
            missionChapter.text = " ";
        }
        else if (ExtMissionListData.IsType_ExploreNormal(listData) ||
                 ExtMissionListData.IsType_ExploreHard(listData) ||
                 ExtMissionListData.IsType_Daily(listData) ||
                 ExtMissionListData.IsType_DailyExploreNormal(listData) ||
                 ExtMissionListData.IsType_DailyTime(listData))
        {
            //背景更換
            missionBG.spriteName = "ImgListFrame03";
            missionTitleBG.spriteName = "ImgListFrame06";

            //章節
            missionChapter.text = " ";
        }
        else
        {
            // For an unrecognised type nothing else is redrawn, so the widgets keep whatever the
            // previous Show drew.
            Debug.LogError("任務類型錯誤");
            return;
        }
        //New
        bool isNew = MissionUnlockManager.IsMissionListShowRemind(data.belong, true);
        missionNew.gameObject.SetActive(isNew);

        //任務TYPE ICON
        missionTypeIcon.enabled = ExtMissionData.IsStoryType(data) || ExtMissionData.IsBattleType(data);
        // Story and battle are the only types that show the type icon. Only battle also shows a
        // level, e.g. a boss level of 12 gives "Lv.12".
        if (ExtMissionData.IsStoryType(data))
        {
            missionTypeIcon.spriteName = "ImgBook";
            missionTypeIconLV.gameObject.SetActive(false);
        }
        else if (ExtMissionData.IsBattleType(data))
        {
            missionTypeIcon.spriteName = "ImgBattle";
            missionTypeIconLV.gameObject.SetActive(true);
            missionTypeIconLV.text = "Lv." + data.battle.bossInfo.level.ToString();
        }

        //任務名字
        missionName.text = data.name;

        //任務node章節名字
        missionNodeName.text = listData.belong.name;

        //任務獎勵ICON（任務成就）
        missionBonus.gameObject.SetActive(achievementData != null);
        if (achievementData != null)
        {
            missionBonus.SetItem(listData.bonus, listData.bonusAmount);
        }

        //任務獎勵星星
        missionBonusStar.SetActive(ExtMissionData.IsShowStar(data));
        // Each star sprite reads the same index of MissionRank, so the rank array must have at
        // least as many entries as missionBonusStarList. Activity limited partner lists use heart
        // sprites instead of stars.
        if (ExtMissionData.IsShowStar(data))
            for (int i = 0; i < missionBonusStarList.Length; i++)
                if (ExtMissionListData.IsType_ActivityLimitedPartner(data.belong))
                {
                    missionBonusStarList[i].spriteName = ExtMissionData.MissionRank(data)[i] ? IMG_LOVE_ACTIVE : IMG_LOVE_NORMAL;
                }
                else
                {
                    missionBonusStarList[i].spriteName = ExtMissionData.MissionRank(data)[i] ? IMG_STAR_ACTIVE : IMG_STAR_NORMAL;
                }
        //任務icon
        if (ExtMissionListData.IsType_ActivityLimitedPartner(listData))
        {
            // The entry counts as master when exactly one precondition is of type Lv. Zero or two
            // such entries both fall to the sprite icon.
            bool isMaster = listData.precondition.Where(x => x.type == PreconditionType.Lv).Count() == 1;
            missionIconSprite.gameObject.SetActive(!isMaster);
            missionIconTexture.gameObject.SetActive(isMaster);

            if (isMaster)
            {
                // The texture is read from the first precondition, whatever its type. The load
                // runs as a coroutine on ViewManager, and the callback writes the texture with a
                // full UV rect when it arrives.
                if (listData.precondition[0].partner != null)
                {
                    ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(listData.precondition[0].partner.icon, tex =>
                    {
                        missionIconTexture.mainTexture = tex;
                        missionIconTexture.uvRect = new Rect(Vector2.zero, Vector2.one);
                    }));
                }
            }
            else
            {
                missionIconSprite.spriteName = ExtMissionData.MissionIconImg(data);
            }
        }
        else
        {
            missionIconSprite.gameObject.SetActive(!ExtMissionListData.IsType_Character(listData));
            missionIconTexture.gameObject.SetActive(ExtMissionListData.IsType_Character(listData));
            if (ExtMissionListData.IsType_Character(listData))
            {
                // A character list with no preconditions only logs. The texture widget stays
                // active with whatever texture it already held.
                if (listData.precondition == null || listData.precondition.Length <= 0)
                {
                    Debug.LogError("任務條件資料錯誤!!");
                }
                else
                {
                    if (listData.precondition[0].partner != null)
                    {
                        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(listData.precondition[0].partner.icon, tex =>
                        {
                            missionIconTexture.mainTexture = tex;
                            missionIconTexture.uvRect = new Rect(Vector2.zero, Vector2.one);
                        }));
                    }
                }
            }
            else
            {
                missionIconSprite.spriteName = ExtMissionData.MissionIconImg(data);
            }
        }

        //任務進度的物件
        missionProgressObject.gameObject.SetActive(ExtMissionListData.IsShowMissionProgress(listData) || ExtMissionListData.IsType_ExploreHard(listData));
        // The caption changes only the localisation key. The hard-explore caption is used only
        // when the label is shown for that type.
        if (ExtMissionListData.IsType_ExploreHard(listData))
            missionProgressObject.text = TeldatiaLocalization.Get("752");
        else
            missionProgressObject.text = TeldatiaLocalization.Get("55");

        //任務進度文字
        if (ExtMissionListData.IsShowMissionProgress(listData))
        {
            int prog = data.id.Equals(data.id) ? ExtMissionListData.MissionProgress(data.belong) : data.progress;
            // Old mode shows the count one step back, e.g. list progress 3 of 5 is drawn as "2/5".
            // The slide uses this to show the state before the latest completion.
            if (showOld)
                prog -= 1;
            missionProgress.text = string.Format("{0}/{1}", prog.ToString(), ExtMissionListData.MissionScheduleLength(data.belong).ToString());
        }

        else if (ExtMissionListData.IsType_ExploreNormal(listData))
        {
            missionProgress.text = " ";
        }
        else if (ExtMissionListData.IsType_ExploreHard(listData))
        {
            // Shows completions against a cap, e.g. 2 runs with a cap of 3 gives "2/3". Daily hard
            // lists take the cap from the player's VIP data; other hard lists take it from the
            // parameter table.
            int complete = ExtMissionListData.MissionCompleteTimes(listData);
            int maxTimes = ExtMissionListData.IsType_DailyExploreHard(listData) ?
                TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes :
                (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES);
            missionProgress.text = string.Format("{0}/{1}", complete, maxTimes);
        }

        //完成物件
        missionClear.SetActive(ExtMissionListData.IsHiddenMission(listData));

        //完成物件
        missionBonusComplete.SetActive(ExtMissionListData.IsBonusReceive(data.belong));

        //壓暗物件
        missionMask.SetActive(ExtMissionListData.IsLockMission(data.belong));

        // Every node-mode redraw tries a slide, including the two redraws inside the slide itself.
        // The guard in MissionListMoveOut stops those from starting another.
        if (nodeType)
            MissionListMoveOut();
    }

    private void OnClick()
    {
        // A click during a slide, or while a child view or move is still pending, is dropped
        // without feedback.
        if (missionObjectLock) return;

        if (!canClick) { return; }

        if (nodeType)
        {
            // Completed and locked lists answer with a floating tip instead of navigating.
            // Completed is checked first.
            if (ExtMissionListData.IsHiddenMission(listData))
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MISSION_COMPLETED_TIPS"));
                return;
            }

            if (ExtMissionListData.IsLockMission(listData))
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("NOT_COMPLETED_FONT_MISSION"));
                return;
            }

            if (isMissionMoveOut)
                return;

            if (ExtMissionData.IsStoryType(data))
            {
                TeldatiaModuleManager.guiModule.ChangeViewToStory(data, false);
                if (mainView != null)
                    mainView.IsNodeToBattle = true;
            }
            else if (ExtMissionData.IsBattleType(data))
            {
                // Handed to both the child open and the id-param change. Whichever of them calls
                // it re-enables clicks.
                Action function = () => {
                    canClick = true;
                };

                canClick = false;
                View.OpenChild("Stage", data, function);
                // The current view's name decides the battle mission type the service records. Any
                // other view name leaves the previous value in place.
                switch (ViewManager.Inst.CurrentView.name)
                {
                    case "MissionCountryView":      //主線(R5)
                        missionService.BattleMissionType = MissionType.Normal;
                        break;
                    case "MissionDailyView":        //每日任務
                        missionService.BattleMissionType = MissionType.Daily;
                        break;
                    case "MissionActivityView":     //主題任務
                        missionService.BattleMissionType = MissionType.Activity;
                        break;
                }
                //ViewManager:ChangeCurrentChildIdParam(透過Id參數可以直接跳轉)
                ViewManager.ChangeCurrentChildIdParamEndFunc("Stage", data, function);

                if (mainView != null)
                    mainView.IsNodeToBattle = true;
            }
            else
            {
                Debug.LogError("任務類型錯誤!!");
            }
        }
        else
        {
            // In list mode a tap without a mainView does nothing after the completed and locked
            // checks.
            if (listData != null)
            {
                if (ExtMissionListData.IsHiddenMission(listData))
                {
                    FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MISSION_COMPLETED_TIPS"));
                    return;
                }

                if (ExtMissionListData.IsLockMission(listData))
                {
                    FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("NOT_COMPLETED_FONT_MISSION"));
                    return;
                }
                if (mainView != null)
                {
                    Action function = () => {
                        canClick = true;
                    };

                    canClick = false;
                    mainView.Move(listData, data, function);
                }
            }
        }
    }

    /// <summary>
    /// 任務LISE 收偏OUT
    /// </summary>
    public void MissionListMoveOut()
    {
        // Completed lists never slide.
        if (ExtMissionListData.IsHiddenMission(listData))
            return;

        // A call while a slide is running (including the redraws inside the sequence) is ignored,
        // so the running sequence finishes on its own.
        if (missionObjectLock || isMissionMoveOut)
            return;

        // A null result means there is no earlier mission to show, and the entry stays as drawn.
        MissionData lastData = MissionUnlockManager.GetMoveOutMission(data);

        if (lastData != null)
        {
            StartCoroutine(LastMissionMoveOut(lastData));
        }
    }

    /// <summary>
    /// 任務LISE 收偏OUT
    /// </summary>
    IEnumerator LastMissionMoveOut(MissionData lastMissionData)
    {
        // Locks before the wait, so taps during the initial 0.3 s are already blocked.
        missionObjectLock = true;

        //等待跳動完成
        yield return new WaitForSeconds(0.3f);

        isMissionMoveOut = true;

        // The slide distance is the width of the enclosing panel. For example, a width of 720
        // moves the entry out to x = -720, starts the return at x = 720 and ends at the x reset
        // below. The entry keeps its y, but the out and in targets use z = 0.
        float panelWidth = NGUITools.FindInParents<UIPanel>(gameObject).width;

        Vector3 outTarget = -Vector3.right * panelWidth;
        outTarget.y = transform.localPosition.y;

        Vector3 inStart = Vector3.right * panelWidth;
        inStart.y = transform.localPosition.y;

        // Zeroes x first, so a slide that was cut short earlier does not return the entry to an
        // offset position.
        ResetX();
        Vector3 startPos = transform.localPosition;


        // The older mission is drawn with showOld true so it leaves with its pre-completion
        // progress.
        ShowMission(lastMissionData, true);

        HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", outTarget).Ease(EaseType.EaseInQuad));

        yield return new WaitForSeconds(0.6f);

        // Redraws from the service's current display mission for the same list while the entry is
        // off screen. It then jumps to the right edge and slides back.
        ShowMission(missionService.GetShowMissionData(lastMissionData.belong, true), false);

        transform.localPosition = inStart;
        HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", startPos).Ease(EaseType.EaseInOutQuad));

        yield return new WaitForSeconds(0.6f);

        // Both flags are cleared only after the return tween's 0.6 s wait.
        isMissionMoveOut = false;
        missionObjectLock = false;
    }

    /// <summary>
    /// 重設 Local Position X
    /// </summary>
    void ResetX()
    {
        Vector3 pos = transform.localPosition;
        pos.x = 0f;
        transform.localPosition = pos;
    }

    /// <summary>
    /// 更新顯示內容
    /// </summary>
    public void UpdataContent()
    {
        // Redraws with the stored pair and without old mode. It does not query the service again.
        if (data != null && listData != null)
            Show();
    }

    void OnLongPress(GameObject button, bool isPress)
    {
        // Long presses do nothing on unlocked lists, and on locked ones only the press, not the
        // release, opens the unlock condition.
        if (!ExtMissionListData.IsLockMission(listData))
            return;

        if (isPress)
        {
            MessageFloatingWindow.OpenByResources(ExtMissionListData.GetUnlockCondition(listData));
        }
    }

    /// <summary>
    /// Stops this entry's tweens, puts it back at x = 0 and clears both slide flags, so a slide cut
    /// short here does not leave taps and later slides blocked.
    /// </summary>
    void OnDisable()
    {
        HOTween.Kill(transform);
        ResetX();
        isMissionMoveOut = false;
        missionObjectLock = false;
    }
}
