/*
 * Fills the infinite-battle stage panel: activating the object starts a coroutine that writes
 * stage name, weekly round count and round range, waits for boss data to update, then shows boss,
 * monsters and heroes. SetupButton replaces each button's click handlers with one callback;
 * fighting forwards to the battle view and disables the fight button's collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class InfiniteBattleInfo : InfiniteBattleInfoView
{
	public UIButton teamEditButton;
	/// <summary>
	/// Clearing first keeps repeated SetupButton calls from stacking handlers; null buttons are
	/// skipped.
	/// </summary>
	private static Action<UIButton, EventDelegate.Callback> SetBtnClickFunc = (button, action) => {
		if (button != null)
		{
			button.onClick.Clear();
			EventDelegate.Add(button.onClick, action);
		}
	};

	public void SetInfiniteBattleInfo(InfiniteStageData infiniteStageData)
	{
		gameObject.SetActive(true);
		StartCoroutine(StartInfiniteBattleInfo(infiniteStageData));
	}

	private IEnumerator StartInfiniteBattleInfo(InfiniteStageData infiniteStageData)
	{
		TeldatiaDebug.Log("SetInfiniteBattleInfo");
		int stage = infiniteStageData.stage;
		GUIModule.SetupText(StageName, infiniteStageData.stageName);
		GUIModule.SetupText(MaxRound, infiniteService.WeekRound.ToString());
		// With BattleRound 5, stage 3 shows 11~15.
		GUIModule.SetupText(RoundText, string.Format("{0}~{1}", (stage - 1) * Constants.InfiniteBattle.BattleRound + 1, stage * Constants.InfiniteBattle.BattleRound));
		yield return StartCoroutine(UpdateBossData(infiniteStageData));

		BossInfo.ShowItem(infiniteStageData.bossInfo, null);
		SetupMonsterList(infiniteStageData);
        SetupHeroList(infiniteStageData);
	}

	[ContextMenu("自動設定按鈕事件")]
	public override void SetupButton()
    {
		SetBtnClickFunc(GoFightButton, OnClickNextButton);
		SetBtnClickFunc(recommendButton, OnRecommendClick);
        SetBtnClickFunc(teamEditButton, OnClickEditTeamButton);
    }

    public void OnClickNextButton()
    {
		((InfiniteBattleView)BattleView.instance).OnClickNextButton();
		// Disabling the collider blocks further taps on the fight button.
		GoFightButton.GetComponent<Collider>().enabled = false;
    }

	public void OnClickEditTeamButton()
	{
		((InfiniteBattleView)BattleView.instance).infiniteBattleViewTop.OnClickEditTeamButton();
    }
}
