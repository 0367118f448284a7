/*
 * Drives a partner's talent tree screen. OpenTalentTreeSystem binds each talent tree to the
 * SingleTalentController with the same SEQUENCE, takes a snapshot of the partner's abilities and
 * battle power, and enables camera gestures. Button handlers open child windows, and those windows
 * call back into the Send methods. On success, each response handler writes the server's lv or
 * starRank into partner.talentTrees, applies the item use to the bag, refreshes the nodes and runs
 * a stored callback. Single-node results go through CheckTalentPointPlayAnim, which plays the open
 * effect at once or defers the upgrade effect until the info window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class TalentTreeSystem : MonoBehaviour
{
	public enum LineAnimationStatus
	{
		NoNeedToPlay,
		PlayNormalAnimation,
		PlayAnimationWithSecondaryLine
	}

	public enum TalentShowTypeEnum
	{
		name,
		lvAndStarRank
	}

	private float waitTime_Line = 0.5f;

	private float waitTime_WithSecondaryLine = 1f;

	/// <summary>
	/// Seconds that PointOpenProc and PointUpgradeProc keep input locked while a node effect plays,
	/// before they refresh the nodes and unlock again.
	/// </summary>
	private float waitTime_UpgradeEffect = 1.5f;

	/// <summary>
	/// Starts at name, the enum's default. The switch button flips it, and CheckPoint and
	/// UpdateTalentPointShow reapply it to every node.
	/// </summary>
	private TalentShowTypeEnum currentTalentShowType;

	private Partner partner;

	/// <summary>
	/// Set when a single-node success is not a first open. CheckTalentPointPlayAnimAfterCloseWindow
	/// reads it once and clears it, and only then plays the deferred effect.
	/// </summary>
	private bool needToUpdatePointAfterCloseTalentInfoWindow;

	[SerializeField]
	private UIButton closeButton;

	[SerializeField]
	private UIButton homeButton;

	[SerializeField]
	private UIButton switchTalentTreeShowaTypeButton;

	[SerializeField]
	private UIButton openPartnerTotalTalentInfoWindowButton;

	[SerializeField]
	private UIButton oneTouchOpenButton;

	[SerializeField]
	private UIButton oneTouchUpgradeButton;

	[SerializeField]
	private PartnerTotalTalentInfoWindow partnerTotalTalentInfoWindow;

	[SerializeField]
	private OpenTalentWindow openTalentWindow;

	[SerializeField]
	private TalentInfoWindow talentInfoWindow;

	[SerializeField]
	private GameObject redTextObject;

	/// <summary>
	/// Matched to talent trees by SEQUENCE on open and by TALENT_TREE.sequence afterward. Every
	/// loop and lookup over this list skips null entries.
	/// </summary>
	[SerializeField]
	private List<SingleTalentController> talentControllers = new List<SingleTalentController>();

	private Pack exclusivePartnerCrystalItem;

	[SerializeField]
	private UILabel exclusivePartnerCrystalName;

	[SerializeField]
	private UILabel exclusivePartnerCrystalCount;

	[SerializeField]
	private UILabel currentMoney;

	[SerializeField]
	private OneTouchOpenTalentWindow oneTouchOpenTalentWindow;

	[SerializeField]
	private SelectTalentOneTouchUpgradeTypeWindow selectTalentOneTouchUpgradeTypeWindow;

	[SerializeField]
	private TalentTreeCamera talentTreeCamera;

	[SerializeField]
	private GameObject tempUpLvEffect;

	[SerializeField]
	private GameObject tempUpStarRankEffect;

	[SerializeField]
	private GameObject tempOpenedEffect;

	[SerializeField]
	private GameObject tempFullyUpgradeEffect;

	private PartnerInformationUIControl partnerInformationUI;

	/// <summary>
	/// Baseline for the ability animation, set on open. CheckShowAbilityUpgradeAnimation compares
	/// against it and then overwrites it with the new values, so the next animation starts from the
	/// latest state.
	/// </summary>
	private Dictionary<int, int> prevPartnerAbilities;

	private Dictionary<int, int> newPartnerAbilities;

	private int prevBattlePower;

	private int newBattlePower;

	/// <summary>
	/// True after a level success and false after a star rank success. PointUpgradeProc passes it
	/// on so the deferred effect matches the kind of change.
	/// </summary>
	private bool isUpLv = true;

	/// <summary>
	/// Both single-node sends share this one slot. A second send before the first response replaces
	/// the callback, and the handler clears it after a single call on success.
	/// </summary>
	private Action recUpTalentNodeToDo;

	/// <summary>
	/// Each one-touch send stores its end callback here. The matching response calls it once on
	/// success and clears it; on an error code it is neither called nor cleared.
	/// </summary>
	private Action OneTouchOpenTalentNodePacketEndFunc;

	private Action OneTouchUpgradeTalentNodePacketEndFunc;

	private Action oneTouchUpgradeTalentStarRankPacketEndFunc;

	/// <summary>
	/// The handlers wired here read partner, so they assume OpenTalentTreeSystem has already run
	/// before any click.
	/// </summary>
	private void Start()
	{
		EventDelegate.Set(closeButton.onClick, CloseUI);
		EventDelegate.Set(homeButton.onClick, OnHomeButtonClickedToDo);
		EventDelegate.Set(switchTalentTreeShowaTypeButton.onClick, OnSwitchTalentShowTypeButtonClickedToDo);
		EventDelegate.Set(openPartnerTotalTalentInfoWindowButton.onClick, OnOpenPartnerTotalTalentInfoWindowButtonClickedToDo);
		EventDelegate.Set(oneTouchOpenButton.onClick, OnOneTouchOpenButtonClicked);
		EventDelegate.Set(oneTouchUpgradeButton.onClick, OnOneTouchUpgradeButtonClicked);
	}

	private IEnumerator LoopSwitchTalentTypeTest()
	{
		while (this != null && base.gameObject != null)
		{
			OnSwitchTalentShowTypeButtonClickedToDo();
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// With a null _partner it returns right after storing both arguments. The nodes, counts and
	/// snapshots are then left untouched, and the object is not activated.
	/// </summary>
	public void OpenTalentTreeSystem(Partner _partner, PartnerInformationUIControl partnerInfoUI_)
	{
		partner = _partner;
		partnerInformationUI = partnerInfoUI_;
		if (partner == null)
		{
			return;
		}
		List<TalentTree> talentTrees_ = partner.talentTrees;
		for (int i = 0; i < talentTrees_.Count; i++)
		{
			// A tree with no controller of the same SEQUENCE is only logged and left without a
			// node.
			SingleTalentController singleTalentController = talentControllers.FirstOrDefault((SingleTalentController x) => x != null && x.SEQUENCE == talentTrees_[i].sequence);
			if (singleTalentController == null)
			{
				TeldatiaDebug.Log("沒有此順序的天賦點UI! : " + talentTrees_[i].sequence);
			}
			else
			{
				singleTalentController.SetTalentTree(partner, talentTrees_[i]);
			}
		}
		CheckPoint();
		CheckRedCircle();
		// The crystal item must be looked up before UpdateCrystalCount reads its amount.
		exclusivePartnerCrystalItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner.detail.partnerCrystal.id);
		exclusivePartnerCrystalName.text = partner.detail.partnerCrystal.name;
		UpdateCrystalCount();
		// Baseline battle power and abilities. Later ability animations show the difference from
		// these values.
		PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
		prevBattlePower = myPartnerTotalAbility.battlePower;
		prevPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
		base.gameObject.SetActive(true);
		talentTreeCamera.ResetPosition();
		SetGesture();
		CheckOneTouchButton();
	}

	public void UpdateCrystalCount()
	{
		currentMoney.text = TeldatiaModuleManager.dataModule.playerService.Money.ToString();
		// Needs exclusivePartnerCrystalItem to have been looked up in OpenTalentTreeSystem. If the
		// bag lookup found nothing, its placeholder shows 0.
		exclusivePartnerCrystalCount.text = exclusivePartnerCrystalItem.amount.ToString();
	}

	/// <summary>
	/// Unlike UpdateTalentPointShow, each node first rechecks its talent state and only then
	/// reapplies the current show type.
	/// </summary>
	public void CheckPoint()
	{
		for (int i = 0; i < talentControllers.Count; i++)
		{
			if (!(talentControllers[i] == null))
			{
				talentControllers[i].CheckTalent();
				talentControllers[i].SwitchTalentShow(currentTalentShowType);
			}
		}
	}

	public void UpdateTalentPointShow()
	{
		for (int i = 0; i < talentControllers.Count; i++)
		{
			if (!(talentControllers[i] == null))
			{
				talentControllers[i].SwitchTalentShow(currentTalentShowType);
			}
		}
	}

	/// <summary>
	/// Pass false to lock node input plus the close and home buttons, and true to unlock them. The
	/// effect coroutines bracket their playback with this.
	/// </summary>
	public void SwitchPointAndButton(bool isOpen_)
	{
		for (int i = 0; i < talentControllers.Count; i++)
		{
			if (!(talentControllers[i] == null))
			{
				talentControllers[i].SwitchPoint(isOpen_);
			}
		}
		closeButton.isEnabled = isOpen_;
		homeButton.isEnabled = isOpen_;
	}

	/// <summary>
	/// Example: levels [3,0,2] stop at the 0 and hide redTextObject. It shows only when every tree
	/// has lv above 0, which includes an empty tree list.
	/// </summary>
	private void CheckRedCircle()
	{
		bool allOpened = true;
		for (int i = 0; i < partner.talentTrees.Count; i++)
		{
			if (partner.talentTrees[i].lv <= 0)
			{
				allOpened = false;
				break;
			}
		}
		redTextObject.SetActive(allOpened);
	}

	/// <summary>
	/// Example: levels [1,0] leave one closed node, so the one-touch open button shows and the
	/// upgrade button hides. Once every level is above 0, the two swap.
	/// </summary>
	private void CheckOneTouchButton()
	{
		bool allOpened = (from x in partner.talentTrees.Select((TalentTree x) => x.lv).Where((int x) => x <= 0)
			select x).ToList().Count <= 0;
		oneTouchOpenButton.gameObject.SetActive(!allOpened);
		oneTouchUpgradeButton.gameObject.SetActive(allOpened);
	}

	public void SetGesture()
	{
		talentTreeCamera.SetGesture();
	}

	public void ReleaseGesture()
	{
		talentTreeCamera.ReleaseGesture();
	}

	/// <summary>
	/// Clears partner and destroys this object immediately, then switches the partner screen back
	/// to its information view. partnerInformationUI must already have been stored by
	/// OpenTalentTreeSystem.
	/// </summary>
	public void CloseUI()
	{
		StopCoroutine("CheckTalentPoint");
		ReleaseGesture();
		partner = null;
		UnityEngine.Object.DestroyImmediate(base.gameObject);
		partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information);
	}

	private void OnHomeButtonClickedToDo()
	{
		TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}

	/// <summary>
	/// Toggles between the two show types. Only the labels are reapplied; talent state is not
	/// rechecked.
	/// </summary>
	private void OnSwitchTalentShowTypeButtonClickedToDo()
	{
		switch (currentTalentShowType)
		{
		case TalentShowTypeEnum.name:
			currentTalentShowType = TalentShowTypeEnum.lvAndStarRank;
			break;
		case TalentShowTypeEnum.lvAndStarRank:
			currentTalentShowType = TalentShowTypeEnum.name;
			break;
		}
		UpdateTalentPointShow();
	}

	private void OnOpenPartnerTotalTalentInfoWindowButtonClickedToDo()
	{
		partnerTotalTalentInfoWindow.OpenByScene(partner);
	}

	/// <summary>
	/// A level of 0 means the node is unopened, so the open window is shown for its sequence along
	/// with the precondition flag. Any other level opens the info window for the tree, and a null
	/// tree does nothing.
	/// </summary>
	public void OpenTalentInfoWindow(TalentTree talentTree_, bool isFinishPreCondition_)
	{
		if (talentTree_ != null)
		{
			if (talentTree_.lv == 0)
			{
				openTalentWindow.OpenByScene(null, Vector3.zero, partner, talentTree_.sequence, isFinishPreCondition_);
			}
			else
			{
				talentInfoWindow.OpenByScene(null, Vector3.zero, partner, talentTree_);
			}
		}
	}

	private void OnOneTouchOpenButtonClicked()
	{
		// Collects the sequence of every tree whose lv is 0 or less, for the one-touch open
		// window.
		List<int> closedTalentIds = (from x in partner.talentTrees.Where((TalentTree x) => x.lv <= 0)
			select x.sequence).ToList();
		oneTouchOpenTalentWindow.OpenByScene(partner, closedTalentIds);
	}

	private void OnOneTouchUpgradeButtonClicked()
	{
		selectTalentOneTouchUpgradeTypeWindow.OpenByScene(partner);
	}

	/// <summary>
	/// ReceiveUpgradeTalentNodeRes handles the reply, and ReceiveEvent_ runs only if the error code
	/// is 0.
	/// </summary>
	public void SendUpgradeTalentNodePacket(int sequence_, int upLvs_, Action ReceiveEvent_ = null)
	{
		UpgradeTalentNodePacket upgradeTalentNodePacket = new UpgradeTalentNodePacket();
		upgradeTalentNodePacket.partnerId = partner.id;
		upgradeTalentNodePacket.sequenceId = sequence_;
		upgradeTalentNodePacket.upgradeLvs = upLvs_;
		recUpTalentNodeToDo = ReceiveEvent_;
		View.SendPacketToServer(upgradeTalentNodePacket, delegate(UpgradeTalentNodePacketRes x)
		{
			ReceiveUpgradeTalentNodeRes(x);
		});
	}

	public void ReceiveUpgradeTalentNodeRes(UpgradeTalentNodePacketRes packetRes_)
	{
		// Only 0 succeeds. The four listed codes show an error window, and any other code returns
		// with no message.
		switch (packetRes_.errorCode)
		{
		default:
			return;
		case 0:
			TeldatiaModuleManager.audioMoule.PlaySE("se_gifted_upg");
			isUpLv = true;
			TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes_.useItem);
			// The local tree with the returned sequence takes the server's level. The bag is
			// updated before the crystal count is redrawn.
			TalentTree talentTree = partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == packetRes_.talentTree.sequence);
			talentTree.lv = packetRes_.talentTree.lv;
			UpdateCrystalCount();
			if (recUpTalentNodeToDo != null)
			{
				recUpTalentNodeToDo();
				recUpTalentNodeToDo = null;
			}
			// Runs after the callback. The true flag lets a result of level 1 play the open effect
			// right away.
			CheckTalentPointPlayAnim(true, packetRes_.talentTree.sequence);
			CheckOneTouchButton();
			TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
			break;
		case -250101:
		case -250102:
		case -250103:
		case -250104:
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
			break;
		}
	}

	public void SendUpgradeTalentStarRankPacket(int sequence_, int upStarRanks, Action ReceiveEvent_ = null)
	{
		UpgradeTalentNodeStarRankPacket upgradeTalentNodeStarRankPacket = new UpgradeTalentNodeStarRankPacket();
		upgradeTalentNodeStarRankPacket.partnerId = partner.id;
		upgradeTalentNodeStarRankPacket.sequenceId = sequence_;
		upgradeTalentNodeStarRankPacket.upgradeStarRanks = upStarRanks;
		recUpTalentNodeToDo = ReceiveEvent_;
		View.SendPacketToServer(upgradeTalentNodeStarRankPacket, delegate(UpgradeTalentNodeStarRankPacketRes x)
		{
			ReceiveUpgradeTalentStarRankRes(x);
		});
	}

	/// <summary>
	/// Follows the same flow as the level response, but it writes starRank, plays no sound and
	/// redraws neither crystals nor one-touch buttons. Codes other than 0 and the three listed are
	/// ignored.
	/// </summary>
	public void ReceiveUpgradeTalentStarRankRes(UpgradeTalentNodeStarRankPacketRes packetRes_)
	{
		switch (packetRes_.errorCode)
		{
		case 0:
		{
			isUpLv = false;
			TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes_.useItem);
			TalentTree talentTree = partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == packetRes_.talentTree.sequence);
			talentTree.starRank = packetRes_.talentTree.starRank;
			if (recUpTalentNodeToDo != null)
			{
				recUpTalentNodeToDo();
				recUpTalentNodeToDo = null;
			}
			CheckTalentPointPlayAnim(false, packetRes_.talentTree.sequence);
			TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(partner.id);
			break;
		}
		case -250501:
		case -250502:
		case -250503:
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
			break;
		}
	}

	public void SendOneTouchOpenTalentNodePacket(List<int> sequences, Action endFunc)
	{
		OneTouchOpenTalentNodePacketEndFunc = endFunc;
		OneTouchOpenTalentNodePacket oneTouchOpenTalentNodePacket = new OneTouchOpenTalentNodePacket();
		oneTouchOpenTalentNodePacket.partnerId = partner.id;
		oneTouchOpenTalentNodePacket.sequenceId.AddRange(sequences);
		View.SendPacketToServer(oneTouchOpenTalentNodePacket, delegate(OneTouchOpenTalentNodePacketRes x)
		{
			OnReceiveOneTouchOpenTalentNodePacket(x);
		});
	}

	/// <summary>
	/// On success, applies the item use, copies each returned lv into the local tree and runs the
	/// end callback. It then refreshes the buttons, nodes and red text, and plays the ability
	/// animation against the last snapshot.
	/// </summary>
	private void OnReceiveOneTouchOpenTalentNodePacket(OneTouchOpenTalentNodePacketRes packetRes)
	{
		int errorCode = packetRes.errorCode;
		if (errorCode != 0)
		{
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes.errorCode);
			return;
		}
		TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes.useItem);
		UpdateCrystalCount();
		for (int i = 0; i < packetRes.talentTrees.Count; i++)
		{
			TalentTree returnedTree = packetRes.talentTrees[i];
			// Each returned sequence must exist in partner.talentTrees, because the FirstOrDefault
			// result is used directly.
			partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == returnedTree.sequence).lv = returnedTree.lv;
		}
		if (OneTouchOpenTalentNodePacketEndFunc != null)
		{
			OneTouchOpenTalentNodePacketEndFunc();
			OneTouchOpenTalentNodePacketEndFunc = null;
		}
		CheckOneTouchButton();
		CheckPoint();
		CheckRedCircle();
		CheckShowAbilityUpgradeAnimation();
	}

	private IEnumerator PlayOneTouchOpenEffect(OneTouchOpenTalentNodePacketRes packetRes)
	{
		List<TalentTree> talents = (from x in packetRes.talentTrees
			orderby x.sequence
			select x).ToList();
		int i = 0;
		while (i < talents.Count)
		{
			TalentTree talent = talents[i];
			SingleTalentController talentController = talentControllers.FirstOrDefault((SingleTalentController x) => x != null && x.TALENT_TREE.sequence == talent.sequence);
			if (talentController != null)
			{
				talentController.PlayUpgradeEffect(true);
				yield return new WaitForSeconds(0.1f);
			}
			i++;
		}
	}

	public void SendOneTouchUpgradeTalentNodePacket(List<int> sequences, Action endFunc)
	{
		OneTouchUpgradeTalentNodePacketEndFunc = endFunc;
		OneTouchUpgradeTalentNodePacket oneTouchUpgradeTalentNodePacket = new OneTouchUpgradeTalentNodePacket();
		oneTouchUpgradeTalentNodePacket.partnerId = partner.id;
		oneTouchUpgradeTalentNodePacket.sequenceId.AddRange(sequences);
		View.SendPacketToServer(oneTouchUpgradeTalentNodePacket, delegate(OneTouchUpgradeTalentNodePacketRes x)
		{
			OnReceiveOneTouchUpgradeTalentNodePacket(x);
		});
	}

	/// <summary>
	/// Unlike the open response, refreshes buttons and nodes before the end callback and shows no
	/// ability animation.
	/// </summary>
	private void OnReceiveOneTouchUpgradeTalentNodePacket(OneTouchUpgradeTalentNodePacketRes packetRes)
	{
		int errorCode = packetRes.errorCode;
		if (errorCode != 0)
		{
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes.errorCode);
			return;
		}
		TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes.useItem);
		UpdateCrystalCount();
		for (int i = 0; i < packetRes.talentTrees.Count; i++)
		{
			TalentTree returnedTree = packetRes.talentTrees[i];
			partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == returnedTree.sequence).lv = returnedTree.lv;
		}
		CheckOneTouchButton();
		CheckPoint();
		if (OneTouchUpgradeTalentNodePacketEndFunc != null)
		{
			OneTouchUpgradeTalentNodePacketEndFunc();
			OneTouchUpgradeTalentNodePacketEndFunc = null;
		}
	}

	public void SendOneTouchUpgradeTalentStarRankPacket(List<int> sequences, Action endFunc)
	{
		oneTouchUpgradeTalentStarRankPacketEndFunc = endFunc;
		OneTouchUpgradeTalentNodeStarRankPacket oneTouchUpgradeTalentNodeStarRankPacket = new OneTouchUpgradeTalentNodeStarRankPacket();
		oneTouchUpgradeTalentNodeStarRankPacket.partnerId = partner.id;
		oneTouchUpgradeTalentNodeStarRankPacket.sequenceId.AddRange(sequences);
		View.SendPacketToServer(oneTouchUpgradeTalentNodeStarRankPacket, delegate(OneTouchUpgradeTalentNodeStarRankPacketRes x)
		{
			OnReceiveOneTouchUpgradeTalentNodeStarRankPacket(x);
		});
	}

	/// <summary>
	/// Copies starRank instead of lv and does not redraw the crystal or money labels. Otherwise it
	/// matches the one-touch level upgrade response.
	/// </summary>
	private void OnReceiveOneTouchUpgradeTalentNodeStarRankPacket(OneTouchUpgradeTalentNodeStarRankPacketRes packetRes)
	{
		int errorCode = packetRes.errorCode;
		if (errorCode != 0)
		{
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes.errorCode);
			return;
		}
		TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes.useItem);
		for (int i = 0; i < packetRes.talentTrees.Count; i++)
		{
			TalentTree returnedTree = packetRes.talentTrees[i];
			partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == returnedTree.sequence).starRank = returnedTree.starRank;
		}
		CheckOneTouchButton();
		CheckPoint();
		if (oneTouchUpgradeTalentStarRankPacketEndFunc != null)
		{
			oneTouchUpgradeTalentStarRankPacketEndFunc();
			oneTouchUpgradeTalentStarRankPacketEndFunc = null;
		}
	}

	/// <summary>
	/// Returns without effect if no talent data exists or its location differs from sequence_.
	/// Example: a level upgrade that lands on lv 1 closes the open window and starts PointOpenProc
	/// at once. A result of 1 to 2, or any star rank change, only sets the deferred flag.
	/// </summary>
	public void CheckTalentPointPlayAnim(bool isUpLv_, int sequence_)
	{
		TalentTree talent_ = partner.talentTrees.FirstOrDefault((TalentTree x) => x.sequence == sequence_);
		TalentData talentDataByPartnerIDAndSequence = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, sequence_);
		if (talentDataByPartnerIDAndSequence == null)
		{
			return;
		}
		int location = talentDataByPartnerIDAndSequence.location;
		if (location != sequence_)
		{
			return;
		}
		SingleTalentController singleTalentController = talentControllers.FirstOrDefault((SingleTalentController x) => x != null && x.TALENT_TREE.sequence == talent_.sequence);
		if (talent_.lv == 1 && isUpLv_)
		{
			openTalentWindow.OnCloseButtonClickedToDo();
			StartCoroutine("PointOpenProc", singleTalentController);
		}
		else
		{
			needToUpdatePointAfterCloseTalentInfoWindow = true;
		}
	}

	/// <summary>
	/// Input stays locked for waitTime_UpgradeEffect (1.5 seconds) while the opened node's effect
	/// plays. Then it shows the ability animation and refreshes the nodes and red text before
	/// unlocking.
	/// </summary>
	private IEnumerator PointOpenProc(SingleTalentController singleTalentUI_)
	{
		SwitchPointAndButton(false);
		singleTalentUI_.PlayUpgradeEffect(true);
		yield return new WaitForSeconds(waitTime_UpgradeEffect);
		CheckShowAbilityUpgradeAnimation();
		CheckPoint();
		CheckRedCircle();
		SwitchPointAndButton(true);
	}

	/// <summary>
	/// Example: prev {1:100} and new {1:120, 2:5} are both passed to the animation, after which
	/// prev becomes {1:120, 2:5}. Keys found only in prev keep their old values, and
	/// prevBattlePower takes the new battle power.
	/// </summary>
	public void CheckShowAbilityUpgradeAnimation()
	{
		PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
		newBattlePower = myPartnerTotalAbility.battlePower;
		newPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
		AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(prevPartnerAbilities, newPartnerAbilities, prevBattlePower, newBattlePower);
		prevBattlePower = newBattlePower;
		foreach (int key in newPartnerAbilities.Keys)
		{
			if (!prevPartnerAbilities.ContainsKey(key))
			{
				prevPartnerAbilities.Add(key, newPartnerAbilities[key]);
			}
			else
			{
				prevPartnerAbilities[key] = newPartnerAbilities[key];
			}
		}
	}

	/// <summary>
	/// Does nothing unless a deferred upgrade is pending. The flag is cleared even when no
	/// controller matches sequence_, so that effect is dropped.
	/// </summary>
	public void CheckTalentPointPlayAnimAfterCloseWindow(int sequence_)
	{
		if (!needToUpdatePointAfterCloseTalentInfoWindow)
		{
			return;
		}
		needToUpdatePointAfterCloseTalentInfoWindow = false;
		SingleTalentController singleTalentController = talentControllers.FirstOrDefault((SingleTalentController x) => x != null && x.TALENT_TREE.sequence == sequence_);
		if (!(singleTalentController == null))
		{
			TeldatiaModuleManager.audioMoule.PlaySE("se_gifted_cyclowarp");
			StartCoroutine("PointUpgradeProc", singleTalentController);
		}
	}

	/// <summary>
	/// Plays the level or star effect chosen by isUpLv, then rechecks the nodes. Unlike
	/// PointOpenProc, it shows no ability animation and does not touch the red text.
	/// </summary>
	private IEnumerator PointUpgradeProc(SingleTalentController singleTalentUI_)
	{
		SwitchPointAndButton(false);
		singleTalentUI_.PlayUpgradeEffect(isUpLv);
		yield return new WaitForSeconds(waitTime_UpgradeEffect);
		CheckPoint();
		SwitchPointAndButton(true);
	}

	/// <summary>
	/// These four getters only return the serialized effect objects for other code to use.
	/// </summary>
	public GameObject GetTempUpLvEffect()
	{
		return tempUpLvEffect;
	}

	public GameObject GetTempUpStarRankEffect()
	{
		return tempUpStarRankEffect;
	}

	public GameObject GetTempOpenedEffect()
	{
		return tempOpenedEffect;
	}

	public GameObject GetTempFullyUpgradeEffect()
	{
		return tempFullyUpgradeEffect;
	}
}
