/*
 * Animates a UISprite fill and an optional label from a start value to start plus an increment
 * over a set time, both measured against a maximum. SetupCounting or SetupCountingAndWait arms a
 * run. Update then advances it each frame through Counting until the time is used up, which pauses
 * it again. The coroutine variant lets a caller yield until that pause.
 */
using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// 自動遞增填滿
/// </summary>
public class AutoFillAmount : MonoBehaviour 
{
    [Tooltip("填滿用的UISprite")]
    public UISprite FillSprite;
    [Tooltip("文字同步訊息")]
    public UILabel FillValue;

    int startValue = 0;
    int maxValue = 0;
    int addValue = 0;
    int finalValue = 0;
    float addTime = 0f;
    float passTime = 0f;

    /// <summary>
    /// Both flags start true, so nothing counts until Start finds a sprite and a setup call clears
    /// the pause.
    /// </summary>
    bool isSpriteError = true;
    bool isPauseCounting = true;

    void Start()
    {
        if (null == FillSprite)
        {
            FillSprite = gameObject.GetComponent<UISprite>();
        }

        if (null != FillSprite)
        {
            isSpriteError = false;
        }
    }

    void Update() 
    {
        if (IsError())
        {
            return;
        }

        Counting(Time.deltaTime);            
    }

    /// <summary>
    /// 變動數值
    /// </summary>
    /// <param name="start"></param>
    /// <param name="max"></param>
    /// <param name="addValue"></param>
    /// <param name="time"></param>
    public void SetupCounting(int start, int max, int addValue, float time)
    {
        this.startValue = start;
        this.maxValue = max;
        this.addValue = addValue;
        this.addTime = time; 
        this.finalValue = start + addValue;
        this.passTime = 0f;
        this.isPauseCounting = false;
    }

    /// <summary>
    /// 變動數值
    /// </summary>
    /// <param name="start"></param>
    /// <param name="max"></param>
    /// <param name="addValue"></param>
    /// <param name="time"></param>
    public IEnumerator SetupCountingAndWait(int start, int max, int addValue, float time)
    {
        this.startValue = start;
        this.maxValue = max;
        this.addValue = addValue;
        this.addTime = time;
        this.finalValue = start + addValue; 
        this.passTime = 0f;
        this.isPauseCounting = false;

        // If the sprite is missing, or max or time is not positive, Update will never count. The
        // wait therefore ends at once instead of looping on a pause that never comes.
        if ( IsError() )
        {
            yield break;
        }

        while (!isPauseCounting)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 數值增加中
    /// </summary>
    /// <param name="deltaTime"></param>
    void Counting(float deltaTime)
    {
        passTime += deltaTime;
        float counter = 0f;
        // Mathf.Lerp clamps passPercent to 0..1, so the last frame lands exactly on finalValue.
        // Example: start 20, add 30, max 100, time 1.5 s; at 0.75 s passPercent is 0.5, counter is
        // 35, fillAmount is 0.35 and the label reads 35/100.
        float passPercent = passTime / addTime;
        counter = Mathf.Lerp(startValue, finalValue, passPercent);
        FillSprite.fillAmount = counter / maxValue;        
        GUIModule.SetupText(FillValue, string.Format("{0}/{1}", (int)counter, maxValue));

        if (passTime >= addTime)
        {
            isPauseCounting = true;
        }
    }

    /// <summary>
    /// 是否有錯誤
    /// </summary>
    /// <returns></returns>
    bool IsError()
    {
        if (isPauseCounting || isSpriteError || 
            maxValue <= 0 || addTime <= 0f )
        {
            return true;
        }

        return false;
    }
}
