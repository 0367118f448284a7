/*
 * Extends the draw panel with a partner model, its job icon and stars, and a strip of equipment
 * slots. After the base setup, SetKachaObject shows the current partner and fades in the first
 * page of equipment. Update adds frame time and, every three seconds, moves to the next partner
 * and the next page of equipment while pausing on long presses. Update also counts down the
 * free-draw timer. The ten-draw price is computed from a count returned by KachaSystem.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 人物展示位置的介面
/// </summary>
public class KachaObjectFriendType : KachaObjectBase
{
    /// <summary>
    /// 幾秒換一頁
    /// </summary>
    private const float CHANGE_PAGE_PER_SEC = 3f;
    /// <summary>
    /// Used both as the tween duration and as the wait before the slots are refilled, so the refill
    /// happens once the fade-out has had its full time.
    /// </summary>
    private const float EQUIPMENT_FADE_TIME = 0.5f;

    [UnityEngine.SerializeField]
    private UIWidget equipmentItemGroup;
    [UnityEngine.SerializeField]
    List<ItemObject> equipmentItemObjects;
    [UnityEngine.SerializeField]
    private UISprite jobIcon;
    [UnityEngine.SerializeField]
    private UIGrid starsParent;
    [UnityEngine.SerializeField]
    private GameObject[] stars;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform partnerRef;

    /// <summary>
    /// showPartnerDatass的指標，如果個數大於1，就會一直輪迴
    /// </summary>
    private int partnerShowIndex = 0;
    /// <summary>
    /// Index in showEquipmentDatas of the item in the first slot. It moves by the number of slots
    /// per page.
    /// </summary>
    private int equipmentShowFirstIndex = 0;

    /// <summary>
    /// 計時器，到時間就執行下一頁
    /// </summary>
    private float changePageTimer = 0;

    /// <summary>
    /// Taken from the ten button in InitUI; it stays null if the button has no such component.
    /// </summary>
    private ShowNumberBySpriteV2 showKachaTenTime;

    public override void SetKachaObject(KachaDetail newKachaDetail, KachaObject _kachaObject)
    {
        // The base call reloads the lists and resets the indices through the overridden Init, so
        // ShowModel and ShowEquipment start from the first partner and the first page.
        base.SetKachaObject(newKachaDetail, _kachaObject);
        ShowModel();
        ShowEquipment();
    }

    protected override void Init()
    {
        // base.Init runs first, so the lists are loaded before anything here could use them. The
        // resets below then make a new pool start on its first page with the timer at zero.
        base.Init();
        InitUI();
        this.partnerShowIndex = 0;
        this.equipmentShowFirstIndex = 0;
        this.changePageTimer = 0;

        isShowDetailWindow = false;
    }

    /// <summary>
    /// Alpha 0 makes the first StartEquipmentFade skip the fade-out and only fade the slots in.
    /// This runs before ShowKachaButton, so showKachaTenTime is ready for SetupTenCostCount.
    /// </summary>
    private void InitUI()
    {
        this.equipmentItemGroup.alpha = 0;
        jobIcon.enabled = false;
        starsParent.gameObject.SetActive(false);

        if (tenKachaButton != null)
        {
            showKachaTenTime = tenKachaButton.GetComponent<ShowNumberBySpriteV2>();
        }
    }

    public override void ShowModel()
    {
        // Details and camera are cleared first, so an empty list or a null entry leaves no partner
        // showing.
        ShowCharDetail(null);
        KachaSystem.KachaCameraManager.Clear(kachaDetail.kachaType);

        if (showPartnerDatas.Count <= 0) { return; }

        PartnerData pData = showPartnerDatas[partnerShowIndex];

        if (pData == null)
        {
            TeldatiaDebug.LogWarning("KachaObjectFriendType.ShowModel()：顯示的角色" +
                " 為null！Page = " + partnerShowIndex);

            return;
        }

        ShowCharDetail(pData);
        KachaSystem.KachaCameraManager.ShowPartnerModel(kachaDetail.kachaType, pData, partnerRef);
    }

    /// <summary>
    /// A null partner hides the job icon and stars. Otherwise the first initialRank stars are
    /// turned on; for example, initialRank 3 with five stars turns on stars 0 to 2.
    /// </summary>
    private void ShowCharDetail(PartnerData partnerData)
    {
        if (partnerData == null)
        {
            jobIcon.enabled = false;
            starsParent.gameObject.SetActive(false);
            return;
        }
        else
        {
            jobIcon.enabled = true;
            TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
            starsParent.gameObject.SetActive(true);
            for (int i = 0; i < this.stars.Length; i++)
            {
                this.stars[i].SetActive(i < partnerData.initialRank);
            }
            this.starsParent.Reposition();
        }
    }

    private void ShowEquipment()
    {
        // With no equipment, no coroutine starts and the group keeps the alpha 0 set in InitUI.
        if (showEquipmentDatas.Count <= 0)
        {
            return;
        }

        StartCoroutine(StartEquipmentFade());
    }

    /// <summary>
    /// Fades out if visible, waits the fade time even when nothing faded, refills the slots, then
    /// fades in. For example, with 7 items, 5 slots and a first index of 5, slots 0 and 1 get items
    /// 5 and 6, and slots 2 to 4 are closed.
    /// </summary>
    private IEnumerator StartEquipmentFade()
    {
        if (this.equipmentItemGroup.alpha > 0)
        {
            HOTween.To(this.equipmentItemGroup, EQUIPMENT_FADE_TIME, new TweenParms().Prop("alpha", 0).Ease(EaseType.EaseInQuad));
        }
        yield return new WaitForSeconds(EQUIPMENT_FADE_TIME);

        for (int i = 0; i < this.equipmentItemObjects.Count; i++)
        {
            if (i + this.equipmentShowFirstIndex >= this.showEquipmentDatas.Count)
            {
                this.equipmentItemObjects[i].Close();
            }
            else
            {
                this.equipmentItemObjects[i].SetItem(this.showEquipmentDatas[i + this.equipmentShowFirstIndex], 1);
                this.equipmentItemObjects[i].AddLongPressListener(OnEquipmentLongPress);
            }
        }

        if (this.equipmentItemGroup.alpha < 1)
        {
            HOTween.To(this.equipmentItemGroup, EQUIPMENT_FADE_TIME, new TweenParms().Prop("alpha", 1).Ease(EaseType.EaseOutQuad));
        }
    }

    protected override void SetupTenCostCount()
    {
        if (tenKachaNoSaleActivity != null) { tenKachaNoSaleActivity.SetActive(true); }
        if (tenKachaWithSaleActivity != null) { tenKachaWithSaleActivity.SetActive(false); }

        // tenCount comes from KachaSystem for this singleCost. A count of 10 or more shows
        // tenCost; a lower count shows tenCount times singleCost, so 4 with singleCost 100 shows
        // 400.
        int tenCount = KachaSystem.Inst.GetFriendTenCount(kachaDetail.singleCost);

        if (tenCount >= 10)
        {
            if (tenKachaRequireAmount != null)
            {
                tenKachaRequireAmount.text = String.Format("[000000]{0}[-]", kachaDetail.tenCost.ToString());
            }
        }
        else
        {
            if (tenKachaRequireAmount != null)
            {
                tenKachaRequireAmount.text = String.Format("[000000]{0}[-]", (tenCount * kachaDetail.singleCost).ToString());
            }
        }

        if (showKachaTenTime != null)
        {
            showKachaTenTime.SetupValue(tenCount, false);
        }
    }


    /// <summary>
    /// Does nothing until SetKachaObject has run, and stops both paging and the countdown while an
    /// equipment slot is held.
    /// </summary>
    void Update()
    {
        if (this.kachaDetail == null)
        {
            return;
        }
        //有開啟抽池介紹時，不換頁
        if (isShowDetailWindow) { return; }

        changePageTimer += Time.deltaTime;

        if (changePageTimer >= CHANGE_PAGE_PER_SEC)
        {
            // Partners rotate only when there are two or more. Equipment rotates only when there
            // are more items than slots, so a single page is never refaded.
            if (this.showPartnerDatas != null && this.showPartnerDatas.Count > 1)
            {
                NextPartner();
            }
            if (this.showEquipmentDatas != null && this.showEquipmentDatas.Count > this.equipmentItemObjects.Count)
            {
                NextEquipment();
            }

            this.changePageTimer = 0;
        }

        //計算下次免費時間
        if (this.nextFreeTime.gameObject.activeInHierarchy)
        {
            TimeSpan time = this.kachaDetail.NextFreeTime - TeldatiaModuleManager.timeModule.Now;

            if (time.TotalMilliseconds <= 0)
            {
                // Once the free time has passed, the whole panel is rebuilt, which switches the
                // single button to the free state.
                ShowKachaButton();
            }
            else
            {
                var hours = time.Days * 24 + time.Hours;
                // Hours include whole days and the parts are not zero-padded, so 1 day 2 hours 5
                // minutes 9 seconds shows as 26:5:9.
                GUIModule.SetupText(this.nextFreeTime, string.Format("{0}:{1}:{2}", hours, time.Minutes, time.Seconds));
            }
        }
    }

    private void NextPartner()
    {
        // Wraps to the start after the last partner; with 3 partners the order is 0, 1, 2, 0.
        if (this.partnerShowIndex == this.showPartnerDatas.Count - 1)
        {
            this.partnerShowIndex = 0;
        }
        else
        {
            this.partnerShowIndex++;
        }

        ShowModel();
    }

    private void NextEquipment()
    {
        // Moves one page; with 12 items and 5 slots the first index goes 0, 5, 10 and then back to
        // 0.
        this.equipmentShowFirstIndex += this.equipmentItemObjects.Count;
        if (this.equipmentShowFirstIndex >= this.showEquipmentDatas.Count)
        {
            this.equipmentShowFirstIndex = 0;
        }
        ShowEquipment();
    }

    /// <summary>
    /// The long-press callback passes true while a slot is held and false on release, so paging
    /// pauses only while the slot is pressed.
    /// </summary>
    private void OnEquipmentLongPress(GameObject button, bool isPress)
    {
        isShowDetailWindow = isPress;
    }
}
