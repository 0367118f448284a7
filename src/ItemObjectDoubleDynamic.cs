/*
 * Extends the item slot with a second amount label that counts up when the reward is doubled and
 * drops back when doubling is undone. StartDynamicDouble doubles or halves the multiplier, then
 * runs DynamicAdd, which steps the shown amount toward itemAmount times multiple over about half a
 * second. Both coroutines are stopped before each new run and on Init. Once the count settles,
 * CheckBagItemAmount replaces the labels with a full marker if the bag already holds the item's
 * limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 物品顯示圖示 (需包含飾品圖檔/碎片符號) 帶物品數量
/// </summary>
public class ItemObjectDoubleDynamic : ItemObjectBase {
    protected const float DYNAMIC_SEC = 0.5f;
    protected const string DYNAMIC_SOUND = "Swipe";

    [SerializeField]
    protected UILabel itemDoubleAmountText;
    [SerializeField]
    GameObject itemDoubleObject;
    int currentDoubleAmount;
    protected int multiple;
    Coroutine dynamicDoubleCoroutine, dynamicAddCoroutine;

    /// <summary>
    /// Resets the multiplier and stops any running count-up before the base reset, which the base
    /// setters reach through this override.
    /// </summary>
    protected override void Init() {
        multiple = 1;
        currentDoubleAmount = 0;
        itemDoubleAmountText.enabled = false;
        StopDynamicDouble();
        StopDynamicAdd();
        itemDoubleObject.SetActive(false);
        base.Init();
    }

    /// <summary>
    /// Primes the doubled label and the counter with the plain amount, so a later count-up starts
    /// from it.
    /// </summary>
    public override void SetItem(ItemData _itemData, int _itemAmount) {
        base.SetItem(_itemData, _itemAmount);
        if (_itemData == null) {
            return;
        }
        SetItemDoubleAmountText(_itemAmount);
        currentDoubleAmount = _itemAmount;
    }

    public IEnumerator StartDynamicDouble(bool isDouble, bool isPlaySE = false, bool isLucky = false) {
        StopDynamicDouble();
        StopDynamicAdd();
        dynamicDoubleCoroutine = StartCoroutine(DynamicDouble(isDouble, isPlaySE, isLucky));
        yield return dynamicDoubleCoroutine;
    }

    void StopDynamicDouble() {
        if (dynamicDoubleCoroutine != null) {
            StopCoroutine(dynamicDoubleCoroutine);
            dynamicDoubleCoroutine = null;
        }
    }

    /// <summary>
    /// Example: itemAmount 3 and multiple 1. Doubling sets multiple to 2, so addAmount is 6 minus 3
    /// and the label counts 4, 5, 6. Halving back to 1 skips the animation and resets the counter
    /// to 3. A lucky run keeps the 2x icon hidden.
    /// </summary>
    IEnumerator DynamicDouble(bool isDouble, bool isPlaySE, bool isLucky) {
        //開啟 2 倍 icon
        itemDoubleObject.SetActive(isDouble && !isLucky);
        //加倍
        multiple = isDouble ? multiple * 2 : Mathf.Max(1, multiple / 2);
        if (multiple <= 1) {
            currentDoubleAmount = itemAmount;
            if (ItemData != null) {
                CheckBagItemAmount(ItemData, currentDoubleAmount, isDouble);
            }
            yield break;
        }
        // Measured from currentDoubleAmount, so a count-up stopped partway resumes from the value
        // it reached.
        int addAmount = itemAmount * multiple - currentDoubleAmount;

        yield return StartCoroutine(StartDynamicAdd(addAmount, isPlaySE));
        if (ItemData != null) {
            CheckBagItemAmount(ItemData, currentDoubleAmount, isDouble);
        }
        yield return null;
    }

    public IEnumerator StartDynamicAdd(int addAmount, bool isPlaySE) {
        StopDynamicAdd();
        dynamicAddCoroutine = StartCoroutine(DynamicAdd(addAmount, isPlaySE));
        yield return dynamicAddCoroutine;
    }

    void StopDynamicAdd() {
        if (dynamicAddCoroutine != null) {
            StopCoroutine(dynamicAddCoroutine);
            dynamicAddCoroutine = null;
        }
    }

    IEnumerator DynamicAdd(int addAmount, bool isPlaySE) {
        itemAmountText.enabled = false;
        itemDoubleAmountText.enabled = true;
        // No positive step count means the target is already reached or passed, so the label jumps
        // straight to itemAmount times multiple.
        if (addAmount <= 0) {
            currentDoubleAmount = itemAmount * multiple;
            SetItemDoubleAmountText(itemAmount * multiple);
            yield break;
        }
        // Each step waits DYNAMIC_SEC divided by the step count, so the whole count-up lasts about
        // half a second whether it adds 3 or 30.
        float dynamicAddTime = DYNAMIC_SEC / addAmount;
        while (addAmount > 0) {
            addAmount--;
            currentDoubleAmount++;
            SetItemDoubleAmountText(currentDoubleAmount);
            if (isPlaySE) {
                TeldatiaModuleManager.audioMoule.PlaySE(DYNAMIC_SOUND);
            }
            yield return new WaitForSeconds(dynamicAddTime);
        }
        yield break;
    }

    protected virtual void SetItemDoubleAmountText(int _amount) {
        itemDoubleAmountText.text = _amount.ToString();
    }

    /// <summary>
    /// Reads the bag's current amount for the item. At or above its limit, both amount labels hide
    /// behind the full marker; otherwise the doubled or plain label shows, depending on isDouble.
    /// </summary>
    void CheckBagItemAmount(ItemData _itemData, int _itemAmount, bool isDouble) {
        var amount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(_itemData.id).amount;
        Debug.Log(_itemData.name + "_數量_" + amount + "/" + _itemData.limit);
        if (amount >= _itemData.limit) {
            itemDoubleAmountText.enabled = false;
            itemAmountText.enabled = false;
            itemAmountFull.SetActive(true);
        } else {
            itemDoubleAmountText.enabled = isDouble;
            itemAmountText.enabled = !isDouble;
            SetItemAmountText();
        }
    }
}
