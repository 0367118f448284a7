/*
 * Controls one ability line in the refine window. SetAbility shows the ability name with "+value",
 * tinted by ability level, and, when a max label exists, the highest random value that ability can
 * reach on the current treasure. SetAbilityOnly shows only the name and value. SetLockStatus
 * switches the optional lock button between hidden, open and locked sprites. A click on the lock
 * button passes lockIndex to TreasureRefineWindow, which sends the lock request.
 * PlayRefineAnimator flashes the refine effect for 0.3 s.
 */
using System.Collections;
using UnityEngine;

public class TreasureAbilityController : MonoBehaviour
{
    /// <summary>
    /// Close hides the button, Unlock shows it with the black sprite, and Lock shows it with the
    /// locked sprite.
    /// </summary>
    public enum LockStatus
    {
        Close,
        Unlock,
        Lock
    }

    [SerializeField]
    UISprite lockButtonIcon;
    [SerializeField]
    UIButton lockButton;
    [SerializeField]
    UILabel ability;
    [SerializeField]
    UILabel maxValue;
    [SerializeField]
    GameObject refineAnimator;
    /// <summary>
    /// Set in the inspector; it must be above 0 for a click to send anything.
    /// </summary>
    [SerializeField]
    int lockIndex = -1;
    [SerializeField]
    TreasureRefineWindow treasureRefineWindow;
    string upArrowName = "ImgArrow_up";
    string downArrowName = "ImgArrow_Down";

    public int LOCK_INDEX
    {
        get
        {
            return lockIndex;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Lines without a lock button skip the handler.
        if (lockButton != null)
        {
            EventDelegate.Add(lockButton.onClick, OnLockButtonClickedToDo);
        }
    }

    public void SetAbility(int treasureSId_, int abilityType_, int abilityValue_, int abilityLv_)
    {
        // A type of 0 or below marks an empty line: the labels are cleared and nothing is looked
        // up.
        if (abilityType_ <= 0)
        {
            ability.text = string.Empty;
            if (maxValue != null)
            {
                maxValue.text = string.Empty;
            }
            return;
        }        
        string abilityTypeName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType_);
        // Example: "Name +12"; the color comes from abilityLv_.
        ability.text = abilityTypeName + " +" + abilityValue_;
        ability.color = TeldatiaModuleManager.dataModule.treasureService.GetTreasureAbilityColor(abilityLv_);
        if (maxValue != null)
        {            
            // The max value is read from the detail of the owned treasure found by serial id.
            Packet.Treasure currentTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(treasureSId_);
            maxValue.text = "Max:" + TeldatiaModuleManager.dataModule.treasureService.GetRandomAbilityMaxValue(abilityType_, currentTreasure.detail);
        }
    }

    /// <summary>
    /// 只設定屬性名稱和數值，常用於武器多屬性
    /// </summary>
    /// <param name="abilityType_"></param>
    /// <param name="abilityValue_"></param>
    public void SetAbilityOnly(int abilityType_, int abilityValue_)
    {
        // Unlike SetAbility, this leaves the color and the max label as they were.
        if (abilityType_ <= 0)
        {
            ability.text = string.Empty;            
            return;
        }
        string abilityTypeName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType_);
        ability.text = abilityTypeName + " +" + abilityValue_;
    }

    public void ClearContent()
    {
        ability.text = string.Empty;
        if (maxValue != null)
        {
            maxValue.text = string.Empty;
        }
    }

    public void SetLockStatus(LockStatus lockStatus_)
    {
        // Without a lock button this call does nothing, so any line can call it.
        if (lockButton == null)
        {
            return;
        }
        switch (lockStatus_)
        {
            // Close and Unlock use the same sprites and differ only in whether the button is
            // visible.
            case LockStatus.Close:
                lockButton.gameObject.SetActive(false);
                lockButtonIcon.spriteName = "ImgLock_black";
                lockButton.normalSprite = "ImgLock_black";
                lockButton.hoverSprite = "ImgLock_black";
                lockButton.pressedSprite = "ImgLock_black";
                lockButton.disabledSprite = "ImgLock_black";
                break;
            case LockStatus.Unlock:
                lockButton.gameObject.SetActive(true);
                lockButtonIcon.spriteName = "ImgLock_black";
                lockButton.normalSprite = "ImgLock_black";
                lockButton.hoverSprite = "ImgLock_black";
                lockButton.pressedSprite = "ImgLock_black";
                lockButton.disabledSprite = "ImgLock_black";
                break;
            case LockStatus.Lock:
                lockButton.gameObject.SetActive(true);
                lockButtonIcon.spriteName = "ImgLock";
                lockButton.normalSprite = "ImgLock";
                lockButton.hoverSprite = "ImgLock";
                lockButton.pressedSprite = "ImgLock";
                lockButton.disabledSprite = "ImgLock";
                break;
            default:
                break;
        }
    }

    public void PlayRefineAnimator()
    {
        StopCoroutine(WaitRefineAnimator());
        StartCoroutine(WaitRefineAnimator());
    }

    /// <summary>
    /// Shows the effect object, waits 0.3 s, then hides it again.
    /// </summary>
    IEnumerator WaitRefineAnimator()
    {
        refineAnimator.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        refineAnimator.gameObject.SetActive(false);
    }

    void OnLockButtonClickedToDo()
    {
        // An unconfigured index only logs, and no packet is sent.
        if (lockIndex <= 0)
        {
            TeldatiaDebug.Log("未設定LockIndex");
            return;
        }
        treasureRefineWindow.SendLockAbilityPacket(lockIndex);
    }
}
