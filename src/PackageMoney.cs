/*
 * Shows one currency reward's icon and amount and animates the amount counting up.
 * ShowPackageMoney stores the Pack and resets the multiplier. StartDynamicAdd raises the stored
 * Pack's amount one unit at a time, and StartDynamicDouble doubles or halves the multiplier and
 * counts the label up to the new total. Both wrappers first stop any running instance of the same
 * routine, so repeated calls do not stack animations.
 */
using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// 戰鬥流程最後結算時對Pack做的特別處理
/// </summary>
public class PackageMoney : MonoBehaviour
{
	//動態獲得道具固定秒數
	private const int DYNAMIC_SEC = 1;
    private const string DYNAMIC_SOUND = "se_battle_item_02";

	[SerializeField]
	private UISprite moneyImg;
	[SerializeField]
	private UILabel moneyAmount;

	/// <summary>
	/// Held by reference, so DynamicAdd changes this Pack's amount directly.
	/// </summary>
	private Pack pack;
	private int multiple;


	#region 公開方法
	/// <summary>
	/// 道具ID
	/// </summary>
	public long ItemId
	{
		get
		{
			// -1 when no pack is stored.
			return pack == null ? -1 : pack.itemId;
		}
	}

	/// <summary>
	/// 顯示場資數量
	/// </summary>
	/// <param name="_pack"></param>
	public void ShowPackageMoney(Pack _pack)
	{
		pack = _pack;
		// The multiplier resets for every new pack, so doubling always starts from 1.
		multiple = 1;

		if (_pack == null || _pack.detail == null)
		{
			TeldatiaDebug.LogWarning("PackageMoney.SetPackageMoney()：傳入的Pack = null 或者 pack.detail = null ！");
			// Invalid input hides the cell instead of leaving stale values on screen.
			gameObject.SetActive(false);
			return;
		}

		//道具資料創建
		GUIModule.CheckActivityIconAndChangeIcon(moneyImg, _pack.detail);

		//設定場資數量
		SetMoneyAmount(_pack.amount);

        gameObject.SetActive(true);
	}

	/// <summary>
	/// 動態加數量
	/// </summary>
	/// <param name="addAmount"></param>
	/// <returns></returns>
	public IEnumerator StartDynamicAdd(int addAmount)
	{
		StopCoroutine("DynamicAdd");
		// Started by name so the StopCoroutine call above can stop an earlier run of the same
		// routine.
		yield return StartCoroutine("DynamicAdd", addAmount);
	}

	/// <summary>
	/// 動態加雙倍
	/// </summary>
	/// <returns></returns>
	public IEnumerator StartDynamicDouble(bool isDouble, bool isPlaySE = false)
	{
		StopCoroutine("DynamicDouble");
		// A coroutine started by name takes one argument, so both flags travel in one array:
		// doubled first, then play sound.
		yield return StartCoroutine("DynamicDouble", new bool[] { isDouble, isPlaySE });
	}
	#endregion 公開方法

	#region 私有方法
	/// <summary>
	/// 動態加數量(流程)
	/// </summary>
	/// <param name="addAmount"></param>
	/// <returns></returns>
	private IEnumerator DynamicAdd(int addAmount)
	{
		//動態加道具數量至少需要1秒
		float delayTime = 1f / addAmount;

		// Steps are spaced 1/addAmount seconds so the count takes about a second in total; for
		// example, 4 units wait 0.25 s each. With zero or less the loop never runs.
		while (addAmount > 0)
		{
			addAmount--;
			pack.amount++;
			SetMoneyAmount(pack.amount);
            //加數字音效
            TeldatiaModuleManager.audioMoule.PlaySE(DYNAMIC_SOUND);
			yield return new WaitForSeconds(delayTime);
		}

		yield break;
	}

	/// <summary>
	/// 動態加雙倍(流程)
	/// </summary>
	/// <param name="isDoubleAndPlaySE"></param>
	/// <returns></returns>
	private IEnumerator DynamicDouble(bool[] isDoubleAndPlaySE)
	{
		// True doubles the multiplier and false halves it, never going below 1: 1 becomes 2 when
		// ticked, and 2 returns to 1 when unticked.
		multiple = isDoubleAndPlaySE[0] ? multiple * 2 : Mathf.Max(1, multiple / 2);
		//multiple >= 2 的時候，進行雙倍顯示，否則直接全額寫入
		if (multiple <= 1)
		{
			SetMoneyAmount(pack.amount);
			yield break;
		}

		//歸0 並且減去剩下的Amount，若異常則直接顯示雙倍金額
		int currentAmount = int.Parse(moneyAmount.text);
		// Counts up from the label's current number to the multiplied total: amount 50, shown as
		// 50, with multiplier 2 gives 50 steps. If the label already exceeds the target, it jumps
		// straight there.
		int addAmount = pack.amount * multiple - currentAmount;
		if (addAmount < 0)
		{
			SetMoneyAmount(pack.amount * multiple);
			yield break;
		}

		//動態加道具數量至少需要1秒
		float delayTime = 1f / addAmount;

		while (addAmount > 0)
		{
			addAmount--;
			currentAmount++;
			SetMoneyAmount(currentAmount);

			//加數字音效
            if (isDoubleAndPlaySE[1])
            {
                TeldatiaModuleManager.audioMoule.PlaySE(DYNAMIC_SOUND);
            }
			yield return new WaitForSeconds(delayTime);
		}

		yield break;
	}

	/// <summary>
	/// 設定場資數量
	/// </summary>
	/// <param name="amount"></param>
	private void SetMoneyAmount(int amount)
	{
		moneyAmount.text = amount.ToString();
	}
	#endregion 私有方法
}
