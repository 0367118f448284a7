/*
 * Plays a one-shot UI effect that counts a battle-power number from an old value to a new one
 * using digit sprites. The static open methods load and instantiate a single shared instance under
 * the UI root, then call Open on it. Open restarts the animators and starts the ShowNumberAdd
 * coroutine, which steps the shown value through SetNumberIcon, then hides the object and fires an
 * optional end callback. Destroy removes the shared instance so the next open loads it again.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戰力增加數字表演
/// </summary>
public class BattlePowerAnimation : MonoBehaviour
{
    #region Params
    #region private

    // 原本戰力
    private int prevBattlePower;

    // 要改變至的戰力
    private int newBattlePower;

    // 播放完的呼叫 Function
    private System.Action animationEndFunc;

    // 數字的圖片名稱
    private string numberIconName_0 = "ImgNumber00";
    private string numberIconName_1 = "ImgNumber01";
    private string numberIconName_2 = "ImgNumber02";
    private string numberIconName_3 = "ImgNumber03";
    private string numberIconName_4 = "ImgNumber04";
    private string numberIconName_5 = "ImgNumber05";
    private string numberIconName_6 = "ImgNumber06";
    private string numberIconName_7 = "ImgNumber07";
    private string numberIconName_8 = "ImgNumber08";
    private string numberIconName_9 = "ImgNumber09";
    #endregion

    #region SerializeField
    [SerializeField]
    private List<Animator> battlePowerAnimators = new List<Animator>();
    /// <summary>
    /// Element i shows the digit at the 10^i place, so element 0 is the ones digit.
    /// </summary>
    [SerializeField]
    private List<UISprite> numberIcons = new List<UISprite>();
    #endregion

    #endregion

    #region Static Function
    // 戰力表演物件
    private static BattlePowerAnimation inst = null;

    // 打開戰力表演
    public static void OpenBattlePowerAnimation(int prevBattlePower_, int newBattlePower_)
    {
        if(inst == null)
        {
            // Loading runs as a coroutine on the view manager, so the callback only fires once the
            // asset is ready; the copy is placed under the object named "UI Root" at unit scale
            // before opening.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("BattlePowerAnimation",
                r => {
                    GameObject modelObject = GameObject.Instantiate(r);
                    modelObject.transform.parent = GameObject.Find("UI Root").transform;
                    modelObject.transform.localScale = Vector3.one;
                    inst = modelObject.GetComponent<BattlePowerAnimation>();
                    inst.Open(prevBattlePower_, newBattlePower_); 
                }));
        }
        else
        {
            inst.Open(prevBattlePower_, newBattlePower_);
        }
    }

    // 打開戰力表演
    public static void OpenBattlePowerAnimation(int prevBattlePower_, int newBattlePower_, System.Action animEndFunc_)
    {
        if (inst == null)
        {
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("BattlePowerAnimation",
                r => {
                    GameObject modelObject = GameObject.Instantiate(r);
                    modelObject.transform.parent = GameObject.Find("UI Root").transform;
                    modelObject.transform.localScale = Vector3.one;
                    inst = modelObject.GetComponent<BattlePowerAnimation>();
                    inst.Open(prevBattlePower_, newBattlePower_, animEndFunc_);
                }));
        }
        else
        {
            inst.Open(prevBattlePower_, newBattlePower_, animEndFunc_);
        }
    }
    #endregion

    #region Local Function

    // 打開戰力表演視窗
    public void Open(int prevBattlePower_, int newBattlePower_)
    {
        // Turning the object off first stops any count still running from an earlier Open, because
        // Unity halts a deactivated object's coroutines, so two counts never write the digits at
        // once.
        gameObject.SetActive(false);
        prevBattlePower = prevBattlePower_;
        newBattlePower = newBattlePower_;
        // Cleared so a plain open never fires a callback left over from an earlier open.
        animationEndFunc = null;
        gameObject.SetActive(true);

        // 播放動畫
        for (int i = 0; i < battlePowerAnimators.Count; i++)
        {
            battlePowerAnimators[i].Play(0);
        }

        StartCoroutine(ShowNumberAdd());
    }

    // 打開戰力表演視窗
    public void Open(int prevBattlePower_, int newBattlePower_, System.Action animEndFunc_)
    {
        Open(prevBattlePower_, newBattlePower_);
        // Must come after the call above, which clears the callback; the coroutine started there
        // has not yet reached its end check, so it sees this value.
        animationEndFunc = animEndFunc_;
    }

    // 表演戰力數字增加
    private IEnumerator ShowNumberAdd()
    {
        IAudioModule audioModule_ = TeldatiaModuleManager.audioMoule;
        // Each of the five steps adds a fifth of the difference, rounded to an integer. For
        // example, 100 to 112 steps by 2.4, rounded to 2: 102, 104, 106, 108, 110.
        Single addNumberRange_ = Convert.ToSingle(newBattlePower - prevBattlePower) / 5f;
        int count_ = 0;
        while (count_ < 5)
        {
            prevBattlePower = prevBattlePower + Convert.ToInt32(addNumberRange_);
            SetNumberIcon(prevBattlePower);
            audioModule_.PlaySE("se_unlim_bingo");
            yield return new WaitForSeconds(0.02f);
            count_ += 1;
        }
        // Snaps to the exact target, covering what the rounded steps missed (110 to 112 above).
        SetNumberIcon(newBattlePower);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);

        
        if(animationEndFunc != null)
        {
            // Cleared before invoking, so a callback that reopens with a new callback does not
            // have it wiped.
            System.Action endFunc_ = animationEndFunc;
            animationEndFunc = null;
            endFunc_();
        }
        
    }

    // 摧毀 Window
    public static void Destroy()
    {
        if (inst == null)
        {
            return;
        }
        // Dropping the reference makes the next open load a fresh instance.
        DestroyImmediate(inst.gameObject);
        inst = null;
    }

    // 設定數字圖片
    private void SetNumberIcon(int value_)
    {
        for (int i = 0; i < numberIcons.Count; i++)
        {
            // Places above the value's top digit show zero, so 305 on five icons reads 0,0,3,0,5
            // from the highest place down. Zero or negative values show all zeros, and digits
            // beyond the icon count are not shown.
            if (Convert.ToInt32(Mathf.Pow(10, i)) > value_)
            {
                numberIcons[i].spriteName = GetNumberIconSpriteName(0);
            }
            else
            {
                if (i == 0)
                {
                    numberIcons[i].spriteName = GetNumberIconSpriteName((value_ % 10));
                }
                else
                {
                    numberIcons[i].spriteName = GetNumberIconSpriteName((value_ / Convert.ToInt32(Mathf.Pow(10, i))) % 10);
                }
            }
        }
    }

    // 取得 數字圖片
    string GetNumberIconSpriteName(int number_)
    {
        // Any value outside 0 to 9 falls back to the zero sprite.
        switch(number_)
        {
            case 0:
                return numberIconName_0;
            case 1:
                return numberIconName_1;
            case 2:
                return numberIconName_2;
            case 3:
                return numberIconName_3;
            case 4:
                return numberIconName_4;
            case 5:
                return numberIconName_5;
            case 6:
                return numberIconName_6;
            case 7:
                return numberIconName_7;
            case 8:
                return numberIconName_8;
            case 9:
                return numberIconName_9;
            default:
                return numberIconName_0;
        }
    }
    #endregion
}
