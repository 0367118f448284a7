using System.Collections;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

/// <summary>
/// Battle view of the infinite battle: one stage after another with the attack team. A won stage
/// reports its points and shows the next stage's info, whose button fights on; a lost stage, or
/// the finish, ends the run and shows the clearing with its card draw.
/// </summary>
public class InfiniteBattleView : BattleView
{
    [HideInInspector]
    public InfiniteBattleViewTop infiniteBattleViewTop;

    private InfiniteBattleStageManager stageManager;
    private InfiniteBattleInfo battleInfo;
    private InfiniteBattleClearing clearing;
    private int shownRankPoint;

    private IInfiniteBattleService infiniteService
    {
        get { return TeldatiaModuleManager.dataModule.infiniteService; }
    }

    /// <summary>
    /// Claims the shared instance slot only when it is empty; OnDestroy of BattleView clears it.
    /// </summary>
    public void ReInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public override IEnumerator Initialize(object param)
    {
        CommonBattleInfo battleInfoParam = (CommonBattleInfo)param;
        GetBattleModel().SetData(battleInfoParam);
        TeldatiaModuleManager.dataModule.battleService.mMissionData = GetBattleModel().missionData;

        SetClickedUIActived(false);

        Packet.Partner[] team = battleInfoParam.team ?? infiniteService.AttackTeam;
        yield return StartCoroutine(BattleInitializer(team, GetBattleModel().missionData.battle));
        yield return StartCoroutine(CreateCameraRoutine());
        SetClickedButton();

        UpdateRankPoint(stageManager.rankPoint);
        BattleController.instance.initFSM();
    }

    private IEnumerator BattleInitializer(Packet.Partner[] team, BattleData battleData)
    {
        GameObject stageGb = new GameObject("StageManager");
        stageManager = stageGb.AddComponent<InfiniteBattleStageManager>();
        yield return StartCoroutine(stageManager.BattleLoading(battleData));
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));
        // Infinite stages give no per-monster rewards.
        yield return StartCoroutine(ActorManager.instance.CreateMonsters(BattleModel.instance.GetRoundDataArray(), new long[0]));
    }

    private IEnumerator CreateCameraRoutine()
    {
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("CameraManager", (obj) =>
        {
            CreateUtils.CreateByPrefab(obj, StageManager.instance.transform, obj.transform.position, obj.transform.eulerAngles, true);
            HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        }));
    }

    private void SetClickedButton()
    {
        EventDelegate.Set(pauseUI.pauseButton.GetComponent<UIButton>().onClick, OnClickPauseButton);
        EventDelegate.Set(pauseUI.pauseWindowBackBtn.onClick, OnClickPauseButton);
        EventDelegate.Set(pauseUI.pauseWindowQuitBtn.onClick, OnClickQuitGame);
    }

    private void OnClickPauseButton()
    {
        PauseGame((b) => pauseUI.pauseWindow.SetActive(b));
    }

    /// <summary>
    /// The pause window's quit ends the run as a fall does: its result, then the clearing.
    /// </summary>
    private void OnClickQuitGame()
    {
        OnClickPauseButton();
        StartCoroutine(StageOverRoutine(true));
    }

    /// <summary>
    /// Keeps the run's points for the rank buff's message.
    /// </summary>
    public void UpdateRankPoint(int rankPoint)
    {
        shownRankPoint = rankPoint;
    }

    /// <summary>
    /// A rank buff has started: the run's points so far are shown with it.
    /// </summary>
    public void StartRankBuffUI()
    {
        FloatingMessage.OpenByResources(shownRankPoint.ToString());
    }

    /// <summary>
    /// End of a stage (from the battle flow's over state): a win reports the stage and offers the
    /// next one, a loss ends the run.
    /// </summary>
    public IEnumerator StageOverRoutine(bool isGameOver)
    {
        if (stageManager.isEndGame)
        {
            yield break;
        }
        stageManager.EndGame();
        stageManager.PauseAllMonsters();

        if (isGameOver)
        {
            infiniteService.battleResult = false;
            stageUI.SetActiveGameover(true);
            yield return new WaitForSeconds(1.5f);
            FinishRun();
            yield break;
        }

        stageManager.SendResultPacket();
        yield return stageManager.StartCoroutine(stageManager.ShowVictoryAction());
        TeldatiaModuleManager.audioMoule.StopSE();

        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("InfiniteBattleInfo", transform, (obj) =>
        {
            battleInfo = obj.GetComponent<InfiniteBattleInfo>();
        }));
        if (battleInfo != null)
        {
            battleInfo.SetInfiniteBattleInfo(infiniteService.nextInfiniteStageData);
        }
        else
        {
            OnClickNextButton();
        }
    }

    /// <summary>
    /// Fights the next stage with the same team.
    /// </summary>
    public void OnClickNextButton()
    {
        infiniteService.SendBattleMidwayStartPacket();
        CommonBattleInfo next = new CommonBattleInfo(CommonBattleType.InfiniteBattle, infiniteService.infiniteStageData);
        next.team = infiniteService.AttackTeam;
        ViewManager.LoadViewNonAutoCloseLoadingAni("InfiniteBattleViewTop", null, next, null);
    }

    /// <summary>
    /// Reports the end of the run and shows the clearing.
    /// </summary>
    private void FinishRun()
    {
        infiniteService.SendBattleEndPacket(() => StartCoroutine(OpenClearing()));
    }

    private IEnumerator OpenClearing()
    {
        if (clearing == null)
        {
            yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("InfinitBattleClearing", transform, (obj) =>
            {
                clearing = obj.GetComponent<InfiniteBattleClearing>();
            }));
        }
        if (clearing != null)
        {
            clearing.OnBattleViewOpen();
        }
        else
        {
            OnClickFinishButton();
        }
    }

    /// <summary>
    /// Leaves the battle for the infinite battle's lobby.
    /// </summary>
    public void OnClickFinishButton()
    {
        Time.timeScale = 1f;
        TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
    }
}
