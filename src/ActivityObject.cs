/*
 * Shows one activity entry in a wrapped scroll list, with its banner, lock state, new-mission hint
 * and remaining open time. SetItem takes an ActivityData, loads the banner texture in the
 * background and calls SetShow, which gets the lock state, end time and hint from the
 * ExtActivityData helpers. While the activity is open and has a finite end time, Update redraws
 * the countdown each frame; once the end time has passed, SetShow is run again to recompute the
 * state. Clicking an open entry marks its missions read, stores the data in
 * MissionActivityView.LastActivityData and opens the "MissionList" child view; locked entries show
 * a lock message on click and a lock note on long press.
 */
using Packet;
using System;
using UnityEngine;

public class ActivityObject : TeldatiaWrapItem
{
	[SerializeField]
	private UITexture activityBanner;

	private ActivityData activityData;

	[SerializeField]
	private LongPressListener longPressListener;

	[SerializeField]
	private GameObject hintObject;

	[SerializeField]
	private GameObject openingHours;

	[SerializeField]
	private UILabel openingHoursText;

	private bool isLock;

	private DateTime? duringEndTime;

	private bool isNeedUpdateEndTime;

	private bool needToDoLongPressEvent;

	private void Initialize()
	{
		this.activityData = null;
		// The handler is assigned rather than added, so repeated SetItem calls still leave exactly
		// one long-press handler.
		this.longPressListener.onLongPress = new LongPressListener.OnLongPress(this.OnLongPress);
	}

	private void OnLongPress(GameObject button, bool isPress)
	{
		if (!this.isLock)
		{
			// Long presses on open activities do nothing; only locked ones show their lock note.
			return;
		}
		if (isPress)
		{
			MessageFloatingWindow.OpenByResources(ExtActivityData.GetLockNote(this.activityData), null, null);
		}
	}

	protected override void SetItem(object data)
	{
		this.Initialize();
		// On a wrong type, activityData stays null from Initialize and SetShow is skipped, so the
		// banner and labels keep whatever they showed before.
		if (!(data is ActivityData))
		{
			TeldatiaDebug.LogWarning("ActivityObject.Show(): 傳入的資料型態非ActivityData！");
			return;
		}
		this.activityData = (ActivityData)data;
		// The load coroutine runs on ViewManager.Inst rather than on this item, so it does not
		// depend on this item's GameObject being active.
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(this.activityData.nodeData.icon, delegate(Texture2D tex)
		{
			this.activityBanner.mainTexture = tex;
			this.activityBanner.uvRect = new Rect(Vector2.zero, Vector2.one);
		}));
		this.SetShow();
	}

	private void SetShow()
	{
        this.isLock = !ExtActivityData.IsDuring(this.activityData);
		this.duringEndTime = ExtActivityData.GetDuringEndTime(this.activityData);
		// The countdown runs only for an open activity whose end time is set and finite; null or
		// DateTime.MaxValue turns it off, and MaxValue instead gets the fixed "open forever" text
		// below.
		this.isNeedUpdateEndTime = (!this.isLock && this.duringEndTime != null && this.duringEndTime != new DateTime?(DateTime.MaxValue));
		// Locked banners are tinted an opaque dark grey (100, 100, 100); open ones are drawn
		// untinted in white.
		this.activityBanner.color = ((!this.isLock) ? Color.white : new Color32(100, 100, 100, byte.MaxValue));
		this.hintObject.SetActive(ExtActivityData.CheckIsNewActivityMission(this.activityData));
		this.openingHours.SetActive(!this.isLock);
		if (!this.isLock && this.duringEndTime == new DateTime?(DateTime.MaxValue))
		{
			this.openingHoursText.text = TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_OPEN_FOREVER", new object[0]);
		}
	}

	private void Update()
	{
		this.SetOpeningHours();
	}

	private void SetOpeningHours()
	{
		if (!this.isNeedUpdateEndTime)
		{
			return;
		}
		DateTime now = TeldatiaModuleManager.timeModule.Now;
		if (this.duringEndTime != null && now < this.duringEndTime.Value)
		{
			TimeSpan? timeSpan = this.duringEndTime - now;
			TimeSpan remaining = timeSpan.Value;
			string remainingText = string.Empty;
			// The two largest nonzero units are shown: 1 day 5 h 30 m gives (1, 5) in the day/hour
			// text, 2 h 10 m gives (2, 10) in the hour/minute text, and 45 m 12 s gives (45, 12)
			// in the minute/second text.
			if (remaining.Days > 0)
			{
				remainingText = string.Format(TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_OPEN_DAY_HOUR", new object[0]), remaining.Days, remaining.Hours);
			}
			else if (remaining.Hours > 0)
			{
				remainingText = string.Format(TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_OPEN_HOUR_MINUTE", new object[0]), remaining.Hours, remaining.Minutes);
			}
			else
			{
				remainingText = string.Format(TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_OPEN_MINUTE_SECOND", new object[0]), remaining.Minutes, remaining.Seconds);
			}
			this.openingHoursText.text = remainingText;
		}
		else
		{
			// After the end time, SetShow runs again; if the activity is now reported as not
			// during, isLock becomes true and isNeedUpdateEndTime false, which stops these
			// per-frame updates.
			this.SetShow();
		}
	}

	private void OnClick()
	{
		if (this.isLock)
		{
            string gameText = TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_LOCK_MESSAGE", new object[0]);
			FloatingMessage.OpenByResources(gameText);
			return;
		}
		ExtActivityData.SetActivityMissionHaveRead(this.activityData);
		// The hint is hidden at once instead of waiting for the next SetShow to re-check the read
		// state.
		this.hintObject.SetActive(false);
		// This is set before the child view opens, so the data is already stored when that view
		// starts.
		MissionActivityView.LastActivityData = this.activityData;
		View.OpenChild("MissionList", this.activityData, null);
	}
}
