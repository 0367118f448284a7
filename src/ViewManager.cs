/*
 * Owns the single current View under a persistent UI root and swaps it by loading a prefab by
 * asset id in a coroutine, optionally with a loading animation and a full resource release in
 * between. The static entry points forward to that coroutine on Inst, which Awake sets. Alongside
 * loading it keeps a back history in static fields: currentRecordLoadView describes the view being
 * shown and recordLoadViews holds earlier ones, at most ten. A forward load pushes the current
 * record before replacing it, a back load pops one and reloads it without pushing, and the Change
 * and Setup methods edit the current record so going back restores that child, parameter or
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ViewManager : MonoBehaviour
{
	public delegate void OnChangeView();

	public OnChangeView onChangeView;

	public UICamera UI_Camera;

	public GameObject UI_Root;

	//--------Record ----

	private static Stack<Action<string, string, object, System.Action, bool, bool>> LoadViewAction = new Stack<Action<string, string, object, System.Action, bool, bool>>();
	static Action<string, string, object, System.Action, bool, bool> CurrentActions = null;

	/// <summary>
	/// Back history with the newest entry on top; RecordAndChangeCurrent caps it at ten entries.
	/// </summary>
	private static Stack<RecordLoadView> recordLoadViews = new Stack<RecordLoadView>();

	//-- 打開特定視窗的 Id
	public int openWindowIdInHome = -1;
	//-- 打開特定視窗的額外訊息
	public object openWindowParamInHome = null;

	/// <summary>
	/// Record of the view now shown; the next forward load pushes it onto the history, and
	/// OpenRecordWindow reads it.
	/// </summary>
	private static RecordLoadView currentRecordLoadView = null;

	private class Action<T1, T2, T3, T4, T5, T6>
	{
	}

	/// <summary>
	/// Holds everything needed to replay a LoadView call, plus a window to open after returning to
	/// that view.
	/// </summary>
	private class RecordLoadView
	{
		public string assetId;
		public string childId;
		public object param;
		public System.Action endFunc;
		public bool isAutoCloseLoadingAni;
		public bool isAutoOpenLoadingAni;

		public int openWindowId;
		public object openWindowParam;

		public RecordLoadView(string _assetId, string _childId, object _param, System.Action _endFunc, bool _isAutoClose, bool _isAutoOpen, int _openwindowId, object _openWindowParam)
		{
			assetId = _assetId;
			childId = _childId;
			param = _param;
			endFunc = _endFunc;
			isAutoCloseLoadingAni = _isAutoClose;
			isAutoOpenLoadingAni = _isAutoOpen;

			openWindowId = _openwindowId;
			openWindowParam = _openWindowParam;
		}
	}

	//----------------

	public static ViewManager Inst
	{
		get; private set;
	}

	public View CurrentView
	{
		get; set;
	}

	private void Awake()
	{
		// The static wrappers all go through Inst, so this object has to have woken before they
		// are called.
		Inst = this;

		Global.DontDestroyOnLoad(gameObject);

		// UI_Root is always this object, whatever the inspector held.
		UI_Root = gameObject;
		UI_Camera = UI_Root.GetComponentInChildren<UICamera>();
	}

	private void OnDestroy()
	{
		// Clearing Inst makes ClearCurrentView return early once this manager is gone.
		Inst = null;

		StopAllCoroutines();
	}

	/// <summary>
	/// 不自動關閉Loading畫面,由呼叫端自己動
	/// </summary>
	public static void LoadViewNonAutoCloseLoadingAni(string assetID, string childID = null, object param = null, System.Action endFunc = null)
	{
		// Opens the loading animation but leaves closing it to the caller.
		Inst.StartCoroutine(Inst.LoadView(assetID, childID, param, endFunc, false, true));
	}

	public static void LoadViewWithoutLoadingAni(string assetID, string childID = null, object param = null, System.Action endFunc = null)
	{
		// Neither opens nor closes the loading animation.
		Inst.StartCoroutine(Inst.LoadView(assetID, childID, param, endFunc, false, false));
	}

	public static void LoadView(string assetID, object param = null)
	{
		Inst.StartCoroutine(Inst.LoadView(assetID, null, param, null, true));
	}

	/// <summary>
	/// 載入View和需求物件
	/// </summary>
	/// <param name="assetID">需要載入的View</param>
	/// <param name="childID">需要載入View裡的物件</param>
	/// <param name="param">傳遞的參數</param>
	/// <param name="endFunc">回調的方法</param>
	public static void LoadView(string assetID, string childID, object param, System.Action endFunc = null)
	{
		Inst.StartCoroutine(Inst.LoadView(assetID, childID, param, endFunc, true));
	}

	/// <summary>
	/// 載入View和需求物件
	/// </summary>
	/// <param name="assetID">需要載入的View</param>
	/// <param name="childID">需要載入View裡的物件</param>
	/// <param name="param">傳遞的參數</param>
	/// <param name="isBack">是否為返回</param>
	/// <param name="endFunc">回調的方法</param>
	public static void LoadView(string assetID, string childID, object param, bool isBack, System.Action endFunc = null)
	{
		Inst.StartCoroutine(Inst.LoadView(assetID, childID, param, endFunc, true, true, isBack));
	}

	/// <summary>
	/// 讀取 View 但是不設定參數等等的... 專為GameManager 寫的
	/// </summary>
	/// <param name="assetID"></param>
	public static void LoadViewFromGameManager(string assetID)
	{
		// Skips the loading animation and the resource release, but still records history as a
		// forward load.
		Inst.StartCoroutine(Inst.LoadView(assetID, null, null, null, false, false, false, false));
	}

	IEnumerator LoadView(string assetID, string childID, object param, System.Action endFunc, bool isAutoCloseLoadingAni, bool isAutoOpenLoadingAni = true, bool isBack = false, bool isReleaseResource = true, int openWindowId = -1, object openWindowParam = null)
	{
		// History changes before the asset is known to exist, so even a load that finds no prefab
		// leaves the new record as current.
		RecordAndChangeCurrent(assetID, childID, param, endFunc, isAutoCloseLoadingAni, isAutoOpenLoadingAni, isBack, openWindowId, openWindowParam);

		if (isAutoOpenLoadingAni)
		{
			// The two battle views use the battle loading animation; every other view uses the
			// full-screen one.
			switch (assetID)
			{ 
				case "BattleReportView":
				case "BattleView":
					LoadingAnimation.Open(LoadingAnimationType.Battle);
					break;
				default:
					LoadingAnimation.Open(LoadingAnimationType.FullScreen);
					break;
			}
		}

		// 這裡的 yield 沒有作用，因為 Prefab Unloaded 會等 GC 清完才會進行。但舊的就當作註解留著，必且在找真正的
		// 方法前维持原樣（crashed 會發生在非 views 底下的 scripts 中因 source 已經被刪除而導致呼叫 exceptions）。
		yield return null;
		yield return null;

		// The old view is torn down before the new asset is requested, so with release on, its
		// resources are unloaded first.
		ClearCurrentView(isReleaseResource);

		AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
		work.Add(assetID);
		yield return StartCoroutine(work.Wait());
		GameObject viewPrefab = work.Load<GameObject>(assetID);
		// A missing prefab closes the loading animation and ends quietly, leaving no current view.
		if (viewPrefab == null)
		{
			LoadingAnimation.Close();
			yield break;
		}

		GameObject viewObject = CreateUtils.CreateByPrefab(viewPrefab, transform, true);
		// Created inactive so nothing on it runs before the View check and the change event.
		viewObject.SetActive(false);
		View nextView = viewObject.GetComponent<View>();

		if (nextView == null)
		{
			LoadingAnimation.Close();
			throw new System.NotSupportedException(String.Format("載入的Asset找不到View！, '{0}'", assetID));
		}

		if (onChangeView != null)
		{
			// Listeners run after the old view was cleared and before the new one is set, so
			// CurrentView is null at this point.
			onChangeView();
		}

		CurrentView = nextView;

		CurrentView.gameObject.SetActive(true);

		// --- 保證把一幀給 View Outro.
		yield return StartCoroutine(CurrentView.Initialize(param));

		if (isAutoCloseLoadingAni)
		{
			LoadingAnimation.Close();
		}

		// The child is opened and endFunc called only after Initialize finishes, with the same
		// param given to Initialize and OpenChild.
		View.OpenChild(childID, param);

		if (endFunc != null)
		{
			endFunc();
		}
	}

	#region - 資源暫存清除 -
	public static void ClearCurrentView(bool isReleaseResource)
	{
		if (Inst == null)
		{
			return;
		}

		if (Inst.CurrentView != null)
		{
			// Lets the old view clean up before the reference is dropped.
			Inst.CurrentView.OnViewDestroy();
		}

		Inst.CurrentView = null;

		if (isReleaseResource)
		{
			// Release order: NGUI inactive draw calls, all loaded assets, an empty scene load,
			// then a forced garbage collection that waits for finalizers.
			UIDrawCall.ReleaseInactive();

			TeldatiaModuleManager.assetModule.UnloadAll();

			TeldatiaModuleManager.assetModule.LoadEmptyScene();

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}
	}

	private bool IsSameView(string assetID)
	{
		if (CurrentView != null && assetID.Equals(CurrentView.gameObject.name))
		{
			return true;
		}

		return false;
	}

	#endregion

	#region 返回前一個畫面

	/// <summary>
	/// 清空整個返回的紀錄
	/// </summary>
	public static void ClearPrevViewIds()
	{
		recordLoadViews.Clear();
		currentRecordLoadView = null;

	}

	/// <summary>
	/// 清空 Stack 的紀錄
	/// </summary>
	public static void ClearRecordLoadView()
	{
		// Keeps the current record, unlike ClearPrevViewIds, so the next forward load pushes it
		// again.
		recordLoadViews.Clear();
	}

	public static void ChangeViewToPrevView(System.Action backAction = null)
	{
		//-- 沒有任何紀錄就返回首頁
		if (recordLoadViews.Count <= 0)
		{
			if (backAction == null)
			{
				// With no history, a null backAction goes to the homepage; otherwise the caller's
				// action runs instead.
				TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			}
			else
			{
				backAction();
			}
		}
		else
		{
			RecordLoadView prevInfo = recordLoadViews.Peek();
			// If the previous entry is the homepage and a backAction is given, the action runs and
			// the entry stays on the stack.
			if (prevInfo.assetId == "Homepage" && backAction != null)
			{
				backAction();
			}
			else
			{
				RecordLoadView info = recordLoadViews.Pop();
				// Passing isBack as true keeps the current record from being pushed again, and the
				// popped record becomes current.
				Inst.StartCoroutine(Inst.LoadView(info.assetId, info.childId, info.param, info.endFunc, info.isAutoCloseLoadingAni, info.isAutoOpenLoadingAni, true, true, info.openWindowId, info.openWindowParam));
			}
		}
	}

	/// <summary>
	/// These edits touch only the current record, never entries already on the stack, and do
	/// nothing when there is no current record.
	/// </summary>
	public static void ChangeCurrentChildIdAndParameter(string childId, object param)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.childId = childId;
			currentRecordLoadView.param = param;
		}
	}

	public static void ChangeCurrentChildIdParamEndFunc(string childId, object param, Action endFunc)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.childId = childId;
			currentRecordLoadView.param = param;
			currentRecordLoadView.endFunc = endFunc;
		}
	}

	public static void ChangeCurrentChildId(string childId)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.childId = childId;
		}
	}

	public static void ChangeCurrentParameter(object param)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.param = param;
		}
	}

	/// <summary>
	/// Acts only when the stored param is a List&lt;T&gt; and index lies in 0..Count-1; the cast to
	/// T throws if param is not a T.
	/// </summary>
	public static void ChangeCurrentParameterInIndex<T>(int index, object param)
	{
		if (currentRecordLoadView == null || currentRecordLoadView.param == null)
		{
			return;
		}
		if (currentRecordLoadView.param is List<T>)
		{
			List<T> parameters = (List<T>)currentRecordLoadView.param;
			if (parameters == null || index < 0 || parameters.Count <= index)
			{
				return;
			}
			parameters[index] = (T)param;
		}
	}

	[Obsolete("已不使用")]
	public static void RemoveRecordInStack()
	{
		if (recordLoadViews.Count > 0)
		{
			recordLoadViews.Pop();
		}
	}

	/// <summary>
	/// 移除現在紀錄的視窗
	/// </summary>
	public static void RemoveCurrentRecord()
	{
		// With no current record, the next forward load pushes nothing onto the history.
		currentRecordLoadView = null;
	}

	public static void RemoveEndFunc()
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.endFunc = null;
		}
	}

	/// <summary>
	/// Views listed here never become the current record, so going back does not return to them.
	/// </summary>
	private static bool IsDontRecord(string assetId)
	{
		switch (assetId)
		{
			case "StorySystem":
			case "BattleReportView":
			case "BattleView":
			case "TrialTowerBattleViewTopNew":
				return true;
			default:
				return false;
		}
	}


	private static void RecordAndChangeCurrent(string assetID, string childID, object param, System.Action endFunc, bool isAutoCloseLoadingAni, bool isAutoOpenLoadingAni = true, bool isBack = false, int openWindowId = -1, object openWindowParam = null)
	{
		if (isBack == false)
		{
			if (currentRecordLoadView != null)
			{
				// A forward load pushes the previous record first.
				recordLoadViews.Push(currentRecordLoadView);

				// When the push makes 11 entries, ToArray lists them newest first; re-pushing from
				// the second oldest down to the newest drops only the oldest. With records A
				// (oldest) to K, B to K remain and K is on top.
				if (recordLoadViews.Count > 10)
				{
					RecordLoadView[] records = recordLoadViews.ToArray();
					recordLoadViews.Clear();

					for (int i = records.Length - 2; i >= 0; --i)
					{
						recordLoadViews.Push(records[i]);
					}
				}
			}

			// For a listed asset the previous record, now on the stack, also stays current.
			if (IsDontRecord(assetID) == false)
			{
				currentRecordLoadView = new RecordLoadView(assetID, childID, param, endFunc, isAutoCloseLoadingAni, isAutoOpenLoadingAni, openWindowId, openWindowParam);
			}
		}
		else
		{
			// A back load replaces the current record without touching the stack.
			if (IsDontRecord(assetID) == false)
			{
				currentRecordLoadView = new RecordLoadView(assetID, childID, param, endFunc, isAutoCloseLoadingAni, isAutoOpenLoadingAni, openWindowId, openWindowParam);
			}
		}

	}

	public static bool HasPrevView()
	{
		if (recordLoadViews != null && recordLoadViews.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 回傳現在的畫面是否為角色系統
	/// </summary>
	/// <returns></returns>
	public static bool IsPartnerSystemNow()
	{
		// Based on the recorded asset id, so views excluded from recording do not change the
		// answer.
		if (currentRecordLoadView == null)
		{
			return false;
		}

		if (currentRecordLoadView.assetId == "PartnerSystemVer3")
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 設定現在畫面返回時，要開啟哪個特定視窗
	/// </summary>
	/// <param name="idEnum"></param>
	/// <param name="param"></param>
	public static void SetupOpenWindow(SystemIdEnum idEnum, object param)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.openWindowId = (int)idEnum;
			currentRecordLoadView.openWindowParam = param;
		}
	}

	public static void SetupOpenWindow(SystemWindowEnum idSystem, object param)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.openWindowId = (int)idSystem;
			currentRecordLoadView.openWindowParam = param;
		}
	}

	public static void SetupOpenWindowParam(object param)
	{
		if (currentRecordLoadView != null)
		{
			currentRecordLoadView.openWindowParam = param;
		}
	}

	public static void RemoveOpenWindow()
	{
		if (currentRecordLoadView != null)
		{
			// -1 is the value OpenRecordWindow treats as no window to open.
			currentRecordLoadView.openWindowId = -1;
			currentRecordLoadView.openWindowParam = null;
		}
	}

	/// <summary>
	/// 打開特定視窗(因為視窗打開很多地方都用不同名字調用
	/// 所以，列舉值別太改)
	/// </summary>
	public static void OpenRecordWindow()
	{
		// Needs a current record; an id of -1 or less means no window.
		if (currentRecordLoadView.openWindowId <= -1)
		{
			return;
		}

		// Ids below 1000 are read as SystemIdEnum and the rest as SystemWindowEnum, so the two
		// enums have to keep to those ranges.
		if (currentRecordLoadView.openWindowId < 1000)
		{
			switch ((SystemIdEnum)currentRecordLoadView.openWindowId)
			{
				//-- 背包
				case SystemIdEnum.BAG:
					BagWindow.OpenByResources(currentRecordLoadView.openWindowParam);
					break;
				//-- 信箱
				case SystemIdEnum.MAIL:
					MailWindow.OpenByResources();
					break;
				//-- 簽到
				case SystemIdEnum.DAILY_SIGN:
					// For daily sign, a stored param is passed on to the window as an Action.
					if (currentRecordLoadView.openWindowParam == null)
					{
						DailyRewardWindow.OpenByResources();
					}
					else
					{
						DailyRewardWindow.OpenByResources((Action)currentRecordLoadView.openWindowParam);
					}
					break;
				default:
					// Other system ids switch the view through the GUI module.
					TeldatiaModuleManager.guiModule.ChangeViewBySystemId((SystemIdEnum)currentRecordLoadView.openWindowId);
					break;
			}
		}
		else
		{
			switch ((SystemWindowEnum)currentRecordLoadView.openWindowId)
			{
				case SystemWindowEnum.SystemTipWindow:
					SystemTipWindow.OpenByResources();
					break;
				default:
					// Other SystemWindowEnum values open nothing.
					break;
			}
		}
	}


	#endregion
}
