/*
 * Runs a partner's treasure screen: on opening it shows either the equipped treasure's info window
 * or a grid of treasures to pick from. It sends equip and unequip requests to the server and
 * applies the result locally. OpenTreasureSystem records the partner's total abilities and battle
 * power, so CheckShowAbilityUpgradeAnimation can later animate the before and after values and
 * then move that record forward. LoadUI filters the owned treasures, builds one batched icon
 * texture and then creates the grid entries, which stay until CloseTreasureSystem or
 * RefreshPartnerTreasureView destroys them. currentSelectedTreasureSId carries the chosen sid from
 * the send methods to the server response handler.
 */
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Packet;

public class TreasureSystem : MonoBehaviour
{
	[SerializeField]
	GameObject tempSingleTreasureObject;
	DynamicBatchingTexture dbTexture;

	[SerializeField]
	GameObject partnerTreasuresInfoObject;


	[SerializeField]
	GameObject treasureListObject;
	[SerializeField]
	UIGrid treasureGrid;
	[SerializeField]
	TreasureFunctionWindow treasureFunctionWindow;
	[SerializeField]
	CompareTreasureWindow compareTreasureWindow;

	PartnerInformationUIControl partnerInformationUI;

	[SerializeField]
	List<UIButton> switchButtons = new List<UIButton>();

	private Partner partner;

