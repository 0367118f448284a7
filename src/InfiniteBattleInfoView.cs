using System.Collections;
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
	/// Shows the stage a run starts from: the first, or the jump the player chose.
	/// </summary>
	protected override IEnumerator OnStart(object param)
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
