/*
 * Draws one achievement row from its server data and the matching table row: the title variant,
 * progress, reward icon, experience label and action buttons. SetItem stores the entry and calls
 * ShowEveryDay on the daily tab or ShowLifelong otherwise. Those methods also keep the reward
 * item, its amount, the linked system and the button mode for later taps. AskAchievementReward
 * hands claimable entries to AchievementManager, OnJumpSystem opens the linked screen, and
 * OnLongPress shows a tooltip for the stored bonus item.
 */
using UnityEngine;
using Packet;
using System.Linq;

public class AchievementScrollItem : MonoBehaviour {
    public UISprite pattern;//挑戰成就的pattern

    public UILabel everyDayTitle;
    public UILabel lifelongTitle;
    public UILabel challengeTitle;
    public UILabel commanderTitle;

    public GameObject reachObj;
    public GameObject progressObj;
    public UILabel progress;
    public UISprite progressSprite;

    //主要成就物件
    public UILabel title;
    public UILabel contents;
    public UISprite mainIcon;

    public UITexture itemIcon;
    public UILabel itemCount;
    public GameObject buttenGoto;
    public GameObject buttenUnfinished;
    public GameObject buttenReceive;
    private AchievementData achievementNow;
    /// <summary>
    /// Bonus item for the long-press tooltip; null when the daily table has no row for the entry.
    /// </summary>
    private ItemData myItem;
    private SystemIdData systemName;
    /// <summary>
    /// Button mode from the table; in state 0, the value 1 shows the goto button instead of the
    /// unfinished one.
    /// </summary>
    private int buttonType;
    public UILabel titleExp;
    public UILabel bonusExp;
    /// <summary>
    /// Bonus item and amount kept for AskAchievementReward's equipment check; both are set only
    /// when a table row is found.
    /// </summary>
    private ItemData item;
    private int itemAmount;

    public GameObject hintObject;

    [Tooltip("碎片icon")]
    public UISprite sliceIcon;

    /// <summary>
    /// 參照
    /// </summary>
    public AchievementView AchView;

