/*
 * Turns two ability snapshots into floating "+N" popups, one per ability whose value rose, and
 * then either hands off to BattlePowerAnimation or runs a caller's end callback. The public Open
 * methods compute the increases and store the battle-power pair and callback in fields of a lazily
 * created single instance. Open then starts LoadAndCreateObject on ViewManager, because this plain
 * class cannot run coroutines itself. The coroutine loads the prefab, spawns popups under "UI
 * Root" 0.25 s apart, and reads the stored fields at the end. Close and Destory only raise
 * stopImmediate; the coroutine checks it before each popup and before the end step, and then calls
 * Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class AbilityUpgradeAnimationController
{
    //Singeton
    private static AbilityUpgradeAnimationController inst = null;
    /// <summary>
    /// Created on first access and reused until Destory sets the field back to null, after which
    /// the next access builds a new instance.
    /// </summary>
    public static AbilityUpgradeAnimationController Inst
    {
        get
        {
            if ( inst == null )
            {
                inst = new AbilityUpgradeAnimationController();
            }
            return inst;
        }
    }

    /// <summary>
    /// Raised by Close or Destory and cleared by Open and Reset. Once raised, the running coroutine
    /// stops at its next check.
    /// </summary>
    private bool stopImmediate;
    /// <summary>
    /// Set only by the overload that takes a callback. It is cleared when it is used, when it is
    /// passed to BattlePowerAnimation, or by Reset.
    /// </summary>
    private Action animationEndFunc;
    /// <summary>
    /// Set only when the battle-power overload finds at least one increase. The coroutine clears it
    /// when it reaches the end step.
    /// </summary>
    private bool isShowBattlePowerAnimation;
    private int prevBattlePower;
    private int newBattlePower;
    /// <summary>
    /// Holds only the latest spawned popup, because each loop pass overwrites it.
    /// </summary>
    private GameObject animationControllerObject;

    /// <summary>
    /// Both dictionaries map ability type to value. An ability new in the second set counts its
    /// full value, and a rise counts the difference. For example, prev {1:10}, new {1:15, 2:3}
    /// gives {1:5, 2:3}. Abilities that are unchanged, lower, or missing from the new set are
    /// skipped.
    /// </summary>
    public void OpenAbilityUpgradeAnimation(Dictionary<int, int> prevPartnerAbilities_, Dictionary<int, int> newPartnerAbilities_)
    {
        Dictionary<int, int> abilityTypeToIncreaseValue_ = new Dictionary<int, int>(); 
        foreach (int abilityType_ in newPartnerAbilities_.Keys)
        {
            if(!prevPartnerAbilities_.ContainsKey(abilityType_))
            {
                abilityTypeToIncreaseValue_.Add(abilityType_, newPartnerAbilities_[abilityType_]);
                continue;
            }
            
            if (newPartnerAbilities_[abilityType_] > prevPartnerAbilities_[abilityType_])
            {
                int increaseValue_ = newPartnerAbilities_[abilityType_] - prevPartnerAbilities_[abilityType_];
                abilityTypeToIncreaseValue_.Add(abilityType_, increaseValue_);
            }
        }
        
        // With no increase nothing starts and no callback is run, unlike the battle-power
        // overload.
        if (abilityTypeToIncreaseValue_.Count <= 0 )
        {
            return;
        }

        Open(abilityTypeToIncreaseValue_);
    }

    public void OpenAbilityUpgradeAnimationWithBattlePower(Dictionary<int, int> prevPartnerAbilities_, Dictionary<int, int> newPartnerAbilities_, int prevBattlePower_, int newBattlePower_)
    {
        Dictionary<int, int> abilityTypeToIncreaseValue_ = new Dictionary<int, int>();
        foreach (int abilityType_ in newPartnerAbilities_.Keys)
        {
            if (!prevPartnerAbilities_.ContainsKey(abilityType_))
            {
                abilityTypeToIncreaseValue_.Add(abilityType_, newPartnerAbilities_[abilityType_]);
                continue;
            }

            if (newPartnerAbilities_[abilityType_] > prevPartnerAbilities_[abilityType_])
            {
                int increaseValue_ = newPartnerAbilities_[abilityType_] - prevPartnerAbilities_[abilityType_];
                abilityTypeToIncreaseValue_.Add(abilityType_, increaseValue_);
            }
        }

        // Even with nothing to show, the end callback still runs. The field is cleared before the
        // call, so a callback that starts another animation and stores a new callback does not
        // have it wiped.
        if (abilityTypeToIncreaseValue_.Count <= 0)
        {
            if (animationEndFunc != null)
            {
                Action endFunc_ = animationEndFunc;
                animationEndFunc = null;
                endFunc_();
            }
            return;
        }

        // Stored in fields so the coroutine can read them once every popup has been shown.
        isShowBattlePowerAnimation = true;
        prevBattlePower = prevBattlePower_;
        newBattlePower = newBattlePower_;
        Open(abilityTypeToIncreaseValue_);
    }

    /// <summary>
    /// The callback goes into shared state, so a second call before the first run ends replaces the
    /// pending callback.
    /// </summary>
    public void OpenAbilityUpgradeAnimationWithBattlePower(Dictionary<int,int> prevPartnerAbilities_, Dictionary<int, int> newPartnerAbilities_, int prevBattlePower_, int newBattlePower_, Action animEndFunc_)
    {
        animationEndFunc = animEndFunc_;
        OpenAbilityUpgradeAnimationWithBattlePower(prevPartnerAbilities_, newPartnerAbilities_, prevBattlePower_, newBattlePower_);
    }

    private void Open(Dictionary<int, int> abilityTypeToIncreaseValue_)
    {
        // Clears a stop request left over from an earlier Close, so that request cannot cancel
        // this new run.
        stopImmediate = false;
        ViewManager.Inst.StartCoroutine(LoadAndCreateObject(abilityTypeToIncreaseValue_));
    }

    private IEnumerator LoadAndCreateObject(Dictionary<int, int> abilityTypeToIncreaseValue_)
    {
        GameObject tempAbilityUpgradeObject_ = null;
        // Waits for the asset load; the lambda copies the loaded prefab into the local.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>("AbilityUpgradeAnimation", (obj_) => { tempAbilityUpgradeObject_ = obj_; }));
        // A failed load ends the run silently, and any stored callback and battle-power values
        // stay in the fields.
        if (tempAbilityUpgradeObject_ == null)
        {
            yield break;
        }

        IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
        GameObject uiRoot_ = GameObject.Find("UI Root");

        // Popups follow the dictionary's enumeration order.
        foreach (int abilityType_ in abilityTypeToIncreaseValue_.Keys)
        {
            // Checked before every spawn, so a Close during a 0.25 s wait stops further popups.
            // Reset also drops the pending callback, so it is never run.
            if (stopImmediate)
            {
                Reset();
                yield break;
            }
            animationControllerObject =  UnityEngine.Object.Instantiate(tempAbilityUpgradeObject_);
            // Parented under UI Root, then scale and position are reset so the popup sits at the
            // root's centre at unit size.
            animationControllerObject.transform.parent = uiRoot_.transform;
            animationControllerObject.transform.localScale = Vector3.one;
            animationControllerObject.transform.localPosition = new Vector3(0f,0f,0f);
            
            HurtText hurtText_ = animationControllerObject.GetComponent<HurtText>();
            if (hurtText_ != null)
            {
                // Produces text such as the ability's name followed by " +5".
                hurtText_.digits[0].text = partnerService_.GetPartnerAbilityTypeName(abilityType_) + " +" + abilityTypeToIncreaseValue_[abilityType_];
            }
            yield return new WaitForSeconds(0.25f);
        }

        // Battle-power mode first waits 0.5 s and then plays the battle-power animation. The
        // callback is handed to that animation, which takes over the end of the sequence.
        if (isShowBattlePowerAnimation)
        {
            isShowBattlePowerAnimation = false;
            // When battle power did not change, the end callback is called directly.
            if (newBattlePower != prevBattlePower)
            {
                yield return new WaitForSeconds(0.5f);
                if (stopImmediate)
                {
                    Reset();
                    yield break;
                }

                // The callback is passed on and cleared here, so BattlePowerAnimation, not this
                // class, is what calls it.
                if (animationEndFunc != null)
                {
                    BattlePowerAnimation.OpenBattlePowerAnimation(prevBattlePower, newBattlePower, animationEndFunc);
                    animationEndFunc = null;
                }
                else
                {
                    BattlePowerAnimation.OpenBattlePowerAnimation(prevBattlePower, newBattlePower);
                }
            }
            else
            {
                if (stopImmediate)
                {
                    Reset();
                    yield break;
                }

                if (animationEndFunc != null)
                {
                    // No battle-power animation follows, so the callback runs here.
                    animationEndFunc();
                    animationEndFunc = null;
                }
            }
        }
        else
        {
            if (stopImmediate)
            {
                Reset();
                yield break;
            }
            
            if (animationEndFunc != null)
            {
                animationEndFunc();
                animationEndFunc = null;
            }
        }
    }

    /// <summary>
    /// Only raises the flag; popups that are already spawned stay, and the stop takes effect at the
    /// coroutine's next check.
    /// </summary>
    public void Close()
    {
        stopImmediate = true;
    }

    /// <summary>
    /// Tears down BattlePowerAnimation and drops the singleton. A coroutine still running on the
    /// old instance sees stopImmediate and resets itself.
    /// </summary>
    public void Destory()
    {
        BattlePowerAnimation.Destroy();
        if (inst == null)
        {
            return;
        }
        stopImmediate = true;
        inst = null;
    }

    /// <summary>
    /// Reached only on the stop paths; it returns every shared field to its default.
    /// </summary>
    private void Reset()
    {
        stopImmediate = false;
        animationEndFunc = null;
        isShowBattlePowerAnimation = false;
        prevBattlePower = 0;
        newBattlePower = 0;
    }
}
