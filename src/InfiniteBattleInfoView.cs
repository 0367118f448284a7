using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless battle's stage info panes: the stage's name and rounds, its boss, its monsters and
/// the partners it recommends, and the button that starts the fight. As InfiniteView's child view
/// "BattleInfo" it shows the stage a run starts from, and its button goes to the battle adjust;
/// the battle's own pane (InfiniteBattleInfo) wires its buttons in SetupButton.
/// </summary>
public class InfiniteBattleInfoView : View
{
	[Tooltip("關卡名稱")]
	public UILabel StageName;
	[Tooltip("最高回合")]
	public UILabel MaxRound;
	[Tooltip("回合範圍")]
	public UILabel RoundText;
	[Tooltip("頭目資訊")]
	public InfiniteMonsterInfo BossInfo;
	[Tooltip("出戰按鈕")]
	public UIButton GoFightButton;
	[Tooltip("推薦角色按鈕")]
	public UIButton recommendButton;

	[Tooltip("怪物列表")]
	public LoopScrollView monsterList;
	[Tooltip("怪物列表項目")]
	public GameObject monsterItem;
	[Tooltip("推薦角色列表")]
	public LoopScrollView heroList;
	[Tooltip("推薦角色列表項目")]
	public GameObject heroItem;
	[Tooltip("推薦角色窗格")]
	public GameObject recommendPane;

	[Tooltip("跳關按鈕")]
	public InfiniteJumpSelect[] jumpSelects;

	[Tooltip("列表顯示數量")]
	public int listShowCount = 4;

	protected IInfiniteBattleService infiniteService
	{
		get { return TeldatiaModuleManager.dataModule.infiniteService; }
	}

	protected virtual void Awake()
	{
		SetupButton();
	}

	/// <summary>
	/// Opens the fight button for the stage shown (the service moves on to it as the fight starts),
	/// and waits a frame.
	/// </summary>
	protected IEnumerator UpdateBossData(InfiniteStageData infiniteStageData)
	{
		if (GoFightButton != null)
		{
			Collider collider = GoFightButton.GetComponent<Collider>();
			if (collider != null)
			{
				collider.enabled = true;
			}
		}
		yield return null;
	}

	protected void SetupMonsterList(InfiniteStageData infiniteStageData)
	{
		if (monsterList == null)
		{
			return;
		}
		monsterList.Show(monsterItem, listShowCount, infiniteService.GetMonsterDataList(infiniteStageData));
	}

	protected void SetupHeroList(InfiniteStageData infiniteStageData)
	{
		if (heroList == null)
		{
			return;
		}
		heroList.Show(heroItem, listShowCount, infiniteService.GetRecommendPartners(infiniteStageData));
	}

	/// <summary>
	/// Shows or hides the recommended partners.
	/// </summary>
	public void OnRecommendClick()
	{
		if (recommendPane != null)
		{
			recommendPane.SetActive(!recommendPane.activeSelf);
		}
	}

	/// <summary>
	/// Shows the jumps of the season (a jump is open to the week's record) and the stage a run
	/// starts from.
	/// </summary>
	protected override IEnumerator OnStart(object param)
	{
		List<InfiniteRaidData> jumps = infiniteService.JumpDataList;
		for (int i = 0; jumpSelects != null && i < jumpSelects.Length; i++)
		{
			jumpSelects[i].SetSelect(i < jumps.Count ? jumps[i] : null, new EventDelegate(this, "OnJumpSelect"));
		}
		yield return StartCoroutine(ShowStartStage());
	}

	private IEnumerator ShowStartStage()
	{
		InfiniteStageData stage = infiniteService.GetJumpStageData();
		if (stage != null)
		{
			GUIModule.SetupText(StageName, stage.stageName);
			GUIModule.SetupText(MaxRound, infiniteService.WeekRound.ToString());
			yield return StartCoroutine(UpdateBossData(stage));
			BossInfo.ShowItem(stage.bossInfo, null);
			SetupMonsterList(stage);
			SetupHeroList(stage);
		}
	}

	/// <summary>
	/// A jump button: the run starts from the jump's round, paid with its cost; the same jump
	/// tapped again starts it from the first stage.
	/// </summary>
	public void OnJumpSelect(int selectId)
	{
		infiniteService.UseJump = !(infiniteService.UseJump && infiniteService.JumpSelectId == selectId);
		infiniteService.JumpSelectId = selectId;
		StartCoroutine(ShowStartStage());
	}

	/// <summary>
	/// 出戰：the team is chosen in the battle adjust, whose battle button starts the run.
	/// </summary>
	public void OnGoFightClick()
	{
		if (infiniteService.IsOpening())
		{
			TeldatiaModuleManager.guiModule.ChangeViewInfiniteViewToBattleAdjust();
		}
	}

	[ContextMenu("自動設定按鈕事件")]
	public virtual void SetupButton()
	{
		if (GoFightButton != null)
		{
			EventDelegate.Set(GoFightButton.onClick, OnGoFightClick);
		}
		if (recommendButton != null)
		{
			EventDelegate.Set(recommendButton.onClick, OnRecommendClick);
		}
	}
}
