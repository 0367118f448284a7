/*
 * Fills one draw-history row: it shows the icon for the draw type, looks up the reward's name, and
 * writes the amount and the draw time converted to local time.
 */
using Holoville.HOTween;
using Packet;
using System.Collections.Generic;
using UnityEngine;

public class SingleKachaCourseUI : MonoBehaviour
{
    [Tooltip("轉蛋類型圖(依序為 活動、戰甲、使者、友情)")]
    [SerializeField]
    private List<UISprite> kachaTypeIcons;
    [SerializeField]
    private UILabel rewardNameText;
    [SerializeField]
    private UILabel rewardAmountText;
    [SerializeField]
    private UILabel getTimeText;

    public void SetKachaCourse(KachaCourse kachaCourse)
    {
        // Icons are indexed active, equip, partner, friend. This only switches one icon on, so the
        // others keep whatever state they already had.
        switch (kachaCourse.kachaType)
        {
            case KachaCourse.KachaTypeEnum.active:
                kachaTypeIcons[0].gameObject.SetActive(true);
                break;
            case KachaCourse.KachaTypeEnum.equip:
                kachaTypeIcons[1].gameObject.SetActive(true);
                break;
            case KachaCourse.KachaTypeEnum.partner:
                kachaTypeIcons[2].gameObject.SetActive(true);
                break;
            case KachaCourse.KachaTypeEnum.friend:
                kachaTypeIcons[3].gameObject.SetActive(true);
                break;
        }
        switch (kachaCourse.rewardType)
        {
            case KachaCourse.KachaRewardTypeEnum.itemRewardType:
                ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(kachaCourse.rewardId);
                rewardNameText.text = itemData.name;
                break;
            // A partner reward id with no partner data is looked up as an item instead, e.g. a
            // partner already converted to slices.
            case KachaCourse.KachaRewardTypeEnum.partnerRewardType:
                PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(kachaCourse.rewardId);
                if(partnerData != null)
                {
                    rewardNameText.text = partnerData.name;
                }
                else
                {
                    ItemData changePartnerData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(kachaCourse.rewardId);
                    rewardNameText.text = changePartnerData.name;
                }                
                break;
        }
        rewardAmountText.text = "x" + kachaCourse.rewardAmount;
        // Shown as year-month-day with a 24-hour time to the minute.
        getTimeText.text = TeldatiaModuleManager.timeModule.ConvertToLocalTime(kachaCourse.getTime).ToString("yyyy-MM-dd HH:mm");
    }
}
