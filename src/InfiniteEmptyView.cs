/*
 * Wraps the parameter in an infinite-battle CommonBattleInfo and loads the InfiniteBattleViewTop
 * view with it, then finishes after one frame.
 */
using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// 無限討伐無View物件（Battle動畫後畫面）
/// </summary>
public class InfiniteEmptyView : View
{
	public override IEnumerator Initialize(object param)
	{
		CommonBattleInfo commonBattleInfo = new CommonBattleInfo(CommonBattleType.InfiniteBattle, param);

		ViewManager.LoadViewNonAutoCloseLoadingAni("InfiniteBattleViewTop", null, commonBattleInfo, null);

		yield return null;
	}
}