	/// <summary>
	/// Takes the before-values for the ability animation before anything can change. If the
	/// partner's treasureSid resolves to no owned treasure, the selection grid opens instead of the
	/// info window.
	/// </summary>
	public void OpenTreasureSystem(Partner partner_, PartnerInformationUIControl partnerInfoUI_, object param_ = null)
	{
		partner = partner_;

		partnerInformationUI = partnerInfoUI_;

		currentTreasureType = (int)ETreasureScrollCircle.TREASURE;

		var partnerService = TeldatiaModuleManager.dataModule.partnerService;

		var partnerTotalAbility = partnerService.GetMyPartnerTotalAbility(partner);
		
		prevBattlePower = partnerTotalAbility.battlePower;

		prevPartnerAbilities = partnerService.GetPartnerAbilitiesDictionary(partnerTotalAbility);

		gameObject.SetActive(true);

		if (TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner.treasureSid) == null)
			OpenTreasureList();
		else
		{
			treasureListObject.SetActive(false);

			treasureFunctionWindow.OpenTreasureInfo(partner.treasureSid);

			// 재련으로 바로 창 열기.
			if (param_ != null)
			{
				// The parameter is expected to be a List<long> whose second entry holds a
				// HeroFunctionWindowEnum value; a refine value opens the refine view straight
				// away.
				List<long> param = param_ as List<long>;

				if ((int)param[1] == (int)HeroFunctionWindowEnum.treasure_refine)
				{
					treasureFunctionWindow.OnOpenRefineButtonClickedToDo();
				}
			}
		}
	}

	public void BackToPartnerInformation()
	{
		partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
		return;
	}

	public void UpdatePartnerTreasureInfo()
	{

	}

	/// <summary>
	/// Hides both info panels and shows the grid, then rebuilds it through LoadUI.
	/// </summary>
	public void OpenTreasureList()
	{
		partnerTreasuresInfoObject.SetActive(false);
		treasureFunctionWindow.CloseTreasureInfo();
		treasureFunctionWindow.gameObject.SetActive(false);

		treasureListObject.SetActive(true);

		StopCoroutine(LoadUI());
		StartCoroutine(LoadUI());
	}

	/// <summary>
	/// Removes treasures that are exclusive to another job type or that GetTreasureUser reports as
	/// used. After a removal the index steps back, so the next item is not skipped: with [A,B,C],
	/// removing B at index 1 sets idx_ to 0, and the loop increment brings it back to 1, which is
	/// now C.
	/// </summary>
	IEnumerator LoadUI()
	{
		int usedSid_ = 0;
		switch ((ETreasureScrollCircle)currentTreasureType)
		{
			case ETreasureScrollCircle.TREASURE:
				usedSid_ = partner.treasureSid;
				break;
			case ETreasureScrollCircle.HOLY_TREASURE:
				usedSid_ = partner.holyTreasureSid;
				break;
		}

		List<Packet.Treasure> myTreasures_ = TeldatiaModuleManager.dataModule.treasureService.Treasures.ToList();

		for(int idx_ = 0; idx_ < myTreasures_.Count; idx_++)
		{
			var treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(myTreasures_[idx_].treasureId);
			if (treasureData_.exclusivePartner != null && treasureData_.exclusivePartner.jobType.id != partner.detail.jobType.id)
			{
				myTreasures_.Remove(myTreasures_[idx_]);
				idx_--;
			}
			else
			{
				var treasureUser_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(myTreasures_[idx_].id);
				if (treasureUser_ != null)
				{ // 다른 파트너가 장착한 보물은 빠진다.
					myTreasures_.Remove(myTreasures_[idx_]);
					idx_--;
				}
			}
		}

		string[] treasureIconNames_ = myTreasures_.Select(x => x.detail.spriteName).ToArray();


		// The grid is built only after the icon-texture coroutine finishes. Its callback stores
		// the texture in dbTexture, which entries can reach through GetDBTexture.
		yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(treasureIconNames_, tex_ => { dbTexture = tex_; }));

		// Sorting happens after the texture is built, so the grid order follows the data id and
		// not the order of the icon names.
		myTreasures_ = myTreasures_.OrderBy(x => x.detail.id).ToList();

		for (int idx_ = 0; idx_ < myTreasures_.Count; idx_++)
		{
			if (myTreasures_[idx_].id == partner.treasureSid ||
				myTreasures_[idx_].id == partner.holyTreasureSid) // 이미 장착중인 보물은 패스
				continue;

			// Entries kept from an earlier load are reused by sid, so calling OpenTreasureList
			// again adds only treasures that are not yet shown.
			SingleTreasure singleTreasure_ = singleTreasures.FirstOrDefault(x => x.TREASURE_SID == myTreasures_[idx_].id);

			if (singleTreasure_ != null)
				continue;

			GameObject singleTreasureObject_ = Instantiate(tempSingleTreasureObject);
			singleTreasureObject_.name = "SingleTreasure_" + idx_;

			SingleTreasure newSingleTreasure_ = singleTreasureObject_.GetComponent<SingleTreasure>();

			newSingleTreasure_.SetTreasure(myTreasures_[idx_], partner.id, this);
			singleTreasures.Add(newSingleTreasure_);

			// Reparenting can leave an odd local offset and scale, so both are reset; Reposition
			// then lays out the grid.
			singleTreasureObject_.transform.parent = treasureGrid.transform;
			singleTreasureObject_.transform.localPosition = Vector3.zero;
			singleTreasureObject_.transform.localScale = new Vector3(1f, 1f, 1f);

		}
		treasureGrid.Reposition();
	}

	/// <summary>
	/// The selection is reset and all grid entries are destroyed before the ability animation
	/// compares the recorded values with the current ones.
	/// </summary>
	public void CloseTreasureSystem()
	{
		currentSelectedTreasureSId = -1;
		currentTreasureType = -1;

		treasureFunctionWindow.CloseTreasureInfo();

		for (int idx_ = 0; idx_ < singleTreasures.Count; idx_++)
			DestroyImmediate(singleTreasures[idx_].gameObject);
		singleTreasures.Clear();

		gameObject.SetActive(false);

		CheckShowAbilityUpgradeAnimation();
	}

	/// <summary>
	/// Continues only when the player owns at least one treasure exclusive to this partner's job
	/// type; otherwise it shows a one-button message.
	/// </summary>
	public void PartnerTreasureSelected()
	{
		List<Packet.Treasure> exclusiveTreasures_ = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.exclusivePartner != null && x.detail.exclusivePartner.jobType.id == partner.detail.jobType.id).ToList();

		if(exclusiveTreasures_.Count <= 0)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_SAME_JOB_TREASURE"), null, string.Empty, null, false, string.Empty, " ");
			return;
		}



		RefreshPartnerTreasureView();
	}

	/// <summary>
	/// A sid above zero counts as equipped: the grid is torn down and the info window opens. A sid
	/// of 0 or -1, such as after an unequip, shows the grid instead.
	/// </summary>
	void RefreshPartnerTreasureView()
	{
		int treasureSid_ = partner.treasureSid;

		partnerTreasuresInfoObject.SetActive(false);

		if (treasureSid_ > 0)
		{
			for (int idx_ = 0; idx_ < singleTreasures.Count; idx_++)
				DestroyImmediate(singleTreasures[idx_].gameObject);
			singleTreasures.Clear();

			treasureListObject.SetActive(false);
			treasureFunctionWindow.OpenTreasureInfo(treasureSid_);
		}
		else
		{
			treasureFunctionWindow.CloseTreasureInfo();
			OpenTreasureList();
		}
	}

	/// <summary>
	/// After the animation the new values replace the recorded ones, so the next call measures from
	/// here. For example, power 1000 when opened and 1200 after equipping animates 1000 to 1200 and
	/// records 1200. Ability keys missing from the new set keep their old values.
	/// </summary>
	public void CheckShowAbilityUpgradeAnimation()
	{
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;

		var partnerTotalAbility = partnerService.GetMyPartnerTotalAbility(partner);

		newBattlePower = partnerTotalAbility.battlePower;

		newPartnerAbilities = partnerService.GetPartnerAbilitiesDictionary(partnerTotalAbility);


		AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(prevPartnerAbilities, newPartnerAbilities, prevBattlePower, newBattlePower);

		prevBattlePower = newBattlePower;

		foreach (var key in newPartnerAbilities.Keys)
		{
			if (!prevPartnerAbilities.ContainsKey(key))
				prevPartnerAbilities.Add(key, newPartnerAbilities[key]);
			else
				prevPartnerAbilities[key] = newPartnerAbilities[key];
		}
	}
	#region 보물 장착. 해체

	/// <summary>
	/// Written by SendUnloadTreasure and SendChangeTreasure, and read by OnChangeTreasurePacketToDo
	/// when the server answers.
	/// </summary>
	int currentSelectedTreasureSId = -1;

	/// <summary>
	/// Sends a change request carrying the treasure already in the current slot. On success the
	/// handler finds this partner as its user, sets its sid to -1 and reopens the treasure
	/// function. Nothing is sent if the sid resolves to no treasure.
	/// </summary>
	public void SendUnloadTreasure()
	{
		int currentTreasureSid_ = 0;
		switch ((ETreasureScrollCircle)currentTreasureType)
		{
			case ETreasureScrollCircle.TREASURE:
				currentTreasureSid_ = partner.treasureSid;
				break;
			case ETreasureScrollCircle.HOLY_TREASURE:
				currentTreasureSid_ = partner.holyTreasureSid;
				break;
		}

		currentSelectedTreasureSId = currentTreasureSid_;
		var treasure_ = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(currentTreasureSid_);

		SendChangeTreasurePacket(treasure_);
	}

	/// <summary>
	/// If another partner already uses the target treasure, a two-button confirm runs first. Then,
	/// if a regular treasure is equipped, the compare window opens and its confirm calls
	/// SendChangeTreasurePacket; otherwise the request goes out directly.
	/// </summary>
	public void SendChangeTreasure(int treasureSid_)
	{
		var treasure_ = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSid_);

		currentSelectedTreasureSId = treasureSid_;

		// 이미 착용중인 보물이 있다면 비교 팝업을 띄운다.
		Action ableToChangeTreasureAction_ = () =>
		{
			// Reads the field when the action runs, not the argument, so it uses whatever
			// selection is current at confirm time.
			var changeTreasure_ = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(currentSelectedTreasureSId);

			// Compares only against the regular treasure slot, whatever currentTreasureType is.
			int currentTreasureSid_ = partner.treasureSid;
			var currentTreasure_ = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(currentTreasureSid_);

			if (currentTreasure_ != null)
			{
				compareTreasureWindow.OpenByScene(null, Vector3.zero, currentTreasure_, changeTreasure_, SendChangeTreasurePacket);
			}
			else // 장착중인 보물이 없다면 그냥 장착
			{
				SendChangeTreasurePacket(changeTreasure_);
			}
		};

		// 장착할 보물이 이미 다른 용병에 장착되어 있는 경우.
		if(treasure_ != null && TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasureSid_) != null)
		{
			string title_ = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_USE_TREASURE_TITLE");
			string message_ = TeldatiaModuleManager.dataModule.GetGameText("TREASURE_USE_TREASURE_MESSAGE", partner.detail.name, treasure_.detail.name);
			string ok_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
			string cancel_ = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");

			NewMessageWindow.TwoButton(title_, message_, false, ableToChangeTreasureAction_, null, ok_, cancel_, false);
		}
		else
		{
			ableToChangeTreasureAction_();
		}

	}

	/// <summary>
	/// A null treasure sends nothing.
	/// </summary>
	void SendChangeTreasurePacket(Treasure treasure_)
	{
		if (treasure_ == null)
		{
			return;
		}
		
		ChangeTreasurePacket packet_ = new ChangeTreasurePacket()
		{
			partnerId = partner.id,
			treasureSid = treasure_.id
		};

		View.SendPacketToServer<ChangeTreasurePacketRes>(packet_, OnChangeTreasurePacketToDo);
	}

	/// <summary>
	/// On success, a treasure that already had a user is taken from that partner first. Any error
	/// code other than the ones listed is ignored with no message.
	/// </summary>
	public void OnChangeTreasurePacketToDo(ChangeTreasurePacketRes packetRes_)
	{
		switch (packetRes_.errorCode)
		{
			case ErrorCode.Success:
				// 이미 다른 파트너에 장착된 보물을 해체하는 경우 해당 파트너는 보물 해체 처리.
				var treasureUsePartner_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(currentSelectedTreasureSId);
				if (treasureUsePartner_ != null)
				{
					TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(treasureUsePartner_.id);

					treasureUsePartner_.treasureSid = -1;

					// When the user was this partner, the request was an unequip: the view
					// switches back to the treasure function and the equip steps below are
					// skipped.
					if (treasureUsePartner_.id == partner.id)
					{
						partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.treasure, null);
						partnerInformationUI.CheckCreateTreasure();
						return;
					}
				}

				TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);

				// 파트너의 보물 sId 변경.
				partner.treasureSid = currentSelectedTreasureSId;

				// 교체 보물 팝업 닫기-
				compareTreasureWindow.CloseCompareTreasure();

				// UI 갱신.
				RefreshPartnerTreasureView();

				partnerInformationUI.CheckCreateTreasure();

				CheckShowAbilityUpgradeAnimation();

				break;

			case ErrorCode.Partner_NoHaveTreasureSId:
			case ErrorCode.Partner_SameTreasureExclusive:
				NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
				break;
		}
	}

	#endregion

	/// <summary>
	/// Holds an ETreasureScrollCircle value as an int; the switches in LoadUI and
	/// SendUnloadTreasure choose the regular or holy slot from it.
	/// </summary>
	int currentTreasureType = (int)ETreasureScrollCircle.TREASURE;

	List<SingleTreasure> singleTreasures = new List<SingleTreasure>();

	/// <summary>
	/// The prev pair is the baseline and the new pair is the latest reading;
	/// CheckShowAbilityUpgradeAnimation compares them and then copies new into prev.
	/// </summary>
	Dictionary<int, int> prevPartnerAbilities;
	Dictionary<int, int> newPartnerAbilities;

	int prevBattlePower;
	int newBattlePower;

	public DynamicBatchingTexture GetDBTexture()
	{
		return dbTexture;
	}
}
