/*
 * Result screen shown after a co-battle ends. Initialize takes a boxed bool that is true on game
 * over and runs each step in turn. It shows success or failure, adds one contribution row per
 * battle member in index order, waits one second and opens the reward window. The reward window's
 * callback activates the next button, which returns to the co-battle UI view. All data is read
 * from the cobattle service.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class CobattleBattleReportView : View {
	
	bool isGameOver;

	[SerializeField]
	UILabel missionNameText;

	[SerializeField]
	GameObject successObject;

	[SerializeField]
	GameObject failObject;

	[SerializeField]
	UIButton nextButton;

	//Create Grid
	[SerializeField]
	GameObject tempMemberContributionObject;
	[SerializeField]
	UIGrid grid;
	List<SingleCobattleMemberContributionUI> memberContributeUIs = new List<SingleCobattleMemberContributionUI>();

	[SerializeField]
	CobattleRewardWindow cobattleRewardWindow;

	protected override IEnumerator OnStart(object param) {
		EventDelegate.Set(nextButton.onClick, OnNextButtonClicked);
		yield break;
	}

	public override IEnumerator Initialize(object param) {
		// Throws unless `param` is a boxed bool.
		isGameOver = (bool)param;
		View.OpenHome(null);
		SetUI();
		yield return StartCoroutine(CreateMemberContribution());
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(ShowCobattleRewardWindow());
		LoadingAnimation.Close();
		yield break;
	}

	void SetUI() {
		CobattleMissionData data = TeldatiaModuleManager.dataModule.cobattleService.battleCobattleMissionData;
		missionNameText.text = data.mission.name;
		// Success is shown exactly when `isGameOver` is false, and failure otherwise.
		successObject.SetActive(!isGameOver);
		failObject.SetActive(isGameOver);
	}

	//暫時假資料測試
	IEnumerator CreateMemberContribution() {
		CobattleResultPacketRes cobattleResult = TeldatiaModuleManager.dataModule.cobattleService.cobattleResultPacketRes;
		List<CobattleMember> battleMembers = TeldatiaModuleManager.dataModule.cobattleService.battleMembers;
		// Rows follow slot order, and the row for index 0 is flagged as host.
		battleMembers = battleMembers.OrderBy(x => x.index).ToList();

		foreach(CobattleMember member in battleMembers) {
			GameObject newMemberContributeObj = Instantiate(tempMemberContributionObject);
			newMemberContributeObj.transform.parent = grid.transform;
			newMemberContributeObj.transform.localScale = Vector3.one;
			SingleCobattleMemberContributionUI memberContributeUI = newMemberContributeObj.GetComponent<SingleCobattleMemberContributionUI>();
			// The two contribution values come from the int Random.Range, so each lies between 0
			// and 99.
			memberContributeUI.SetContribution(member.index == 0, member.partnerInfo.partnerDatas[0].id, member.nickname, Random.Range(0, 100), Random.Range(0, 100));
			memberContributeUIs.Add(memberContributeUI);
		}

		foreach(SingleCobattleMemberContributionUI singleUI in memberContributeUIs) {
			// The damage bar animates alongside, but the heal bar is awaited, so rows fill one
			// after another.
			StartCoroutine(singleUI.DameageBarFill());
			yield return StartCoroutine(singleUI.HealBarFill());
		}
		yield break;
	}

	IEnumerator ShowCobattleRewardWindow() {
		List<CobattleMember> battleMembers = TeldatiaModuleManager.dataModule.cobattleService.battleMembers;
		//Composing reward data
		cobattleRewardWindow.OpenByScene(battleMembers, delegate () {
			nextButton.gameObject.SetActive(true);
		});
		yield break;
	}

	void OnNextButtonClicked() {
		TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
	}
}
