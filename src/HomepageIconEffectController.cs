/*
 * Shows or hides a home-page icon's highlight each time the object is enabled. OnEnable picks a
 * check by EffectType and asks the achievement service for DailyActivity or VipActivity. It then
 * toggles the light ring and plays either the tip or the empty animator state.
 */
using Packet;
using UnityEngine;

public class HomepageIconEffectController : MonoBehaviour 
{
    
    public enum HomeIconEffectType
    {
        None = 0,
        DailyActivity,          //每日活動
        VipActivity,            //vip活動
    }

    /// <summary>
    /// 特效開啟的樣式
    /// </summary>
    [Tooltip("設定的系統類型")]
    public HomeIconEffectType EffectType;

    /// <summary>
    ///  特效的外環光圈物件
    /// </summary>
    [Tooltip("外環光圈")]
    public GameObject EffectLight;

    /// <summary>
    /// 特效動畫
    /// </summary>
    [Tooltip("特效")]
    public Animator EffectAnim;

    /// <summary>
    /// 特效的StateName
    /// </summary>
    [Tooltip("特效名稱")]
    public string AnimStateName = "AnimaSystemTip";

    /// <summary>
    /// 空特效
    /// </summary>
    [Tooltip("無特效名稱")]
    public string EmptyStateName = "EmptyState";

    public void OnEnable()
    {
        bool isActive = false;
        // Evaluated only on enable, so a change while the object is active shows only after it is
        // disabled and enabled again.
        switch (EffectType)
        {
            case HomeIconEffectType.None:
                isActive = CheckNone();
                break;
            case HomeIconEffectType.DailyActivity:
                isActive = CheckDailyActivity();
                break;
            case HomeIconEffectType.VipActivity:
                isActive = CheckVipActivity();
                break;
        }

        if (EffectLight != null)
        {
            EffectLight.SetActive(isActive);
        }
        if (EffectAnim != null)
        {
            // Playing the empty state replaces a running tip animation rather than leaving it to
            // continue.
            if (isActive)
                EffectAnim.Play(AnimStateName);
            else
                EffectAnim.Play(EmptyStateName);
        }

    }

    bool CheckNone()
    {
        return false;
    }

    bool CheckDailyActivity()
    {
        return TeldatiaModuleManager.dataModule.achievementService.CheckHomepageAchievementState();
    }

    bool CheckVipActivity()
    {
        return TeldatiaModuleManager.dataModule.achievementService.CheckHomepageVipHint();
    }
}