    // Use this for initialization
    public void SetItem(AchievementData data) {
        // achievementNow is stored before the Show methods run because they read it. The daily
        // bonus lookup afterwards allows a missing row; the lifelong one calls .bonus on
        // FirstOrDefault, so an id missing from that table throws here.
        achievementNow = data;

        if (AchievementView.Instance.AchievementType == 0)
        {
            ShowEveryDay();
                AchievementEveryDayData everyDayData = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == achievementNow.id);
                myItem = everyDayData != null ? everyDayData.bonus : null;
        }
        else {
            ShowLifelong();
                
                myItem = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == achievementNow.id).bonus;

        }
    }
    void ShowEveryDay()
    {

        // When no row matches, the whole method does nothing, so the row keeps whatever it showed
        // before.
        AchievementEveryDayData dataBase = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == achievementNow.id);//through id to find out who the fuck is he
        if (dataBase != null)
        {

            // Table type 1 gets the challenge title, the pattern sprite and white content text;
            // every other type gets the daily title and grey text.
            if (dataBase.type == 1)
            { //挑戰
                everyDayTitle.gameObject.SetActive(false);
                lifelongTitle.gameObject.SetActive(false);
                challengeTitle.gameObject.SetActive(true);
                commanderTitle.gameObject.SetActive(false);
                pattern.gameObject.SetActive(true);
                contents.color = new Color32(255, 255, 255, 255);
            }
            else
            {
                everyDayTitle.gameObject.SetActive(true);
                lifelongTitle.gameObject.SetActive(false);
                challengeTitle.gameObject.SetActive(false);
                commanderTitle.gameObject.SetActive(false);
                pattern.gameObject.SetActive(false);
                contents.color = new Color32(66, 66, 66, 255);
            }

            title.text = dataBase.title;
            if (achievementNow.type != (int)AchievementType.HasGet)
            {
                reachObj.SetActive(false);
                progressObj.SetActive(true);
                // Table type 999 shows the progress value as days remaining and uses the VIP
                // button layout below.
                if (dataBase.type != 999)
                {
                    if (dataBase.id == 5000016)
                    {
                        // The percent form is shown until progress reaches the target. For
                        // example, progress 1 with a target of 3 gives 33.33, shown as 33%;
                        // progress at or above the target shows 100%.
                        if ((achievementNow.progress / dataBase.targetCount) < 1)
                        {
                            float percent = achievementNow.progress / (float)dataBase.targetCount * 100f;
                            progress.text = Mathf.Round((float)percent).ToString() + "%";
                        }
                        else
                        {
                            progress.text = "100%";
                        }
                    }
                    else
                    {
                        progress.text = achievementNow.progress.ToString() + "/" + dataBase.targetCount.ToString();
                    }
                }
                else
                {
                    progress.text = "剩餘" + achievementNow.progress.ToString() + "天";

                }
                // Same ratio as the label, for example 2 of 5 gives a fill of 0.4.
                progressSprite.fillAmount = achievementNow.progress / (float)dataBase.targetCount;
            }
            else
            {
                // A finished type-999 entry shows neither the reached marker nor progress.
                if (dataBase.type != 999)
                {
                    reachObj.SetActive(true);
                }
                else
                {
                    reachObj.SetActive(false);
                }
                progressObj.SetActive(false);
            }

            // The content text is a format string with targetCount as {0}.
            contents.text = string.Format(dataBase.content, dataBase.targetCount);
            // Icon, amount and slice icon are set only when the bonus id is positive; otherwise
            // these widgets keep their earlier content.
            if (dataBase.bonus.id > 0)
            {
                if (this.AchView != null)
                {
                    this.AchView.SetIcon(dataBase.bonus.spriteName, itemIcon);
                }
                itemCount.text = dataBase.bonusAmount.ToString();
                TeldatiaNGUITools.SetSliceIcon(this.sliceIcon, dataBase.bonus);
            }
            GUIModule.SetSprite(mainIcon, dataBase.atlasName, dataBase.achievementIcon);
            item = dataBase.bonus;
            itemAmount = dataBase.bonusAmount;
            if (titleExp != null && bonusExp != null)
            {
                // Exactly one positive experience kind is shown with its label. Both positive logs
                // an error and clears the labels, and neither positive shows RANK EXP 0.
                if (dataBase.exp > 0 && dataBase.vipExp > 0)
                {
                    titleExp.text = string.Empty;
                    bonusExp.text = string.Empty;
                    Debug.LogError("exp type error");
                }
                else if (dataBase.exp > 0 && dataBase.vipExp <= 0)
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = dataBase.exp.ToString();
                }
                else if (dataBase.vipExp > 0 && dataBase.exp <= 0)
                {
                    titleExp.text = "VIP EXP";
                    bonusExp.text = dataBase.vipExp.ToString();
                }
                else
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = "0";
                }
            }
            systemName = dataBase.system;
            buttonType = dataBase.button;

            // The long-press handler is hooked only when the icon carries a LongPressListener.
            LongPressListener listener = itemIcon.GetComponent<LongPressListener>();
            if (listener != null)
                listener.onLongPress = OnLongPress;

            // The hint marker shows only while the reward can be claimed (type 1).
            hintObject.SetActive(achievementNow.type == 1);

            if (dataBase.type != 999)
            {
                ShowButten(achievementNow.type);
            }
            else
            {
                VIPShowButten(achievementNow.type);
            }
        }
        else
            return;
    }

    void ShowLifelong()
    {
        AchievementLifelongData dataBase = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>().FirstOrDefault(x => x.id == achievementNow.id);//through id to find out who the fuck is he
        if ( dataBase != null)
        {
            // Lifelong rows never show the challenge pattern; commanderType 0 picks the lifelong
            // title, and any other value picks the commander title.
            pattern.gameObject.SetActive(false);
            if (dataBase.commanderType == 0)
            {
                everyDayTitle.gameObject.SetActive(false);
                lifelongTitle.gameObject.SetActive(true);
                challengeTitle.gameObject.SetActive(false);
                commanderTitle.gameObject.SetActive(false);
            }
            else
            {
                everyDayTitle.gameObject.SetActive(false);
                lifelongTitle.gameObject.SetActive(false);
                challengeTitle.gameObject.SetActive(false);
                commanderTitle.gameObject.SetActive(true);

            }
            title.text = dataBase.type.title;
            if (achievementNow.type != (int)AchievementType.HasGet)
            {
                reachObj.SetActive(false);
                progressObj.SetActive(true);
                // Percent form for this type id, with the same rule and rounding as the daily
                // percent entry.
                if (dataBase.type.id == 3001003)
                {
                    if ((achievementNow.progress / dataBase.targetCount) < 1)
                    {
                        float percent = achievementNow.progress / (float)dataBase.targetCount * 100f;
                        progress.text = Mathf.Round((float)percent).ToString() + "%";
                    }
                    else
                    {
                        progress.text = "100%";
                    }
                }
                else
                {
                    progress.text = achievementNow.progress.ToString() + "/" + dataBase.targetCount.ToString();
                }
                progressSprite.fillAmount = achievementNow.progress / (float)dataBase.targetCount;
            }
            else
            {
                // Unlike the daily rows, every finished lifelong row shows the reached marker.
                reachObj.SetActive(true);
                progressObj.SetActive(false);
            }

            contents.text = dataBase.desc;
            contents.color = new Color32(66, 66, 66, 255);
            if (dataBase.bonus.id > 0)
            {
                if (this.AchView != null)
                {
                    this.AchView.SetIcon(dataBase.bonus.spriteName, itemIcon);
                }
                itemCount.text = dataBase.bonusAmount.ToString();
                TeldatiaNGUITools.SetSliceIcon(this.sliceIcon, dataBase.bonus);
            }

            
            GUIModule.SetSprite(mainIcon, dataBase.type.atlasName, dataBase.type.achievementIcon);
            item = dataBase.bonus;
            itemAmount = dataBase.bonusAmount;
            if (titleExp != null && bonusExp != null)
            {
                if (dataBase.exp > 0 && dataBase.vipExp > 0)
                {
                    titleExp.text = string.Empty;
                    bonusExp.text = string.Empty;
                    Debug.LogError("exp type error");
                }
                else if (dataBase.exp > 0 && dataBase.vipExp <= 0)
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = dataBase.exp.ToString();
                }
                else if (dataBase.vipExp > 0 && dataBase.exp <= 0)
                {
                    titleExp.text = "VIP EXP";
                    bonusExp.text = dataBase.vipExp.ToString();
                }
                else
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = "0";
                }
            }
            systemName = dataBase.type.system;
            buttonType = dataBase.type.button;

            LongPressListener listener = itemIcon.GetComponent<LongPressListener>();
            if (listener != null)
                listener.onLongPress = OnLongPress;
            hintObject.SetActive(achievementNow.type == 1);
            ShowButten(achievementNow.type);
        }
        else
            return;
    }
    /// <summary>
    /// Runs only for claimable entries. The loading animation is opened inside the action, just
    /// before the request. For an equipment reward, the action is passed to the equipment checker
    /// along with the amount, and otherwise it runs at once.
    /// </summary>
    public void AskAchievementReward() {
        if (achievementNow.type == 1)
        {
            System.Action action = () =>
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                AchievementManager.Instance.SendAskAchievementRewardPacket(achievementNow);
            };

            if (item.type == (int)Constants.ItemType.EQUIPMENT)
            {
                TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker(itemAmount, action, null);
            }
            else
            {
                action();
            }
        }
    }


    public void OnJumpSystem()
    {

        // Does nothing without a linked system. The view changes only when CheckSystemOpenState,
        // called with true, says the system is open.
        if (systemName != null)
        {
            if (TeldatiaModuleManager.dataModule.systemIdService.CheckSystemOpenState(systemName.enumName, true))
            {
                TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName(systemName.enumName);
            }
        }
    }


    /// <summary>
    /// Type 0 shows goto or unfinished depending on buttonType, 1 shows only receive, and 2 hides
    /// all three. Other values leave the buttons as they were.
    /// </summary>
    void ShowButten(int type)
    {
        switch (type)
        {
            case 0:
                if(buttonType == 1)
                {
                    buttenGoto.SetActive(true);
                    buttenUnfinished.SetActive(false);
                }
                else 
                {
                    buttenUnfinished.SetActive(true);
                    buttenGoto.SetActive(false);
                }
                buttenReceive.SetActive(false);
                break;
            case 1:
                buttenReceive.SetActive(true);
                buttenGoto.SetActive(false);
                buttenUnfinished.SetActive(false);
                break;
            case 2:
                buttenReceive.SetActive(false);
                buttenGoto.SetActive(false);
                buttenUnfinished.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The goto button is always hidden here. States 0 and 2 both show the unfinished button, and 1
    /// shows receive.
    /// </summary>
    void VIPShowButten(int type)
    {
        buttenGoto.SetActive(false);

        switch (type)
        {
            case 0:
                buttenReceive.SetActive(false);
                buttenUnfinished.SetActive(true);
                break;
            case 1:
                buttenReceive.SetActive(true);
                buttenUnfinished.SetActive(false);
                break;
            case 2:
                buttenReceive.SetActive(false);
                buttenUnfinished.SetActive(true);
                break;
        }
    }


    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        // Only the press event opens the tooltip; nothing here closes it on release.
        if (isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, myItem);
        }

    }
    bool needToDoLongPressEvent = false;
}
