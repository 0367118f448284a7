/*
 * Drives a story as a state machine over an array of StoryData, one entry per step. Initialize
 * takes a mission, whose story is fetched from the story service, or a ready list or array for
 * pure viewing, then preloads scene, character and text resources. PlayStory enters InitText and
 * polls until StoryEnd. SetStatus stores a state and runs UpdateStatus at once, which calls the
 * managers; they call SetStatus back through Inst, so transitions chain recursively. At the end
 * the story closes, reports the result for missions, and PacketEnd routes to the next view.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// 故事系統，整合管理。
/// </summary>
public class StorySystem : View
{

    /// <summary>
    /// 快速跳過的時間幅度
    /// </summary>
    private const float FF_TIME_SCALE = 4.0f;
    /// <summary>
    /// 文字框結束後 N 秒 (0.8f) 倒數，讓劇情事件自動繼續
    /// </summary>
    private const float TEXT_END_DELAY_TIME = 0.8f;

    /// <summary>
    /// 故事場景管理
    /// </summary>
    [SerializeField]
    private StorySceneManager storySceneManager;
    /// <summary>
    /// 故事角色管理
    /// </summary>
    [SerializeField]
    private StoryCharManager storyCharManager;
    /// <summary>
    /// 故事文字訊息管理
    /// </summary>
    [SerializeField]
    private StoryTextManager storyTextManager;
    /// <summary>
    /// 故事遮幕管理
    /// </summary>
    [SerializeField]
    private StoryFullScreenManager storyFullScreenManager;
    /// <summary>
    /// 快進按鈕
    /// </summary>
    [SerializeField]
    private UIToggle ffMode;
    /// <summary>
    /// 跳過按鈕
    /// </summary>
    [SerializeField]
    private UIButton skipButton;
    /// <summary>
    /// 下一步提示
    /// </summary>
    [SerializeField]
    private GameObject nextTip;
    private bool isOpenOnGUI;
    /// <summary>
    /// 劇情資料
    /// </summary>
    private StoryData[] storyDataList;
    /// <summary>
    /// 劇情階段
    /// </summary>
    protected StoryStatus storyStatus;
    /// <summary>
    /// 第幾段劇情
    /// </summary>
    private int index;
    /// <summary>
    /// 是否播放完場景動畫
    /// </summary>
    private bool isSceneEnd;
    /// <summary>
    /// 是否播放完角色動畫
    /// </summary>
    private bool isCharEnd;
    /// <summary>
    /// 是否播放完角色退場動畫
    /// </summary>
    private bool isCharExitEnd;
    /// <summary>
    /// 是否播放完文字框退場動畫
    /// </summary>
    private bool isTextExitEnd;
    /// <summary>
    /// 本次劇情的關卡資料
    /// </summary>
    private MissionData currentMissionData;
    /// <summary>
    /// 是否開啟快轉功能
    /// </summary>
    private bool isOpenFFMode;
    /// <summary>
    /// 戰鬥結果結構
    /// </summary>
    private Packet.BattleResultPacketRes battleResultPacketRes;
    /// <summary>
    /// 取得當前的StorySystem實例(由於StorySystem只會跑一次，因此Inst就是當前該跑的StorySystem實體)
    /// </summary>
    public static StorySystem Inst { get; protected set; }
    /// <summary>
    /// 故事聲音管理
    /// </summary>
    public StoryAudioManager StoryAudioManager
    { get; private set; }

    public StoryCharManager StoryCharManager {
        get {
            return this.storyCharManager;
        }
    }

    /// <summary>
    /// 當前是否為skip模式
    /// </summary>
    public bool IsFFMode { get; private set; }

    /// <summary>
    /// Inst is set first because the managers and later callbacks reach this object through it. A
    /// null param means a mission from the story service; a List or an array is a pure story, so
    /// currentMissionData stays null and no result packet is sent at the end.
    /// </summary>
    public override IEnumerator Initialize(object param)
    {
        Inst = this;
        battleResultPacketRes = null;
        if (param == null)
        {
            yield return StartCoroutine(LoadResources(dataModule.storyService.MissionData));
        }
        else
        {
            if (param is List<StoryData>)
            {
                storyDataList = ((List<StoryData>)param).ToArray();
                currentMissionData = null;
                // Start resets index, turns fast mode off and hides the buttons before loading.
                SetStatus(StoryStatus.Start);
                yield return StartCoroutine(LoadResources(storyDataList));
            }
            if (param is StoryData[])
            {
                storyDataList = (StoryData[])param;
                currentMissionData = null;
                SetStatus(StoryStatus.Start);
                yield return StartCoroutine(LoadResources(storyDataList));
            }
        }
    }

    protected override IEnumerator OnStart(object param)
    {
        ITutorialService tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
        // The opening video plays only during the first story tutorial and only once, remembered
        // by the op_video preference set right after it.
        if (tutorialService.isFirstStoryTutorial)
        {
            bool isShowOpVideo = TeldatiaModuleManager.playerPrefsModule.GetBool("op_video",false,true);
            if (!isShowOpVideo)
            {
                yield return StartCoroutine(TeldatiaFullScreenMovie.PlayOpVideo());
                TeldatiaModuleManager.playerPrefsModule.SetBool("op_video", true, true);
            }
        }
        yield return StartCoroutine(PlayStory());
    }

    protected override void OverrideOnDestroy()
    {
        base.OverrideOnDestroy();
        // Cleared so the static no longer refers to this destroyed view.
        Inst = null;
    }

    protected IEnumerator LoadResources(MissionData _missionData)
    {
        currentMissionData = _missionData;
        SetStatus(StoryStatus.Start);
        // storyDataList is cleared and then filled by the GetStory callback; the length check
        // below reads it right after the call returns.
        storyDataList = null;
        dataModule.storyService.GetStory(_missionData.story, delegate (StoryData[] x)
        {
            storyDataList = x;
        });

        // With no steps the load stops here with a warning and nothing is preloaded.
        if (storyDataList.Length <= 0)
        {
            TeldatiaDebug.LogWarning("StorySystem.Initialize()：MOM_Story_Settings 內找不到劇情ID「" + _missionData.story + "」，請檢查 MOM_Settings.MissionData「" + _missionData.id + "」.story！");
            yield break;
        }
        yield return StartCoroutine(LoadResources(storyDataList));
    }

    private IEnumerator LoadResources(StoryData[] _storyDataList)
    {
        // Order is scene textures, then one StoryAudioManager kept across loads, then characters,
        // then the text box. Both preloads read the storyDataList field.
        yield return StartCoroutine(storySceneManager.Preload(storyDataList));
        if (StoryAudioManager == null)
        {
            StoryAudioManager = new StoryAudioManager();
        }
        yield return StartCoroutine(storyCharManager.Preload(storyDataList));
        yield return StartCoroutine(storyTextManager.Preload());
    }

    /// <summary>
    /// 開始劇情
    /// </summary>
    protected virtual IEnumerator PlayStory()
    {
        SetStatus(StoryStatus.InitText);
        // Polled every frame; StoryEnd comes from the last StepEnd or from the skip path in
        // OnFFModeClick.
        while (storyStatus != StoryStatus.StoryEnd)
        {
            yield return null;
        }
        OnStoryEnd();
    }
    /// <summary>
    /// 設置劇情進行狀態
    /// </summary>
    public void SetStatus(StoryStatus _storyStatus)
    {
        StorySystem.Log("StorySystem.SetStatus()：劇情進行至「" + _storyStatus + "步驟」！");
        storyStatus = _storyStatus;
        // UpdateStatus runs inside this call, so one SetStatus can chain through several states
        // before returning, e.g. StepEnd into InitText on the same call stack.
        UpdateStatus();
    }

    /// <summary>
    /// 當點擊螢幕時，做的事情
    /// </summary>
    public void OnFullScreenClick()
    {
        StorySystem.Log("StorySystem.OnFullScreenClick()：點擊螢幕！");
        // While fast-forwarding, a tap only turns fast mode off and does not advance the story.
        if (IsFFMode)
        {
            SetSkipStatus(false);
            return;
        }

        switch (storyStatus)
        {
            case StoryStatus.Text:
                // A tap during typing completes the text at once.
                storyTextManager.TextFF();
                break;
            case StoryStatus.TextEnd:
                SetStatus(StoryStatus.Exit);
                nextTip.SetActive(false);
                break;
            case StoryStatus.PacketEnd:
                // Also reached without a tap, when UpdateStatus enters PacketEnd.
                if (currentMissionData == null)
                {
                    TeldatiaDebug.Log("StorySystem.OnFullScreenClick()：純看劇情");
                    TeldatiaModuleManager.dataModule.tutorialService.CompleteFirstStoryTutorial();
                    TeldatiaModuleManager.guiModule.ChangeViewToBattleTutorial();
                    return;
                }
                else
                {
                    string missionViewName = "MissionCountryView";
                    string missionViewName2 = "MissionActivityView";
                    #region 任務通關橫幅介面
                    Action lastAction = delegate ()
                    {
                        // The reward window opens only when this was the last mission of its group
                        // and the result has a non-empty bonus. Example: progress 4 in a 5-mission
                        // group gives 4 + 1 >= 5.
                        if (currentMissionData.progress + 1 >= currentMissionData.belong.missionGroup.Length
                           && battleResultPacketRes.bouns != null && !battleResultPacketRes.bouns.IsEmpty())
                        {
                            Action openView = delegate ()
                            {
                                Action lastAction2 = delegate ()
                                {
                                    TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
                                };
                                RewardWindow.OpenByResources(battleResultPacketRes.bouns, lastAction2);
                                ViewManager.RemoveEndFunc();
                            };

                            // Rewards open directly for a group not yet counted complete, for
                            // groups that are neither MissionMeun nor Boss, and when tutorial
                            // progress is below missionClearBannerProgress.
                            if (!ExtMissionListData.IsMissionComplete(currentMissionData.belong))
                            { //劇情任務通關獎勵
                                openView.Invoke();
                                return;
                            }

                            if (currentMissionData.belong.type != (long)MissionEnum.MissionType.MissionMeun &&
                                currentMissionData.belong.type != (long)MissionEnum.MissionType.Boss)
                            {
                                openView.Invoke();
                                return;//其他的開啟RewardWindow，的狀態02 全開啟
                            }
 
                            if (TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.missionClearBannerProgress)
                            {
                                openView.Invoke();//不是特定的案件都可以直接開啟 RewardWindow，的狀態01
                                return;
                            }
                            // The clear banner spans 1-based chapter positions in the combined
                            // main-story list of two fixed countries.
                            int fromChapterID = -1;
                            int toChapterID = -1;
                            long targetMissionListID = 3000020007;
                            long firstCountryId = 1100000001;
                            long secondCountryId = 1100000002;
                            long lastMissionLisuID = 0;
                            List<MissionListData> dataList = new List<MissionListData>();
                            Dictionary<int, MissionListData> chapterIndexDict = new Dictionary<int, MissionListData>();
                            dataList.AddRange(TeldatiaModuleManager.dataModule.missionService.GetMainStory(firstCountryId));
                            dataList.AddRange(TeldatiaModuleManager.dataModule.missionService.GetMainStory(secondCountryId));

                            for (int i = 0; i < dataList.Count; i++)
                            {
                                chapterIndexDict.Add(i, dataList[i]);
                                // Later completed entries overwrite earlier ones, so
                                // lastMissionLisuID ends as the last completed entry in list
                                // order.
                                if (ExtMissionListData.IsMissionComplete(dataList[i]))
                                {
                                    lastMissionLisuID = dataList[i].id;
                                }
                            }

                            // FirstOrDefault yields key 0 when nothing matches, so a missing id
                            // maps to chapter 1. Example: last completed at position 4 gives from
                            // 5, target at position 6 gives to 7, and since 5 <= 7 the banner
                            // shows and then opens rewards.
                            fromChapterID = chapterIndexDict.FirstOrDefault(x => x.Value.id == lastMissionLisuID).Key + 1;
                            toChapterID = chapterIndexDict.FirstOrDefault(x => x.Value.id == targetMissionListID).Key + 1;
                            if (fromChapterID <= toChapterID)
                            {
                                MissionClearBannerUI.OpenByResource(fromChapterID, toChapterID, openView);
                            }
                            else
                            {
                                openView.Invoke();//由於目標 ID 錯誤，所以直接開啟 RewardWindow
                            }
                        }
                    };
                    #endregion
                    ITutorialService tutorialService = TeldatiaModuleManager.dataModule.tutorialService;
                    MissionData secondMissionData = tutorialService.FindSecondMissionData();
                    // Finishing the tutorial's second mission marks that tutorial step complete
                    // before leaving.
                    if (currentMissionData.id == secondMissionData.id)
                    {
                        tutorialService.CompleteSecondStoryTutorial();
                    }
                    TeldatiaModuleManager.dataModule.battleService.mMissionData = currentMissionData;
                    // Only the activity branch passes lastAction, so the reward and banner
                    // sequence runs only when returning to an activity mission list.
                    if (IsStoryToBattle())
                    {
                        ViewManager.LoadView(missionViewName, "Stage", currentMissionData);
                    }
                    else if (currentMissionData.belong.type == (long)MissionEnum.MissionType.MissionMeun
                        || currentMissionData.belong.type == (long)MissionEnum.MissionType.Boss)
                    {
                        ViewManager.LoadViewNonAutoCloseLoadingAni(missionViewName, null, TeldatiaModuleManager.dataModule.missionService.GetLastNodeData((int)MissionType.MissionMeun));
                    }
                    else if (ExtMissionData.IsMissionActivity(currentMissionData))
                    {
                        ActivityData activityData = ExtMissionData.GetActivityData(currentMissionData);
                        ViewManager.LoadView(missionViewName2, "MissionList", activityData, lastAction);
                    }
                    else
                    {
                        ViewManager.LoadViewNonAutoCloseLoadingAni(missionViewName, null, TeldatiaModuleManager.dataModule.missionService.GetLastNodeData((int)MissionType.MissionMeun));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 當點擊 FF 鈕時，做的事情
    /// </summary>
    public void OnFFModeClick()
    {
        // When fast mode is offered the button toggles it; otherwise this click ends the story at
        // once.
        if (isOpenFFMode)
        {
            if (IsFFMode)
            {
                SetSkipStatus(false);
                return;
            }
            // A text box already waiting for a tap is dismissed right away, so turning fast mode
            // on doesn't stall on that step.
            if (storyStatus.Equals(StoryStatus.TextEnd))
            {
                SetStatus(StoryStatus.Exit);
            }
            SetSkipStatus(ffMode.value);
            nextTip.SetActive(false);
        }
        else
        {
            // Keeps StoryEnd from being entered a second time and rerunning its UI reset.
            if (storyStatus == StoryStatus.StoryEnd)
            {
                return;
            }
            SetStatus(StoryStatus.StoryEnd);
        }
    }

    /// <summary>
    /// Null, empty and the literal "-1" all count as an absent field.
    /// </summary>
    public static bool IsFieldNull(string fieldValue)
    {
        if (string.IsNullOrEmpty(fieldValue))
        {
            return true;
        }
        else
        {
            if (string.Equals(fieldValue, "-1"))
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 當狀態改變時，做事
    /// </summary>
    private void UpdateStatus()
    {
        switch (storyStatus)
        {
            case StoryStatus.Start:
                index = 0;
                SetSkipStatus(false);
                nextTip.SetActive(false);
                ffMode.gameObject.SetActive(false);
                skipButton.gameObject.SetActive(false);
                storyFullScreenManager.Init();
                break;
            case StoryStatus.InitText:
                ffMode.gameObject.SetActive(isOpenFFMode);
                skipButton.gameObject.SetActive(true);
                // Each step first prepares the text box for storyDataList[index]; Play starts only
                // after InitTextEnd arrives.
                storyTextManager.Init(storyDataList[index]);
                break;
            case StoryStatus.InitTextEnd:
                SetStatus(StoryStatus.Play);
                break;
            case StoryStatus.Play:
                // Both join flags are cleared before the scene and characters start, since the
                // scene can report SceneEnd synchronously inside ShowScene.
                isSceneEnd = false;
                isCharEnd = false;
                storySceneManager.ShowScene(storyDataList[index]);
                StoryAudioManager.PlayBg(storyDataList[index]);
                StoryAudioManager.PlayScene(storyDataList[index]);
                storyCharManager.ShowChar(storyDataList[index], index);
                break;
            case StoryStatus.SceneEnd:
                // SceneEnd and CharEnd form a join: the first to arrive sets its flag and the
                // second, seeing it, moves to Text. Example: CharEnd first sets isCharEnd, then
                // SceneEnd finds it true.
                if (isCharEnd)
                {
                    SetStatus(StoryStatus.Text);
                }
                else
                {
                    isSceneEnd = true;
                }
                break;
            case StoryStatus.CharEnd:
                if (isSceneEnd)
                {
                    SetStatus(StoryStatus.Text);
                }
                else
                {
                    isCharEnd = true;
                }
                break;
            case StoryStatus.Text:
                StoryAudioManager.PlayChar(storyDataList[index]);
                storyTextManager.ShowText();
                break;
            case StoryStatus.TextEnd:
                // In fast mode the step advances by itself after TEXT_END_DELAY_TIME; at timeScale
                // 4 the 0.8 s wait takes 0.2 real seconds. Otherwise the next tip waits for a tap.
                if (IsFFMode)
                {
                    StartCoroutine(TextEndDelay());
                }
                else
                {
                    nextTip.SetActive(true);
                }
                break;
            case StoryStatus.Exit:
                // The same join as above for the two exit animations, leading to StepEnd.
                isCharExitEnd = false;
                isTextExitEnd = false;
                storyCharManager.CharExit();
                storyTextManager.TextExit();
                break;
            case StoryStatus.CharExitEnd:
                if (isTextExitEnd)
                {
                    SetStatus(StoryStatus.StepEnd);
                }
                else
                {
                    isCharExitEnd = true;
                }
                break;
            case StoryStatus.TextExitEnd:
                if (isCharExitEnd)
                {
                    SetStatus(StoryStatus.StepEnd);
                }
                else
                {
                    isTextExitEnd = true;
                }
                break;
            case StoryStatus.StepEnd:
                index++;
                // index counts finished steps; once it equals Length the story ends, otherwise the
                // next step begins.
                if (index >= storyDataList.Length)
                {
                    SetStatus(StoryStatus.StoryEnd);
                }
                else
                {
                    SetStatus(StoryStatus.InitText);
                }
                break;
            case StoryStatus.StoryEnd:
                // Fast mode is turned off here so Time.timeScale is back to 1 before the ending
                // screens.
                if (IsFFMode)
                {
                    SetSkipStatus(false);
                }
                ffMode.gameObject.SetActive(false);
                skipButton.gameObject.SetActive(false);
                break;
            case StoryStatus.PacketEnd:
                // Routes on as if the screen were tapped; StoryEnd already turned fast mode off,
                // so the click handler reaches its PacketEnd branch.
                Inst.OnFullScreenClick();
                break;
            default:
                throw new System.NotSupportedException("未知的劇情進行狀態類型：" + storyStatus);
        }
    }

    private IEnumerator TextEndDelay()
    {
        yield return new WaitForSeconds(TEXT_END_DELAY_TIME);
        SetStatus(StoryStatus.Exit);
    }
    /// <summary>
    /// (劇情)是否跳轉到戰鬥
    /// </summary>
    /// <returns></returns>
    private bool IsStoryToBattle()
    {
        if (currentMissionData == null)
        {
            TeldatiaDebug.Log("StorySystem.IsStoryToBattle()：純看劇情");
            return false; //純看劇情
        }

        return ExtMissionData.IsStoryEndToBattle(currentMissionData);
    }
    /// <summary>
    /// 結束故事並做一些事情
    /// </summary>
    private void OnStoryEnd()
    {
        // Character coroutines are stopped before the manager closes; the mask coroutine is
        // started but not awaited, so the packet is sent while it plays.
        storyCharManager.StopAllCoroutines();
        storyCharManager.Close();
        storyTextManager.gameObject.SetActive(false);
        StoryAudioManager.StopAllAudio();
        StartCoroutine(storyFullScreenManager.OpenMask());
        this.StoryEndSendPacket();
    }
    private void StoryEndSendPacket()
    {
        if (currentMissionData == null)
        {
            TeldatiaDebug.Log("StorySystem.StoryEndSendPacket()：純看劇情不送封包");
            SetStatus(StoryStatus.PacketEnd);
            return;
        }

        // After the server accepts the result, mission progress is updated, and only then does the
        // story move to PacketEnd.
        SendStoryFinishResultPacket(delegate ()
        {
            Action lastAction = delegate ()
            {
                TutorialManager.OnMissionCompleted(currentMissionData);
                SetStatus(StoryStatus.PacketEnd);
            };
            StartCoroutine(TeldatiaModuleManager.dataModule.missionService.UpdateProgress(currentMissionData.belong, false, lastAction, false));
        });
    }
    /// <summary>
    /// 貌似送完完成劇情封包
    /// </summary>
    /// <param name="_response"></param>
    private void SendStoryFinishResultPacket(Action _response)
    {
        // A story mission is reported as a win with rank 0 under the current BattleID.
        Packet.BattleResultPacket battleResultPacket = new Packet.BattleResultPacket();
        battleResultPacket.battleId = TeldatiaModuleManager.dataModule.missionService.BattleID;
        battleResultPacket.rank = 0;
        battleResultPacket.result = (int)BattleResultStatus.WIN;

        Action<Packet.BattleResultPacketRes> lastAction = delegate (Packet.BattleResultPacketRes _battleResultPacketRes)
        {
            // On a negative error code the callback returns before _response, so this path never
            // reaches PacketEnd.
            if (_battleResultPacketRes.errorCode < 0)
            { //錯誤代碼
                MessageWindow.OpenServerError(_battleResultPacketRes.errorCode);
                return;
            }
            battleResultPacketRes = _battleResultPacketRes;
            TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = _battleResultPacketRes;
            TeldatiaModuleManager.dataModule.missionService.MergeBattleResultPacketResReward(battleResultPacketRes);
            TeldatiaModuleManager.dataModule.missionService.MergeBattleResultPacketResExp(battleResultPacketRes);
            // BattleID is reset to 0 once reward and experience are merged.
            TeldatiaModuleManager.dataModule.missionService.BattleID = 0;
            if (_response != null)
            {
                _response();
            }
        };
        SendPacketToServer(battleResultPacket, lastAction, true);
    }
    /// <summary>
    /// 設置 skip 左上角的 toggle 設定
    /// </summary>
    /// <param name="isActive"></param>
    private void SetSkipStatus(bool isActive)
    {
        IsFFMode = isActive;
        ffMode.value = isActive;
        // timeScale also scales WaitForSeconds and HOTween times, so scene effects and text delays
        // run four times faster in fast mode.
        Time.timeScale = isActive ? FF_TIME_SCALE : 1.0f;
    }
    /// <summary>
    /// 劇情用Log
    /// </summary>
    /// <param name="logMessage"></param>
    public static void Log(string logMessage)
    {
    }

    /// <summary>
    /// 劇情進行狀態
    /// </summary>
    public enum StoryStatus
    {
        /// <summary>
        /// Start runs once per load; InitText through StepEnd repeat for each step; StoryEnd and
        /// PacketEnd close the story.
        /// </summary>
        Start = 0,
        InitText = 1,
        InitTextEnd = 2,
        Play = 3,
        SceneEnd = 4,
        CharEnd = 5,
        Text = 6,
        TextEnd = 7,
        Exit = 8,
        CharExitEnd = 9,
        TextExitEnd = 10,
        StepEnd = 11,
        StoryEnd = 12,
        PacketEnd = 13,
    }
}
