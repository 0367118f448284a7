/*
 * Tracks the player's purchasable value packages: level-up, SmallMoneyGod, material, weekly,
 * FeedBack and GrowingUp. OnInitializePacket fills the shared fields from the login packet. The
 * Send methods build request packets and pass them to NetworkModule. Their response handlers
 * update those same fields and then call the caller's callback, which is either stored in a field
 * or captured in a lambda. Finish times are kept as raw server longs, converted to local DateTime
 * through the time module, and 0 means no countdown. Table data, player-pref flags and the bag
 * service supply contents, first-show state and reward delivery.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Packet;
using System;

/// <summary>
/// Apart from the SmallMoneyGod id, the level-up ids and the callbacks, state here is only
/// overwritten by the login packet or a successful response, so stale values remain until one of
/// those arrives.
/// </summary>
public class PackageSystemService : ServiceBase, IPackageSystemService
{
	#region Property & Set Method
	/// <summary>
	/// 大富翁特典包限定時間
	/// </summary>
	public long SmallMoneyGodPackageReciprocalTime { get; private set; }
	/// <summary>
	/// 材料特典包限定時間
	/// </summary>
	public long MaterialPackageReciprocalTime { get; private set; }

	/// <summary>
	/// 升級資金包
	/// </summary>
	public long LevelUpdatePackageReciprocalTime { get; private set; }
	/// <summary>
	/// Loaded from the init packet's materialBuyTimes; the setter is public, so code outside this
	/// class can overwrite it afterwards.
	/// </summary>
	public int BuyMaterialCount { get; set; }

	/// <summary>
	/// Updated only by a successful PackageBuyTypePacketRes in OnPackageBuyTypePacketRes; an error
	/// response leaves the previous value.
	/// </summary>
	public int ratioValue { get; private set; }
	// Callback 事件
	Action<int, Packet.Acquisition, int> getSmallMoneyGodPackageCallBack = null;
	Action<int, Packet.Acquisition, int> getMaterialPackageCallBack = null;
	Action<int, Packet.Acquisition, int> getLevelUpdatePackageCallBack = null;
	Action<int, List<Packet.Acquisition>> getBuyPackageCallBack = null;
	Action<int> getPackageOpenTimeCallBack = null;
	Action<int, Packet.Acquisition,int,int> getPackageBuyLvUpCallBack = null;


	/// <summary>
	/// Stores a one-shot action that getFirstInToHomeViewEvent runs once and then discards.
	/// </summary>
	public void setFirstInToHomeViewEvent (System.Action i_FirstInToHomeView)
	{
		FirstInToHomeView = i_FirstInToHomeView;
	}

	public void getFirstInToHomeViewEvent ()
	{
		if (FirstInToHomeView != null) {
			FirstInToHomeView ();
			// Clearing after the call makes further calls do nothing until a new action is set.
			FirstInToHomeView = null;

		}

	}



	/// <summary>
	/// Unlike FirstInToHomeView, this action is not cleared when run; it stays until replaced or
	/// until OnDestroy nulls it.
	/// </summary>
	public void setChangePackageBtnListEvent (System.Action i_ChangePackageBtnList)
	{
		ChangePackageBtnList = i_ChangePackageBtnList;
	}

	/// <summary>
	/// Runs the stored action if there is one and leaves it in place, so each call invokes it
	/// again.
	/// </summary>
	public void ReMoveChangePackageBtnListEvent ()
	{
		if (ChangePackageBtnList != null) {
			ChangePackageBtnList ();
		}
	}



	/// <summary>
	/// Used as a queue: ids are appended, and the front entry is removed after a level-up purchase
	/// or by OnClearLevelUpdateGoodsPackageList, so index 0 is the current package.
	/// </summary>
	List<long> LevelUpdateGoodsPackageList = new List<long> ();

	/// <summary>
	/// Each holds one id that is replaced, not appended; getUserIsFirstLogin treats a SmallMoneyGod
	/// id of 0 as no package.
	/// </summary>
	long SmallMoneyGodGoodsPackageList;
	long MaterialGoodsPackageList;

	Action ChangePackageBtnList;
	Action CtrlHomeViewBtnStatic;
	Action FirstInToHomeView;


	#endregion
	// Methond
	public override void Initialize()
	{

	}


	public override void OnDestroy()
	{
		// With every callback nulled, a response that arrives later finds no listener and skips
		// the call.
		RemoveAllPacketHandler(); 
	}


	private void RemoveAllPacketHandler()
	{
		// CtrlHomeViewBtnStatic and FirstInToHomeView are not cleared here and survive OnDestroy.
		getSmallMoneyGodPackageCallBack = null;
		getMaterialPackageCallBack = null;
		getLevelUpdatePackageCallBack = null;
		ChangePackageBtnList = null;
		getBuyPackageCallBack = null;
		getPackageOpenTimeCallBack = null;
		getPackageBuyLvUpCallBack = null;

	}

	/// <summary>
	/// 設定類型別事件
	/// </summary>
	public void setCtrlCtrlHomeViewBtnEvent (Action i_CtrlHomeViewBtnEvent)
	{
		CtrlHomeViewBtnStatic = i_CtrlHomeViewBtnEvent;
	}

	/// <summary>
	/// 呼叫類型別事件
	/// </summary>
	public void CtrlCtrlHomeViewBtnEvent ()
	{
		// Runs the stored action without clearing it, so it fires on every call.
		if (CtrlHomeViewBtnStatic != null) {
			CtrlHomeViewBtnStatic ();
		}
	}

	/// <summary>
	/// 設定升級資金包資料
	/// </summary>
	public void setLevelUpdateGoodsPackageList (long i_ItemId)
	{
		// No duplicate check: the same id added twice takes two queue slots and needs two
		// removals.
		LevelUpdateGoodsPackageList.Add (i_ItemId);

	}

	/// <summary>
	/// 取得升級資金包資料
	/// </summary>
	public List<long> getLevelUpdateGoodsPackageList ()
	{
		// Returns the live list, so changes made by the caller alter this service's queue.
		return LevelUpdateGoodsPackageList;
	}


	public void OnClearLevelUpdateGoodsPackageList ()
	{
		// Drops the front entry only if the queue is nonempty and a level-up finish time is set.
		// Example: queue [5, 7] with a nonzero time becomes [7]; with time 0 it stays [5, 7].
		if (LevelUpdateGoodsPackageList.Count != 0 && LevelUpdatePackageReciprocalTime != 0) {
			LevelUpdateGoodsPackageList.RemoveAt (0);
		}

	}

	/// <summary>
	/// 設置大富翁包
	/// </summary>
	public void setSmallMoneyGodGoodsPackageList (long i_ItemId)
	{
		SmallMoneyGodGoodsPackageList = i_ItemId;
	}
	/// <summary>
	/// 取得大富翁包
	/// </summary>
	/// <returns>The small money god goods package list.</returns>
	public long getSmallMoneyGodGoodsPackageList ()
	{
		return SmallMoneyGodGoodsPackageList;
	}

	/// <summary>
	/// 設置材料包
	/// </summary>
	public void setMaterialGoodsPackageList (long i_ItemId)
	{
		MaterialGoodsPackageList = i_ItemId;


	}

	/// <summary>
	/// 取得材料包
	/// </summary>
	/// <returns>The material goods package list.</returns>
	public long getMaterialGoodsPackageList ()
	{
		return MaterialGoodsPackageList;
	}


	/// <summary>
	/// 取得大富翁的倒數時間
	/// </summary>
	public DateTime getSmallMoneyGodPackageReciprocalTime ()
	{
		// A zero finish time gives DateTime.MinValue instead of a converted time, so callers can
		// tell no countdown from a real one.
		if (SmallMoneyGodPackageReciprocalTime != 0) {
			return TeldatiaModuleManager.timeModule.ConvertToLocalTime (SmallMoneyGodPackageReciprocalTime);
		} else {
			return DateTime.MinValue;
		}
	}



	public DateTime getMaterialPackageReciprocalTime ()
	{
		// Same rule as the SmallMoneyGod getter: 0 gives MinValue, any other value is converted to
		// local time.
		if (MaterialPackageReciprocalTime != 0) {
			return TeldatiaModuleManager.timeModule.ConvertToLocalTime (MaterialPackageReciprocalTime);
		} else {
			return DateTime.MinValue;
		}

	}


	public DateTime getLevelUpdatePackageReciprocalTime ()
	{
		if (LevelUpdatePackageReciprocalTime != 0) {
			return TeldatiaModuleManager.timeModule.ConvertToLocalTime (LevelUpdatePackageReciprocalTime);
		} else {
			return DateTime.MinValue;
		}

	}


	/// <summary>
	/// 取得大富翁時間是否結束
	/// </summary>
	public bool getSmallMoneyGodPackageIsOver ()
	{
		// DateTime.Compare is negative only while now is before the finish time, so the package
		// counts as over from the exact finish instant on. Example: finish 12:00 gives false at
		// 11:59 and true at 12:00. An unset time (0) also counts as over.
		if (SmallMoneyGodPackageReciprocalTime != 0) {
			int _CompareTo = DateTime.Compare (TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.timeModule.ConvertToLocalTime (SmallMoneyGodPackageReciprocalTime));
			return _CompareTo < 0 ? false : true;
		} else {
			return true;
		}

	}


	/// <summary>
	/// 取得材料包是否結束
	/// </summary>
	public bool getMaterialPackageIsOver ()
	{
		// Same comparison as getSmallMoneyGodPackageIsOver, applied to the material finish time.
		if (MaterialPackageReciprocalTime != 0) {
			int _CompareTo = DateTime.Compare (TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.timeModule.ConvertToLocalTime (MaterialPackageReciprocalTime));
			return _CompareTo < 0 ? false : true;
		} else {
			return true;
		}

	}


	/// <summary>
	/// 取得升級包是否結束
	/// </summary>
	public bool getLevelUpdatePackageIsOver ()
	{
		// Same comparison applied to the level-up finish time; 0 reports over.
		if (LevelUpdatePackageReciprocalTime != 0) {
			int _CompareTo = DateTime.Compare (TeldatiaModuleManager.timeModule.Now, TeldatiaModuleManager.timeModule.ConvertToLocalTime (LevelUpdatePackageReciprocalTime));
			return _CompareTo < 0 ? false : true;
		} else {
			return true;
		}
	}

	/// <summary>
	/// 判斷 是不是 玩家的第一次登入
	/// </summary>
	public bool getUserIsFirstLogin ()
	{

	
		// True only while a SmallMoneyGod id is held but its timer has not started; once a finish
		// time is stored through AddEndTime or setSmallMoneyGodPackageEndTime, this becomes false.
		if (SmallMoneyGodPackageReciprocalTime == 0 && SmallMoneyGodGoodsPackageList != 0) {
			return true;
		}


		return false;

	}

	#region - 	應用程式啟動取得包類型
	/// <summary>
	/// 應用程式啟動取得包類型
	/// </summary>
	public void OnInitializePacket (Packet.ValuePackageInitPacket initPacket)
	{
		// The three list-type fields are cleared and refilled. The single ids, finish times and
		// WeeklyPackage change only when a package of their type appears, so earlier values
		// persist otherwise.
		List<Packet.ValuePackage> normalTreasurePacks = initPacket.packages;

		BuyMaterialCount = initPacket.materialBuyTimes;


		LevelUpdateGoodsPackageList.Clear ();
		consumptionReturnList.Clear ();
		GrowUpPackaeg.Clear ();

		// An empty package list skips sorting and SetLatestUpdateDay, leaving LatestUpdateDay at
		// its previous value.
		if (normalTreasurePacks.Count != 0) {

			foreach (var _package in normalTreasurePacks) {

				switch (_package.type) {
				//升級包
				case (ValuePackage.ValuePackageType.LevelUp):
					// Every LevelUp entry is queued in packet order, but they share one finish
					// time: the last entry whose finishTime is not -1 sets it.
					LevelUpdateGoodsPackageList.Add (_package.id);

					if (_package.finishTime != -1) {
						LevelUpdatePackageReciprocalTime = _package.finishTime;
					}
					break;




				//大富翁包
				case (ValuePackage.ValuePackageType.GodofWealth):
					// A later GodofWealth entry replaces an earlier id. A finishTime of -1 keeps
					// the previously stored time.
					SmallMoneyGodGoodsPackageList = _package.id;

					if (_package.finishTime != -1) {
						SmallMoneyGodPackageReciprocalTime = _package.finishTime;

					}



					break;



				//材料包
				case (ValuePackage.ValuePackageType.Material):
					MaterialGoodsPackageList = _package.id;

					if (_package.finishTime != -1) {
						MaterialPackageReciprocalTime = _package.finishTime;
					}


					break;

				case (ValuePackage.ValuePackageType.Weekly):
					// Keeps the packet object itself; SendWeeklyPackageTypePacket later increments
					// its id in place.
					WeeklyPackage = _package;
					break;

				case (ValuePackage.ValuePackageType.FeedBack):
					consumptionReturnList.Add (_package);
					break;

				case (ValuePackage.ValuePackageType.GrowingUp):
					GrowUpPackaeg.Add (_package);
					break;


				}
			}

			// Sorting by id puts the lowest id at index 0, which GrowUpPackageIsActivition and
			// CheckGrowUpPackageHint read as the activation entry.
			if (GrowUpPackaeg.Count > 0) {
				GrowUpPackaeg.Sort ((x, y) => x.id.CompareTo (y.id));
			}

			// SetLatestUpdateDay takes index 0's finish time as day zero, so the sort must run
			// first.
			if (consumptionReturnList.Count > 0) {
				consumptionReturnList.Sort ((x, y) => x.id.CompareTo (y.id));
				SetLatestUpdateDay ();
			}
		}
	}
	#endregion



	#region - 購買 1 元包
	/// <summary>
	/// 大富翁特典包 送出封包
	/// </summary>
	public void SendPackageBuyTypePacket (Packet.ValuePackage i_ValuePackage, Action<int, List<Packet.Acquisition>> i_BuyPackageCallback)
	{

		// Replaces any pending buy callback before sending, so an earlier listener still waiting
		// is never called.
		getBuyPackageCallBack = i_BuyPackageCallback;
		Packet.PackageBuyTypePacket _PackageBuyTypePacket = new Packet.PackageBuyTypePacket ();
		_PackageBuyTypePacket.packages = i_ValuePackage;
		NetworkModule.SendPacketToServer<Packet.PackageBuyTypePacketRes> (_PackageBuyTypePacket, OnPackageBuyTypePacketRes, true);

	}

	/// <summary>
	/// On success, ratioValue is updated and the stored callback runs once. On error, the callback
	/// is neither called nor cleared; this method shows the error window and closes the loading
	/// animation itself.
	/// </summary>
	public void OnPackageBuyTypePacketRes (Packet.PackageBuyTypePacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {
			this.ratioValue = resPacket.ratioValue;
			if (getBuyPackageCallBack != null) {
				getBuyPackageCallBack (resPacket.errorCode, resPacket.items);
				getBuyPackageCallBack = null;
			}
		} else {
			NewMessageWindow.ErrorCode (TeldatiaModuleManager.dataModule.GetGameText ("ERROR_MESSAGE_TITLE"),
				resPacket.errorCode, false);
			LoadingAnimation.Close ();
		}
	}

	#endregion


	#region - 取得 開始 計時器時間

	public void SendPackageOpenTimePacket (Packet.ValuePackage i_ValuePackage, Action<int> i_getPackageOpenTimeCallBack)
	{

		// Replaces any pending open-time listener; the response handler calls it at most once.
		getPackageOpenTimeCallBack = i_getPackageOpenTimeCallBack;
		Packet.PackageOpenTimePacket _PackageOpenTimePacket = new Packet.PackageOpenTimePacket ();
		_PackageOpenTimePacket.packages = i_ValuePackage;
		NetworkModule.SendPacketToServer<Packet.PackageOpenTimePacketRes> (_PackageOpenTimePacket, OnPackageOpenTimePackageRes, true);
	}

	/// <summary>
	/// On success, the returned finish time is stored through AddEndTime before notifying. On
	/// error, a waiting callback receives the code and is cleared. Only when no callback is waiting
	/// does this method show the OPENPACKAGEERROR window.
	/// </summary>
	public void OnPackageOpenTimePackageRes (Packet.PackageOpenTimePacketRes resPacket)
	{
		if (resPacket.errorCode == 0) {



			Packet.ValuePackage _package = resPacket.packages;
			if (_package != null) {
				AddEndTime (_package);
			}



			if (getPackageOpenTimeCallBack != null) {
				getPackageOpenTimeCallBack (resPacket.errorCode);
				getPackageOpenTimeCallBack = null;
			}
		} else if (getPackageOpenTimeCallBack != null) {
			getPackageOpenTimeCallBack (resPacket.errorCode);
			getPackageOpenTimeCallBack = null;
		} else {
			MessageWindow.OpenByResources (MessageWindowTypeEnum.X, null, 
				dataModule.GetGameText ("OPENPACKAGEERROR"), null, string.Empty, null, 
				false, string.Empty, @" ", - 1, true, FrontView.Priority.Depth500);
			LoadingAnimation.Close ();
		}

	}


	private void AddEndTime (Packet.ValuePackage i_ValuePackage)
	{
		// Only the three timed types are handled; any other type changes nothing. Unlike
		// OnInitializePacket, a finishTime of -1 is stored as given.
		switch (i_ValuePackage.type) {
			//升級包
		case (ValuePackage.ValuePackageType.LevelUp):

			LevelUpdatePackageReciprocalTime = i_ValuePackage.finishTime;

			break;

			//大富翁包
		case (ValuePackage.ValuePackageType.GodofWealth):

			SmallMoneyGodPackageReciprocalTime = i_ValuePackage.finishTime;

			break;


			//材料包
		case (ValuePackage.ValuePackageType.Material):
			MaterialPackageReciprocalTime = i_ValuePackage.finishTime;

			break;


		}
	}

	#endregion

	#region - 升級資源包購買

	public void SendPackageBuyLvUpPacket (long i_ItemId, int i_System, string i_confirmTransactions, string i_billingData, int i_lv, Action<int,Packet.Acquisition,int,int> i_getPackageBuyLvUpCallBack)
	{
		// Replaces any pending level-up listener. The transaction and billing strings go into the
		// packet unchanged, with the level in packet.lv.
		getPackageBuyLvUpCallBack = i_getPackageBuyLvUpCallBack;

		Packet.PackageBuyLvUpPacket packet = new Packet.PackageBuyLvUpPacket ();
		packet.id = i_ItemId;
		packet.system = i_System;
		packet.confirmTransactions = i_confirmTransactions;
		packet.billingData = i_billingData;
		packet.lv = i_lv;

		NetworkModule.SendPacketToServer<Packet.PackageBuyLvUpPacketRes>(packet, OnPackageBuyLvUpPacketRes, true);
	}


	public void OnPackageBuyLvUpPacketRes (Packet.PackageBuyLvUpPacketRes resPacket)
	{
		// Codes 0 and 99999 take the same success path. The level-up timer resets to 0 and the
		// front queue id is removed before the callback sees the result. RemoveAt(0) needs at
		// least one queued id or it throws.
		if (resPacket.errorCode == 0 || resPacket.errorCode == 99999) {
			LevelUpdatePackageReciprocalTime = 0;
			LevelUpdateGoodsPackageList.RemoveAt (0);

			if (getPackageBuyLvUpCallBack != null) {
				getPackageBuyLvUpCallBack (resPacket.errorCode, resPacket.items, resPacket.vipLv, resPacket.vieExp);
				getPackageBuyLvUpCallBack = null;
			}else {
				LoadingAnimation.Close ();
			} 

		} else if(resPacket.errorCode == -1)
        {
			LoadingAnimation.Close();
		}else {
			
			MessageWindow.OpenByResources (MessageWindowTypeEnum.X, null, 
				dataModule.GetGameText ("BUYERROR"), null, string.Empty, null, 
				false, string.Empty, @" ", - 1, true, FrontView.Priority.Depth500);
			LoadingAnimation.Close ();
		}
	}

	/// <summary>
	/// Hands a failed response straight to the pending callback and clears it, leaving the timer
	/// and the queue untouched.
	/// </summary>
	public void OnPackageBuyLvUpFailPacketRes (Packet.PackageBuyLvUpPacketRes resPacket)
	{
		if (getPackageBuyLvUpCallBack != null) {
			getPackageBuyLvUpCallBack (resPacket.errorCode, resPacket.items, resPacket.vipLv, resPacket.vieExp);
			getPackageBuyLvUpCallBack = null;
		}
	}

	/// <summary>
	/// Registers the level-up listener without sending a packet, so a later success or fail handler
	/// can reach it.
	/// </summary>
	public void setPackageBuyLvUpPacketCallBack (Action<int, Packet.Acquisition,int,int> i_getPackageBuyLvUpCallBack)
	{
		getPackageBuyLvUpCallBack = i_getPackageBuyLvUpCallBack;
	}
	#endregion

	#region - Data  => DataService
	public SelectiveKitLevelData[] getLvUpPackageData (int i_id)
	{

		// Keeps the SelectiveKitLevelData rows whose level field equals i_id; no match gives an
		// empty array.
		SelectiveKitLevelData[] _SelectiveKitLevelDatas = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData> ();
		List<SelectiveKitLevelData> _SelectiveKitLevelList = _SelectiveKitLevelDatas.Where (x => x.level == i_id).ToList ();


		return _SelectiveKitLevelList.ToArray ();
	}

	/// <summary>
	/// Collects the ids of up to five kit items in slot order and skips null slots. Example: slots
	/// 1, 2 and 4 set gives three ids.
	/// </summary>
	public long[] getLvUpPackageItemCount (SelectiveKitLevelData i_SelectiveKitLevelData)
	{
		List<long> _listItemID = new List<long> ();

		if (i_SelectiveKitLevelData.kitItem1 != null) {
			_listItemID.Add (i_SelectiveKitLevelData.kitItem1.id);
		}
		if (i_SelectiveKitLevelData.kitItem2 != null) {
			_listItemID.Add (i_SelectiveKitLevelData.kitItem2.id);
		}
		if (i_SelectiveKitLevelData.kitItem3 != null) {
			_listItemID.Add (i_SelectiveKitLevelData.kitItem3.id);
		}
		if (i_SelectiveKitLevelData.kitItem4 != null) {
			_listItemID.Add (i_SelectiveKitLevelData.kitItem4.id);
		}
		if (i_SelectiveKitLevelData.kitItem5 != null) {
			_listItemID.Add (i_SelectiveKitLevelData.kitItem5.id);
		}

		return _listItemID.ToArray ();
	}


	public SelectiveKitDiamondData[] getMoneyGodPackageData (long i_id)
	{

		// Matches on the order column, so i_id is compared with order values; no match gives an
		// empty array.
		SelectiveKitDiamondData[] _SelectiveKitDiamondDatas = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitDiamondData> ();



		return _SelectiveKitDiamondDatas.Where (x => x.order == i_id).ToArray ();
	}

	public SelectiveKitMaterialData[] getMaterialPackageData (long i_id)
	{
		// Finds the ItemData row with this id and returns its kitGroup array as the material kit
		// contents.
		ItemData[] _items = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData> ();
		ItemData _item = _items.FirstOrDefault (x => x.id == i_id);

		return  _item.kitGroup;
	}



	public List<string> getSelectiveKitTipData (PackageSystemEnum.ePackageSystemType i_PackageSystemType)
	{

		// The switch maps LevelUpdatePackage to kitType 2, SmallMoneyGod to 0 and Material to 1,
		// and returns each matching row's content in table order.
		IEnumerable<SelectiveKitTipData> tipRows = null;

		switch (i_PackageSystemType) {
				//升級包
			case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:

				tipRows = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitTipData> ().Where (x => x.kitType == 2);

				break;
				//大富翁包
			case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:

				tipRows = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitTipData> ().Where (x => x.kitType == 0);

				break;

				//材料包
			case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:

				tipRows = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitTipData> ().Where (x => x.kitType == 1);

				break;


		}
		List<string> _SelectiveKitTipData = new List<string> ();

		// Unlisted package types leave tipRows null and return an empty list.
		if (tipRows != null) {

            foreach (var tipRow in tipRows) {
                _SelectiveKitTipData.Add(tipRow.content);
           }
		}
		return _SelectiveKitTipData;
	}

	/// <summary>
	/// 材料資金包剩餘時間
	/// </summary>
	public void setMaterialEndTime (long i_EndTime)
	{
		// Overwrites the stored time directly; passing 0 makes getMaterialPackageIsOver report
		// true and getMaterialPackageReciprocalTime return MinValue.
		MaterialPackageReciprocalTime = i_EndTime;
	}

	/// <summary>
	/// 升級資金包剩餘時間
	/// </summary>
	public void setLvUpEndTime (long i_EndTime)
	{
		LevelUpdatePackageReciprocalTime = i_EndTime;
	}

	/// <summary>
	/// 大富翁包剩餘時間
	/// </summary>
	public void setSmallMoneyGodPackageEndTime (long i_EndTime)
	{		
		SmallMoneyGodPackageReciprocalTime = i_EndTime;
	}


	#endregion

	#region - 全新大富翁 類別整理
	public bool CheckSmallMoneyGodPackage(activityBannerStatus _status)
    {
		bool _isOpen = false;
		// Opens only when getUserIsFirstLogin holds and the status is not activeAndOpen. Status
		// none also needs tutorial progress and player level to reach both beginner-mission
		// thresholds. Status active opens with no further check, and any other status stays
		// closed.
		if (getUserIsFirstLogin() && _status != activityBannerStatus.activeAndOpen) {
			if (_status == activityBannerStatus.none) {
				if (TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.beginnerMissionHomeProgress
					&& TeldatiaModuleManager.dataModule.playerService.Level >= TutorialManager.Inst.beginnerMissionHomeLv) {
					_isOpen = true;
				}
			} else if (_status == activityBannerStatus.active) {
				_isOpen = true;
			}
		}
		return _isOpen;
    }

	#endregion

	#region - 週購包

	/// <summary>
	/// Null until a Weekly package arrives in the init packet.
	/// </summary>
	ValuePackage WeeklyPackage;
    List<SelectiveKitWeeklyData> weeklyPackageList = new List<SelectiveKitWeeklyData>();

    public ValuePackage GetWeeklyPackageData()
    {
        return WeeklyPackage;
    }


    public bool getWeeklyPackageIsOver()
    {
        // Loads the weekly table on the first call that finds the cached list empty. The package
        // counts as over when it is null or when its id has no row in the table.
        if(weeklyPackageList.Count <= 0)
        {
            weeklyPackageList = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitWeeklyData>().ToList();
        }
        if(WeeklyPackage != null)
        {
            return weeklyPackageList.FirstOrDefault(x => x.id == WeeklyPackage.id) == null ? true : false;
        }
        return true;
    }

    //發送購買週購包
    public void SendWeeklyPackageTypePacket (Action<List<Acquisition>> callback)
	{
        
        PackageBuyTypePacket _PackageBuyTypePacket = new PackageBuyTypePacket();
        _PackageBuyTypePacket.packages = WeeklyPackage;

        // On success the rewards go into the bag and the stored package id is advanced by one in
        // place, so the next check looks up the following table row.
        NetworkModule.SendPacketToServer<PackageBuyTypePacketRes>(_PackageBuyTypePacket, (PackageBuyTypePacketRes res) =>
        {
            if (res.errorCode == 0)
            {
                WeeklyPackage.id++;
                TeldatiaModuleManager.dataModule.bagService.AddAcquisitions(res.items);
                if (callback != null)
                {
                    callback(res.items);
                }
                else
                {
                    LoadingAnimation.Close();
                }
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
            res.errorCode, false);
                LoadingAnimation.Close();
            }
        },true);

	}

    /// <summary>
    /// Shows a hint once the current time is later than the package finish time plus the row's day
    /// value. Example: finish at 10:00 on day D with day value 3 hints after 10:00 on day D+3.
    /// </summary>
    public bool CheckWeeklyPackageHint()
    {
        if (getWeeklyPackageIsOver() == false)
        {
            if(weeklyPackageList.Count > 0 && WeeklyPackage != null)
            {
                SelectiveKitWeeklyData _data = weeklyPackageList.FirstOrDefault(x => x.id == WeeklyPackage.id);
               
				return (TeldatiaModuleManager.timeModule.Now > TeldatiaModuleManager.timeModule.ConvertToLocalTime(WeeklyPackage.finishTime).AddDays(_data.day));
            }
            return false;
        }
        return false;
    }


    public bool CheckWeeklyPackageFirstShow()
    {
        if(getWeeklyPackageIsOver() == false)
        {
            // Returns true until SetWeeklyPackageIsFirstShow stores the flag; always false while
            // the weekly package is over.
            bool state = TeldatiaModuleManager.playerPrefsModule.GetBool("isFirstShowWeeklyPackage", false, true);
            return !state;
        }
        return false;
    }

    public void SetWeeklyPackageIsFirstShow()
    {
        TeldatiaModuleManager.playerPrefsModule.SetBool("isFirstShowWeeklyPackage", true, true);
    }
    #endregion

    #region - 消費回饋包
    /// <summary>
    /// Kept sorted by id; index 0's finish time is the base from which each day's time and the
    /// six-day end are measured.
    /// </summary>
    List<ValuePackage> consumptionReturnList = new List<ValuePackage>();

    public enum ConsumptionReturnStatus
    {
        processing, //尚在領獎期限
        timeUp,     //時間到 領獎期限結束
        isOver      //沒有資料代表過期了
    }

    public List<ValuePackage> GetConsumptionReturnList()
    {
        return consumptionReturnList;
    }

    /// <summary>
    /// Requires a package whose id equals index, then returns index 0's finish time in local time
    /// plus index days; otherwise MinValue. Example: ids 0 to 6 with base 08:00 give index 2 at
    /// 08:00 two days later.
    /// </summary>
    public DateTime GetConsumptionReturnFinishTimeForIndex(int index)
    {
        ValuePackage targetPackage = consumptionReturnList.FirstOrDefault(x => x.id == index);

        if(targetPackage != null)
        {
            return TeldatiaModuleManager.timeModule.ConvertToLocalTime(consumptionReturnList[0].finishTime).AddDays(index); ;
        }

        return System.DateTime.MinValue;
    }

    public void SendConsumptionReturnListData(Action callback = null)
    {
        ValuePackage _package = new ValuePackage { type = ValuePackage.ValuePackageType.FeedBack };
        GetValuePackageByTypePacket _packet = new GetValuePackageByTypePacket { packages = _package };
        // On success, replaces the whole list with the server's feedback packages, re-sorts it and
        // recomputes LatestUpdateDay before calling back. Errors show a window and skip the
        // callback.
        NetworkModule.SendPacketToServer<GetValuePackageByTypePacketRes>(_packet, (GetValuePackageByTypePacketRes res) =>
        {
            if (res.errorCode == 0)
            {
                consumptionReturnList.Clear();
                consumptionReturnList.AddRange(res.packages);
                consumptionReturnList.Sort((x, y) => x.id.CompareTo(y.id));
                SetLatestUpdateDay();
                
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                res.errorCode, false);
                LoadingAnimation.Close();
            }
        },true);
    }

    public int LatestUpdateDay { get; private set; }

    /// <summary>
    /// Stays at its last value while the list is empty. Otherwise it becomes the highest index
    /// whose day time has passed; an index with no matching id yields MinValue and so always counts
    /// as passed. Example: base 08:00, now 10:00 next day, ids 0 to 6 gives 1.
    /// </summary>
    private void SetLatestUpdateDay()
    {
        if (GetConsumptionReturnStatus() == ConsumptionReturnStatus.isOver)
        {
            return;
        }
        System.DateTime now = TeldatiaModuleManager.timeModule.Now;
        for (int i = 0; i < consumptionReturnList.Count; i++)
        {
                if (now > GetConsumptionReturnFinishTimeForIndex(i))
                {
                    LatestUpdateDay = i;
                }
        }
    }

    public ConsumptionReturnStatus GetConsumptionReturnStatus()
    {
        // An empty list means isOver. Otherwise the status is timeUp once now is later than the
        // six-day end, and processing before that.
        if (consumptionReturnList.Count != 0)
        {
            System.DateTime endTime = GetConsumptionReturnReciprocalTime();
            System.DateTime now = TeldatiaModuleManager.timeModule.Now;

            return endTime < now ? ConsumptionReturnStatus.timeUp : ConsumptionReturnStatus.processing;


        }
        else
        {
            return ConsumptionReturnStatus.isOver;
        }
    }

    public bool CheckConsumptionReturnHint()
    {
        return (GetConsumptionReturnStatus() == ConsumptionReturnStatus.timeUp);
    }

    public System.DateTime GetConsumptionReturnReciprocalTime()
    {
        if (consumptionReturnList.Count != 0)
        {
            // The end is always six days after index 0's finish time, whatever the number of
            // packages.
            return TeldatiaModuleManager.timeModule.ConvertToLocalTime(consumptionReturnList[0].finishTime).AddDays(6);
        }

        return System.DateTime.MinValue;
    }

    public System.DateTime GetNextConsumptionReturnUpdateTime()
    {
        // Looks one day past LatestUpdateDay; when no package has that id, the result is MinValue.
        return GetConsumptionReturnFinishTimeForIndex(LatestUpdateDay + 1);
    }

    public void SendConsumptionReturnTypePacket(Action<List<Acquisition>> callback)
    {
        // Sends a FeedBack-type package with no id set; on success the rewards are added to the
        // bag before the callback.
        ValuePackage _package = new ValuePackage { type = ValuePackage.ValuePackageType.FeedBack };
        PackageBuyTypePacket _packet = new PackageBuyTypePacket { packages = _package };

        NetworkModule.SendPacketToServer<PackageBuyTypePacketRes>(_packet, (PackageBuyTypePacketRes res) =>
        {
            if (res.errorCode == 0)
            {
                TeldatiaModuleManager.dataModule.bagService.AddAcquisitions(res.items);
                if (callback != null)
                {
                    callback(res.items);
                }
                else
                {
                    LoadingAnimation.Close();
                }
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                res.errorCode, false);
                LoadingAnimation.Close();
            }
        },true);
    }

    public void SendEndConsumptionReturnTypePacket(Action CallBack)
    {
        // Clears the local list only after a successful claim, so GetConsumptionReturnStatus then
        // reports isOver. CallBack must be non-null, since it is called unchecked.
        SendConsumptionReturnTypePacket((List<Acquisition> res) =>
        {
            consumptionReturnList.Clear();
            CallBack();
        });
    }

    public bool CheckConsumptionReturnOpenInHomePage()
    {
        // Shown on the home page until SetConsumptionReturnIsOpen stores the flag, and never while
        // the feedback list is empty.
        if (GetConsumptionReturnStatus() != ConsumptionReturnStatus.isOver)
        {
            bool state = TeldatiaModuleManager.playerPrefsModule.GetBool("isOpenConsumptionReturn", false, true);
            return !state;
        }
        return false;
    }

    public void SetConsumptionReturnIsOpen()
    {
        TeldatiaModuleManager.playerPrefsModule.SetBool("isOpenConsumptionReturn", true, true);
    }
    #endregion

    #region - 成長之路
    /// <summary>
    /// Sorted by id: index 0 is the activation entry, and the ids of later entries are compared
    /// with the player level.
    /// </summary>
    List<ValuePackage> GrowUpPackaeg = new List<ValuePackage>();

    public List<ValuePackage> GetGrowUpPackaeg()
    {
        return GrowUpPackaeg;
    }

    public bool GrowUpPackageCanActivition()
    {
        // Offered only when no growing-up entry is held and the player level reaches the
        // GROWING_UP_DIAMOND_PLAYER_LEVEL parameter.
        bool isBuy = (GrowUpPackaeg.Count == 0);
        bool isLevel = TeldatiaModuleManager.dataModule.playerService.Level >= ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PLAYER_LEVEL);
        return isBuy && isLevel;
    }

    public void SendOpenGrowUpPackage()
    {
        // Opens the loading animation itself and closes it after either outcome; success replaces
        // the list with the single returned package.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        ValuePackage _package = new ValuePackage { type = ValuePackage.ValuePackageType.GrowingUp };
        PackageOpenTimePacket _packet = new PackageOpenTimePacket { packages = _package };

        NetworkModule.SendPacketToServer<PackageOpenTimePacketRes>(_packet, (PackageOpenTimePacketRes res) => 
        {
            if (res.errorCode == 0)
            {
                GrowUpPackaeg.Clear();
                GrowUpPackaeg.Add(res.packages);
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                res.errorCode, false);
            }
            LoadingAnimation.Close();
        },true);
    }

    public bool GrowUpPackageIsActivition()
    {
        // True only when the lowest-id entry has a finishTime of exactly 0; an empty list gives
        // false.
        if (GrowUpPackaeg.Count > 0)
        { 
            return GrowUpPackaeg[0].finishTime == 0;
        }

        return false;
    }

    public bool CheckGrowUpPackageHint()
    {
        // Hints when the package is active and any entry after index 0 has an id at or below the
        // player level. Example: ids [0, 10, 20] at level 15 gives true because of 10.
        if (GrowUpPackageIsActivition())
        {
            if(GrowUpPackaeg.Count > 1)
            {
                bool isChecked = false;
                for(int i = 1; i < GrowUpPackaeg.Count; i++)
                {
                    if(GrowUpPackaeg[i].id <= TeldatiaModuleManager.dataModule.playerService.Level)
                    {
                        isChecked = true;
                    }
                }
                return isChecked;
            }
            return false;
        }
        return false;
    }

    public void SendGrowUpPackageReceivePacket(int index, Action<Acquisition> callback)
    {
        ValuePackage _package = new ValuePackage { type = ValuePackage.ValuePackageType.GrowingUp, id = index};
        PackageBuyTypePacket _packet = new PackageBuyTypePacket { packages = _package };

        NetworkModule.SendPacketToServer<PackageBuyTypePacketRes>(_packet, (PackageBuyTypePacketRes res) =>
        {
            if (res.errorCode == 0)
            {
                TeldatiaModuleManager.dataModule.bagService.AddAcquisitions(res.items);
                // For index 0, the GROWING_UP_DIAMOND_PRICE amount of the ecoin item is also
                // removed from the bag after the rewards are added.
                if(index == 0)
                {
                    TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(TeldatiaModuleManager.dataModule.bagService.itemEcoin.detail.id, (int)ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE));
                }
                Acquisition resAcquisition = new Acquisition();

                // Merges equipments, holy treasures, packs and treasures from every returned
                // acquisition into one Acquisition; other fields are not copied.
                foreach(var acq in res.items)
                {
                    if(acq.equipments.Count > 0)
                    { 
                        resAcquisition.equipments.AddRange(acq.equipments);
                    }

                    if (acq.holyTreasures.Count > 0)
                    {
                        resAcquisition.holyTreasures.AddRange(acq.holyTreasures);
                    }

                    if (acq.packs.Count > 0)
                    {
                        resAcquisition.packs.AddRange(acq.packs);
                    }

                    if (acq.treasures.Count > 0)
                    {
                        resAcquisition.treasures.AddRange(acq.treasures);
                    }
                }
                
                if (callback != null)
                {
                    // The callback waits until renewGrowUpPackage has refetched and sorted the
                    // list, so the caller sees the updated entries.
                    Action renewAction = () => { callback(resAcquisition); };
                    renewGrowUpPackage(renewAction);
                }
                else
                {
                    LoadingAnimation.Close();
                }
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                res.errorCode, false);
                LoadingAnimation.Close();
            }
        },true);
    }

    /// <summary>
    /// Replaces the list with the server's growing-up packages sorted by id. On error, the callback
    /// is skipped and the loading animation is closed.
    /// </summary>
    private void renewGrowUpPackage(Action callback)
    {
        ValuePackage _package = new ValuePackage { type = ValuePackage.ValuePackageType.GrowingUp };
        GetValuePackageByTypePacket _packet = new GetValuePackageByTypePacket { packages = _package };
        NetworkModule.SendPacketToServer<GetValuePackageByTypePacketRes>(_packet, (GetValuePackageByTypePacketRes res) =>
        {
            if (res.errorCode == 0)
            {
                GrowUpPackaeg.Clear();
                GrowUpPackaeg.AddRange(res.packages);
                GrowUpPackaeg.Sort((x, y) => x.id.CompareTo(y.id));
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                res.errorCode, false);
                LoadingAnimation.Close();
            }
        },true);
    }
    #endregion
}
