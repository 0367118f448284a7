/*
 * Shows a small badge with a count or text on a button, optionally with alpha and scale tweens.
 * The instance methods set the label and restart the tweens. The static helper creates the badge
 * from the "RemindObject" asset when none exists yet, updates an existing one, or hides it, and
 * reports the instance through endFunc.
 */
using System;
using UnityEngine;

/// <summary>
/// 按鈕物件簡易提示物件 + 消失較快效能
/// </summary>
public class RemindObject : MonoBehaviour {

    [SerializeField]
    UILabel countText;
    [SerializeField]
    TweenAlpha tweenAlpha;
    [SerializeField]
    TweenScale tweenScale;

    /// <summary>
    /// 開啟提示物件
    /// </summary>
    /// <param name="count">次數</param>
    /// <param name="isDynamic">是否動態</param>
    public void ShowRemind(int count, bool isDynamic) {
        // Zero or negative counts hide the badge instead of showing a number.
        if (count <= 0) {
            Close();
            return;
        }
        ShowRemind(count.ToString(), isDynamic);
    }

    /// <summary>
    /// 開啟提示物件
    /// </summary>
    /// <param name="text">字</param>
    /// <param name="isDynamic">是否動態</param>
    public void ShowRemind(string text, bool isDynamic = false) {
        // Deactivating before reactivating makes Unity run the components' OnDisable and OnEnable
        // again, even when the badge was already shown.
        gameObject.SetActive(false);
        countText.text = text;
        gameObject.SetActive(true);
        SetDynamic(isDynamic);
    }

    void SetDynamic(bool isDynamic) {
        // Both tweens restart from their beginning and run only in dynamic mode.
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        tweenAlpha.enabled = tweenScale.enabled = isDynamic;
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    //--------------------
    //static method
    //--------------------
    /// <summary>
    /// 初始化物件扣開關，和設定其字串和動態
    /// </summary>
    /// <param name="remindObject"></param>
    /// <param name="isShow"></param>
    /// <param name="text"></param>
    /// <param name="isDynamic"></param>
    /// <param name="parent"></param>
    /// <param name="localPocition"></param>
    /// <param name="endFunc"></param>
    public static void CheckAndSetupRemindObject(RemindObject remindObject, bool isShow, string text, bool isDynamic,
        Transform parent, Vector3 localPocition, Action<RemindObject> endFunc) {

        Action<RemindObject> finish = (remind) => {
            if (endFunc != null) {
                endFunc(remind);
            }
        };
        //顯示
        if (isShow) {
            //產生物件
            if (remindObject == null) {
                // The badge is loaded and built asynchronously, so endFunc runs later with the new
                // instance, which the caller can keep and pass back next time. If the prefab is
                // missing, endFunc never runs.
                ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(
            "RemindObject", (GameObject prefab) => {
                if (prefab == null) {
                    return;
                }
                var remind = CreateUtils.CreateByPrefab(prefab, parent, localPocition).GetComponent<RemindObject>();
                remind.ShowRemind(text, isDynamic);
                finish(remind);

            }));
            } else {
                remindObject.ShowRemind(text, isDynamic);
                finish(remindObject);
            }
        } else {
            // Hiding with no badge does nothing and skips endFunc.
            if (remindObject != null) {
                remindObject.Close();
                finish(remindObject);
            }
        }
    }

}
