/*
 * Counts down to an absolute end time measured against the time module's clock, keeping the
 * remaining span in Time and calling a callback once the end is reached. StartTimer arms the
 * counter and activates the object, Update does the counting, and Initialize disarms and hides it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PictureSymbolTool))]
public class TimeCounter : MonoBehaviour
{
	public TimeSpan Time;
	public bool IsWorking { get; set; }
	public PictureSymbolTool Num { get; private set; }

	private TimeSpan endTime;
	private Action timeUpFunc;
	private bool isAutoDisable;

	/// <summary>
	/// True while the time module's clock is still before the given end.
	/// </summary>
	public bool CheckIsNeedCount(TimeSpan _endTime)
	{
		return TeldatiaModuleManager.timeModule.Now.Ticks < _endTime.Ticks;
	}

	public void StartTimer(long _endTime, Action _timeUpFunc, bool _isAutoDisable = true)
	{
		// The long is read as ticks, the same scale as the DateTime.Ticks it is compared against
		// in Update.
		StartTimer(new TimeSpan(_endTime), _timeUpFunc, _isAutoDisable);
	}

	public void StartTimer(TimeSpan _endTime, Action _timeUpFunc, bool _isAutoDisable = true)
	{
		if (Num == null)
		{
			Num = GetComponent<PictureSymbolTool>();
		}

		endTime = _endTime;
		timeUpFunc = _timeUpFunc;
		isAutoDisable = _isAutoDisable;

		IsWorking = true;
		gameObject.SetActive(true);
	}

	private void Update()
	{
		if (IsWorking)
		{
			if (TeldatiaModuleManager.timeModule.Now.Ticks < endTime.Ticks)
			{
				// Remaining time; Duration keeps it positive.
				Time = endTime.Subtract(new TimeSpan(TeldatiaModuleManager.timeModule.Now.Ticks)).Duration();
			}
			else
			{
				timeUpFunc.Invoke();
				IsWorking = false;
				// With auto-disable the object is hidden after the callback; otherwise it stays
				// visible.
				gameObject.SetActive(!isAutoDisable);
			}
		}
	}

	public void Initialize()
	{
		endTime = default(TimeSpan);
		timeUpFunc = null;
		gameObject.SetActive(false);
		isAutoDisable = false;
		IsWorking = false;
	}
}
