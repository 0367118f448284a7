/*
 * Runs the league level-up panel. On each enable it lists the current and next level's member,
 * investment and mission limits, wires the buttons, and shows the level and upgrade cost coloured
 * by whether the league's Foundation covers it. Upgrade opens a confirmation window only when the
 * cost is covered. Confirming sends the upgrade packet, and on success it refreshes this panel and
 * the league management view and replays the level-up effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeagueLiveUpView : MonoBehaviour
{
  [SerializeField]
  private GameObject WindowGameObject;

  [SerializeField]
  private GameObject LeagueManegementGameObject;

  [SerializeField]
  private UILabel Window_NumberText;

  [SerializeField]
  private UIButton Window_BtnNo;

  [SerializeField]
  private UIButton Window_BtnYes;

  [SerializeField]
  private UIButton LevelUp_BtnClose;

  [SerializeField]
  private UILabel LevelUpInfoLvText;

  [SerializeField]
  private UIScrollView LevelUpInfoScrollView;

  [SerializeField]
  private UIGrid LevelUpInfoGrid;

  [SerializeField]
  private GameObject LevelUpInfoGameObject;

  [SerializeField]
  private UILabel Level_Text;

  [SerializeField]
  private UILabel Level_NumberText;

  [SerializeField]
  private UIButton Level_BtnUP;

  [Tooltip("聯盟升級壓暗按鈕")]
  public GameObject Level_No_Up_Btn;

  [Tooltip("聯盟等級已達上限背景")]
  public GameObject Level_Max_Background;

  [Tooltip("等級提升特效預置物件")]
  public GameObject LevelUpEffectPrefab;

  [Tooltip("等級提升特效位置")]
  public GameObject LevelUpEffectPosition;

  private GameObject LevelUpEffect;

  /// <summary>
  /// Row objects cloned from LevelUpInfoGameObject, kept so that later refreshes can update their
  /// text and skip rebuilding.
  /// </summary>
  private List<LevelUpScrollInfo> LevelUpMessages = new List<LevelUpScrollInfo>();

	private void setLevelUpScrollView()
	{
		DataModule data = TeldatiaModuleManager.dataModule;
		// Despite its name, PreLevelData is the next level's entry, whose values are shown as
		// the "after" side, with the current level as the "before". A null entry means there is no further
		// level and the max state is shown.
		LeagueLevelData PreLevelData = data.leagueService.getLeagueLevelData(data.leagueService.LeagueLevel + 1);
		LeagueLevelData levelData = data.leagueService.getLeagueLevelData(data.leagueService.LeagueLevel);
		if (PreLevelData != null)
		{
			string[] levelUpLines = new string[]
			{
				string.Format(data.GetGameText("LEAGUE_MEMBER_TOP") + " : " + data.GetGameText("LEAGUE_LEVEL_BEFORE_AFTER"), levelData.members, PreLevelData.members),
				string.Format(data.GetGameText("LEAGUE_RESEARCH_NEMBER") + " : " + data.GetGameText("LEAGUE_LEVEL_BEFORE_AFTER"), levelData.investmentMax, PreLevelData.investmentMax),
				string.Format(data.GetGameText("LEAGUE_MISSION_NEMBER") + " : " + data.GetGameText("LEAGUE_LEVEL_BEFORE_AFTER"), levelData.missionTimes, PreLevelData.missionTimes)
			};
			// Rows are rebuilt only when their count differs from the line count (for example the
			// first time, when none exist); otherwise the existing rows get new text.
			if (LevelUpMessages.Count != levelUpLines.Length)
			{
				for (int m = 0; m < LevelUpMessages.Count; m++)
				{
					UnityEngine.Object.Destroy(LevelUpMessages[m].gameObject);
				}
				LevelUpMessages.Clear();
				for (int n = 0; n < levelUpLines.Length; n++)
				{
					LevelUpScrollInfo levelUpRow = CreateUtils.CreateByPrefab<LevelUpScrollInfo>(LevelUpInfoGameObject, LevelUpInfoGrid.transform, true);
					levelUpRow.setLevelUpScrollInfoUpdate(levelUpLines[n]);
					levelUpRow.gameObject.SetActive(true);
					LevelUpMessages.Add(levelUpRow);
				}
			}
			else
			{
				for (int k = 0; k < levelUpLines.Length; k++)
				{
					LevelUpMessages[k].setLevelUpScrollInfoUpdate(levelUpLines[k]);
				}
			}
			LevelUpInfoScrollView.gameObject.SetActive(true);
			LevelUpInfoGrid.Reposition();
      // LevelUpInfoGameObject is the row template, so it stays hidden and only its clones are
      // visible.
      LevelUpInfoGameObject.SetActive(false);
      Level_No_Up_Btn.SetActive(false);
      Level_BtnUP.gameObject.SetActive(true);
    }
		else
		{
      // Max-level state: the upgrade button is swapped for the dimmed one and any existing rows
      // are destroyed.
      LevelUpInfoGameObject.SetActive(false);
			if (Level_Max_Background != null)
			{
        Level_Max_Background.SetActive(true);
      }
      Level_No_Up_Btn.SetActive(true);
      Level_BtnUP.gameObject.SetActive(false);
			if (LevelUpMessages.Count > 0)
			{
				for (int l = 0; l < LevelUpMessages.Count; l++)
				{
          UnityEngine.Object.Destroy(LevelUpMessages[l].gameObject);
				}
        LevelUpMessages.Clear();
			}
			LevelUpInfoScrollView.gameObject.SetActive(false);
		}
	}

  [ContextMenu("設定按鈕事件")]
  public void SetupButtonEvent()
  {
    // Clears existing click handlers before adding one, so calling this on every enable does not
    // stack duplicate handlers; null buttons are skipped.
    Action<UIButton, EventDelegate.Callback> resetUIButtonClick = delegate (UIButton btn, EventDelegate.Callback clickEvent)
    {
      if (btn == null)
      {
        return;
      }
      btn.onClick.Clear();
      EventDelegate.Add(btn.onClick, clickEvent);
    };
    resetUIButtonClick(this.Level_BtnUP, new EventDelegate.Callback(this.OnBtnLevelUpClick));
    resetUIButtonClick(this.Window_BtnNo, new EventDelegate.Callback(this.OnBtnNoClick));
    resetUIButtonClick(this.Window_BtnYes, new EventDelegate.Callback(this.OnBtnYesClick));
    resetUIButtonClick(this.LevelUp_BtnClose, new EventDelegate.Callback(this.OnBtnCloseClick));
  }

  private void OnBtnLevelUpClick()
  {
    DataModule data = TeldatiaModuleManager.dataModule;
    // Upgrading is offered only when Foundation is at least the current level's requireExp; that
    // cost is shown in the confirmation window.
    if (data.leagueService.Foundation >= data.leagueService.getLeagueLevelData(data.leagueService.LeagueLevel).requireExp)
    {
      this.Window_NumberText.text = data.leagueService.getLeagueLevelData(data.leagueService.LeagueLevel).requireExp.ToString();
      this.WindowGameObject.SetActive(true);
    }
    else
    {
      NewMessageWindow.Basic(data.GetGameText("LEAGUE_TITLE_MESSAGE", new object[0]), data.GetGameText("LEAGUE_MONEY_INSUFFICIENT", new object[0]), true, null, string.Empty, false);
    }
  }

  private void OnBtnNoClick()
  {
    this.WindowGameObject.SetActive(false);
  }

  private void OnBtnYesClick()
  {
    DataModule data = TeldatiaModuleManager.dataModule;
    LoadingAnimation.Open(LoadingAnimationType.NoMask);
    // The confirmation window and loading animation close whatever the result; the displays and
    // effect are refreshed only when errorCode is 0.
    data.leagueService.SendLeagueUpgradeLvPacket(delegate (int errorCode)
    {
      if (errorCode == 0)
      {
        this.setLeagueLevelUpInfo();
        this.setLevelUpScrollView();
        if (this.LevelUpEffectPrefab != null && this.LevelUpEffectPosition != null)
        {
          // Any earlier effect is destroyed first, so only one effect instance is left under
          // LevelUpEffectPosition.
          if (this.LevelUpEffect != null)
          {
            UnityEngine.Object.Destroy(this.LevelUpEffect);
          }
          this.LevelUpEffect = NGUITools.AddChild(this.LevelUpEffectPosition, this.LevelUpEffectPrefab);
        }
        LeagueManagementView management = this.LeagueManegementGameObject.GetComponent<LeagueManagementView>();
        management.setLeagueManagementInfo();
      }
      this.WindowGameObject.SetActive(false);
      LoadingAnimation.Close();
    });
  }

  private void OnBtnCloseClick()
  {
    base.gameObject.SetActive(false);
  }

	private void setLeagueLevelUpInfo()
	{
		DataModule data = TeldatiaModuleManager.dataModule;
		LeagueLevelData myLevelData = data.leagueService.getLeagueLevelData(data.leagueService.LeagueLevel);
		// With no data for the current level, the raw level number and a cost of 0 are shown and
		// the upgrade button is hidden.
		if (myLevelData == null)
		{
			this.LevelUpInfoLvText.text = data.leagueService.LeagueLevel.ToString();
			this.Level_Text.text = data.GetGameText("LEAGUE_LEVEL_FORMAT", new object[]
			{
				data.leagueService.LeagueLevel
			});
			this.Level_NumberText.text = "0";
			this.Level_BtnUP.gameObject.SetActive(false);
		}
		else
		{
			this.LevelUpInfoLvText.text = myLevelData.level.ToString();
			this.Level_Text.text = data.GetGameText("LEAGUE_LEVEL_FORMAT", new object[]
			{
				myLevelData.level
			});
			// Picks the enough or insufficient colour text for the cost, using the same comparison
			// as OnBtnLevelUpClick.
			bool isEnoughExp = data.leagueService.Foundation >= myLevelData.requireExp;
			this.Level_NumberText.text = (isEnoughExp ? data.GetGameText("LEAGUE_MONEY_ENOUGH_COLOR", new object[]
			{
				myLevelData.requireExp
			}) : data.GetGameText("LEAGUE_MONEY_INSUFFICIENT_COLOR", new object[]
			{
				myLevelData.requireExp
			}));
			this.Level_BtnUP.gameObject.SetActive(true);
		}
	}

  public void OnEnable()
  {
    // setLeagueLevelUpInfo runs last, so its Level_BtnUP visibility is the one left after
    // enabling.
    this.setLevelUpScrollView();
    this.SetupButtonEvent();
    this.setLeagueLevelUpInfo();
  }
}
