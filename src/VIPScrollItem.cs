/*
 * Renders one row of daily VIP or monthly-card rewards and requests its claim.
 * SetItem(VIPAchievementData) stores the data and branches on its Type to ShowVIP or
 * ShowMonthCard. Each of these loads the matching reward table row by achievement id and fills
 * five reward slots through SetItem(ItemData, int, int). It then sets the progress text and
 * toggles the buttons by claim state. Nothing is drawn when AchView is unassigned or no row
 * matches.
 */
using System.Linq;
using Packet;
using UnityEngine;

public class VIPScrollItem : MonoBehaviour
{
    //2018.01.30 增加特效和音效需求
    public AchievementView AchView;

    private VIPAchievementData vipData;
    /// <summary>
    /// Holds a fresh AchievementData until SetItem replaces it, so AskVIPReward called before
    /// SetItem reads that default's type.
    /// </summary>
    private AchievementData thisData = new AchievementData();
    public UILabel titleText;
    public UITexture[] itemIcon;
    public UILabel[] itemAmount;
    public UISprite[] slicIcon;
    public UILabel progressValue;
    public GameObject buttonFinish;
    public GameObject buttonUnFinish;
    public GameObject finish;
    public GameObject hint;
    /// <summary>
    /// Values match data.Type: 0 for VIP, 1 for monthly card; any other value draws nothing.
    /// </summary>
    enum VIPType
    {
        vip = 0,
        monthCard,
    }

    public void SetItem(VIPAchievementData data)
    {
        // Without AchView no icon can be set, so the row is left untouched.
        if (AchView == null)
            return;
        thisData = data.AchievementData;
        vipData = data;
        if (data.Type == (int)VIPType.vip)
        {
            ShowVIP();
        }
        else if (data.Type == (int)VIPType.monthCard)
        {
            ShowMonthCard();
        }
    }


    void ShowVIP()
    {
        VipDailyRewardData showOne = TeldatiaModuleManager.dataModule.LoadSourceData<VipDailyRewardData>().FirstOrDefault(x => x.id == thisData.id);
        if (showOne == null)
            return;
        titleText.text = showOne.title;
        // Slots 0 to 4 take bonus_1 to bonus_5, so itemIcon, itemAmount and slicIcon need at least
        // five entries.
        SetItem(showOne.bonus_1, showOne.bonusAmount_1, 0);
        SetItem(showOne.bonus_2, showOne.bonusAmount_2, 1);
        SetItem(showOne.bonus_3, showOne.bonusAmount_3, 2);
        SetItem(showOne.bonus_4, showOne.bonusAmount_4, 3);
        SetItem(showOne.bonus_5, showOne.bonusAmount_5, 4);

        // Finds the VIP level whose daily item is this reward and shows its class name as the
        // progress text; levels without a daily item are skipped before ids are compared.
        VipData rewardVipData = TeldatiaModuleManager.dataModule.LoadSourceData<VipData>().Where(x => x.dailyItem != null).FirstOrDefault(x => x.dailyItem.id == thisData.id);
        if (rewardVipData != null)
        {
            progressValue.text = rewardVipData.className;
        }
        else
        {
            progressValue.text = string.Empty;
        }
        // One of NotReach, Receive or Received is expected; the hint accompanies the claim button.
        buttonUnFinish.SetActive(thisData.type == (int)VIPScrollItemType.NotReach);
        buttonFinish.SetActive(thisData.type == (int)VIPScrollItemType.Receive);
        hint.SetActive(thisData.type == (int)VIPScrollItemType.Receive);
        finish.SetActive(thisData.type == (int)VIPScrollItemType.Received);
    }
    void ShowMonthCard()
    {
        MonthlyCardDailyRewardData showOne = TeldatiaModuleManager.dataModule.LoadSourceData<MonthlyCardDailyRewardData>().FirstOrDefault(x => x.id == thisData.id);
        if (showOne == null)
            return;
        titleText.text = showOne.title;
        SetItem(showOne.bonus_1, showOne.bonusAmount_1, 0);
        SetItem(showOne.bonus_2, showOne.bonusAmount_2, 1);
        SetItem(showOne.bonus_3, showOne.bonusAmount_3, 2);
        SetItem(showOne.bonus_4, showOne.bonusAmount_4, 3);
        SetItem(showOne.bonus_5, showOne.bonusAmount_5, 4);

        string textCanGet = TeldatiaModuleManager.dataModule.GetGameText("MONTHLY_CARD_ACTIVE_TIME");
        string textNotCanGet = TeldatiaModuleManager.dataModule.GetGameText("MONTHLY_CARD_INACTIVE");
        // A non-zero progress is formatted into the active text, for example progress 12 fills {0}
        // with 12; zero shows the inactive text.
        string text = thisData.progress != 0 ? string.Format(textCanGet, thisData.progress) : textNotCanGet;

        progressValue.text = text;
        buttonUnFinish.SetActive(thisData.type == (int)VIPScrollItemType.NotReach);
        buttonFinish.SetActive(thisData.type == (int)VIPScrollItemType.Receive);
        hint.SetActive(thisData.type == (int)VIPScrollItemType.Receive);
        finish.SetActive(thisData.type == (int)VIPScrollItemType.Received);
    }

    void SetItem(ItemData _data, int amount, int index)
    {
        VIPLongPressListener vipLongPressListener = itemIcon[index].gameObject.GetComponent<VIPLongPressListener>();
        // A missing item or a non-positive amount hides the slot and clears its tooltip data.
        if (_data == null || amount <= 0)
        {
            itemIcon[index].gameObject.SetActive(false);
            if(vipLongPressListener != null)
                vipLongPressListener.ClearItemData();
            return;
        }
        else
        {
            itemIcon[index].gameObject.SetActive(true);
            AchView.SetIcon(_data.spriteName, itemIcon[index]);
            itemAmount[index].text = amount.ToString();
            TeldatiaNGUITools.SetSliceIcon(slicIcon[index], _data);
            if (vipLongPressListener != null)
                vipLongPressListener.SetItemData(_data);
        }
    }
    public void AskVIPReward()
    {
        // The request is sent only in the Receive state, the same state that shows buttonFinish.
        if (thisData.type == (int)VIPScrollItemType.Receive)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            AchievementManager.Instance.SendAskVIPRewardPacket(vipData);
        }
    }
}
