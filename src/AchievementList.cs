using UnityEngine;
using Packet;

/// <summary>
/// Row of the achievement view's wrap list: shows an AchievementData (daily, lifelong or
/// commander tab) with its AchievementScrollItem, or a VIPAchievementData with its VIPScrollItem.
/// </summary>
public class AchievementList : TeldatiaWrapItem
{
    /// <summary>
    /// Tabs of the achievement view: 0 daily, 1 lifelong, 2 commander, and the VIP rewards.
    /// </summary>
    public static class AchievementTypeEnum
    {
        public const int EVERY_DAY = 0;
        public const int LIFELONG = 1;
        public const int HEADS = 2;
        public const int VIP = 3;
    }

    [HideInInspector]
    public AchievementView mainView;

    [SerializeField] private AchievementScrollItem achievementItem;
    [SerializeField] private VIPScrollItem vipItem;

    protected override void SetItem(object _data)
    {
        if (mainView == null)
        {
            mainView = AchievementView.Instance;
        }

        VIPAchievementData vipData = _data as VIPAchievementData;
        AchievementData achievementData = _data as AchievementData;

        if (vipItem != null)
        {
            vipItem.gameObject.SetActive(vipData != null);
            if (vipData != null)
            {
                vipItem.AchView = mainView;
                vipItem.SetItem(vipData);
            }
        }

        if (achievementItem != null)
        {
            achievementItem.gameObject.SetActive(achievementData != null);
            if (achievementData != null)
            {
                achievementItem.AchView = mainView;
                achievementItem.SetItem(achievementData);
            }
        }
    }
}
