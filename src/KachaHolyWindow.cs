/*
 * Shows a holy treasure's name and icon in a pop-up, plus the first exclusive buff's name and
 * description when it has one. The static entry reuses the live instance kept by Awake and
 * OnDestroy, or obtains one through FrontView. OpenByScene then stores the close callback, fills
 * the fields and opens the window as its last step.
 */
using System;
using UnityEngine;
using Packet;

public class KachaHolyWindow : FrontView
{
	private static KachaHolyWindow inst;
	
	private Action closeEndFunc = null;
	
	[Tooltip("聖器名稱")]
	public UILabel HolyTreasureName = null;
	[Tooltip("聖器圖示")]
	public UITexture HolyTreasureIcon = null;
	[Tooltip("無特殊效果物件")]
	public GameObject NoEffectTop = null;
	[Tooltip("有特殊效果物件")]
	public GameObject HaveEffectTop = null;
	[Tooltip("特效名稱")]
	public UILabel SkillName = null;
	[Tooltip("特效描述")]
	public UILabel SkillDescript = null;
	
	private void Awake ()
	{
		inst = this;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		inst = null;
	}
	
	public static void OpenByResources (HallowsData _holyData, Action _closeEndFunc = null)
	{
		// 防呆
		if (_holyData == null)
		{
			return;
		}
		if (inst == null)
		{
			FrontView.GetFrontView<KachaHolyWindow>(
				(_holyWindow) => {
					_holyWindow.OpenByScene(_holyData, _closeEndFunc);
				}
			);
		}
		else
		{
			inst.OpenByScene(_holyData, _closeEndFunc);
		}
	}
	
	private void OpenByScene (HallowsData _holyData, Action _closeEndFunc = null)
	{
		closeEndFunc = _closeEndFunc;
		
		GUIModule.SetupText(HolyTreasureName, _holyData.name);
		GUIModule.SetTexture(HolyTreasureIcon, _holyData.spriteName);
		
		// Only the first group entry is used; an empty array or a null first element falls back to
		// the no-effect panel. Both branches toggle the two top panels as a pair.
		if (_holyData.exclusiveBuffGroup != null && _holyData.exclusiveBuffGroup.Length > 0 && _holyData.exclusiveBuffGroup[0] != null)
		{
			NoEffectTop.SetActive(false);
			GUIModule.SetupText(SkillName, _holyData.exclusiveBuffGroup[0].buffId.name);
			GUIModule.SetupText(SkillDescript, _holyData.exclusiveBuffGroup[0].description + _holyData.exclusiveBuffGroup[0].buffId.description);
			HaveEffectTop.SetActive(true);
		}
		else
		{
			NoEffectTop.SetActive(true);
			HaveEffectTop.SetActive(false);
		}
		
		OpenWithoutFixPos(null, null);
	}
}
