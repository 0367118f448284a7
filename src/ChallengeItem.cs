/*
 * Displays the current daily challenge taken from AchievementManager.Instance.challengeItem. It
 * shows the title, progress bar, description, reward icon with amount, rank or VIP experience, and
 * a go-to or claim button. Start caches the achievement and its bonus item for the long-press
 * tooltip, calls Show to fill the UI from the matching AchievementEveryDayData row, then plays the
 * sound on soundObject. The claim button sends the reward request only in the Receive state. The
 * go-to button opens the system named in the row when that system is open.
 */
using System.Linq;
using Packet;
using UnityEngine;

public class ChallengeItem : MonoBehaviour
{
    public UILabel progress;
    public UISprite progressSprite;
    public UILabel title;
    public UILabel contents;
    public UISprite mainIcon;
    public UITexture itemIcon;
    public UILabel itemCount;
    public GameObject buttenGoto;
    public GameObject buttenReceive;
    AchievementData achievementNow; //最上方成就任務

    ItemData myItem;
    SystemIdData systemId;
    private int buttonType;

    public UILabel titleExp;
    public UILabel bonusExp;
    public GameObject hintObject;
    [TooltipAttribute("碎片icon")]
    public UISprite sliceIcon;
    //2018.01.30 增加特效和音效需求
    public AchievementView AchView;
    public GameObject soundObject;
    private bool needToDoLongPressEvent = false;//是否啟動長按道具事件

    void Start()
    {
        achievementNow = AchievementManager.Instance.challengeItem;
        TeldatiaDebug.Log(achievementNow.id.ToString());
        // FirstOrDefault returns null when no AchievementEveryDayData row matches the id; myItem
        // is then left unset and Show's null check handles the missing row.
        AchievementEveryDayData bonusRow = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == achievementNow.id);
        if (bonusRow != null)
            myItem = bonusRow.bonus;

        Show();

        // soundObject must be assigned; the sound plays only when it carries a UIPlaySound.
        UIPlaySound uiPlaySound = soundObject.GetComponent<UIPlaySound>();
        if(uiPlaySound != null)
        {
            uiPlaySound.Play();
        }
    }
    void Show()
    {
        AchievementEveryDayData showOne = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>().FirstOrDefault(x => x.id == achievementNow.id);
        if (showOne != null)
        {
            title.text = showOne.title;
            progress.text = achievementNow.progress.ToString() + "/" + showOne.targetCount.ToString();
            // For example, progress 3 of targetCount 10 fills 0.3 of the bar; progress beyond the
            // target yields values above 1.
            progressSprite.fillAmount = (float)achievementNow.progress / showOne.targetCount;
            // The row's content is a format string whose {0} receives targetCount.
            contents.text = string.Format(showOne.content, showOne.targetCount);
            //處理獎勵內容
            if (showOne.bonus.id > 0)
            {
                AchView.SetIcon(showOne.bonus.spriteName, itemIcon);
                itemCount.text = showOne.bonusAmount.ToString();
                TeldatiaNGUITools.SetSliceIcon(sliceIcon, showOne.bonus);
            }
            GUIModule.SetSprite(mainIcon, showOne.atlasName, showOne.achievementIcon);
            //處理經驗顯示 
            if (titleExp != null && bonusExp != null)
            {
                // Only one kind of experience is expected; when both are positive the labels are
                // blanked and an error is logged.
                if (showOne.exp > 0 && showOne.vipExp > 0)
                {
                    titleExp.text = string.Empty;
                    bonusExp.text = string.Empty;
                    Debug.LogError("exp type error");
                }
                else if (showOne.exp > 0 && showOne.vipExp <= 0)
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = showOne.exp.ToString();
                }
                else if (showOne.vipExp > 0 && showOne.exp <= 0)
                {
                    titleExp.text = "VIP EXP";
                    bonusExp.text = showOne.vipExp.ToString();
                }
                else //兩都沒有 以rank 做一般顯示
                {
                    titleExp.text = "RANK EXP";
                    bonusExp.text = "0";
                }
            }
            systemId = showOne.system;
            buttonType = showOne.button;
            TeldatiaDebug.Log("achievementNow.type" + achievementNow.type);
            // The hint and the buttons both follow the achievement type; the hint shows only in
            // the Receive state.
            hintObject.SetActive(achievementNow.type == (int)ChallengeItemType.Receive);

            // The tooltip handler goes on the reward icon and shows myItem, which was loaded in
            // Start.
            LongPressListener longPressListener = itemIcon.GetComponent<LongPressListener>();
            if (longPressListener != null)
            {
                longPressListener.onLongPress = new LongPressListener.OnLongPress(this.OnLongPress);
            }
            ShowButten(achievementNow.type);
        }
        else
            return;
    }

    /// <summary>
    /// 領取獎勵按鈕
    /// </summary>
    public void AskAchievementReward()
    {
        if(achievementNow.type == (int)ChallengeItemType.Receive )
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            AchievementManager.Instance.SendAskAchievementRewardPacket(achievementNow);
        }
    }

    /// <summary>
    /// 跳轉系統button事件
    /// </summary>
    public void OnJumpSystem()
    {
        // The view changes only when CheckSystemOpenState, called with true, reports the system
        // open.
        if(systemId != null && TeldatiaModuleManager.dataModule.systemIdService.CheckSystemOpenState(systemId.enumName, true))
            TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName(systemId.enumName);
    }

    /// <summary>
    /// Types other than Goto and Receive leave both buttons unchanged.
    /// </summary>
    void ShowButten(int type)
    {
        switch (type)
        {
            case ((int)ChallengeItemType.Goto):        //前往
                buttenGoto.SetActive(true);
                buttenReceive.SetActive(false);
                break;
            case ((int)ChallengeItemType.Receive):      //領取
                buttenReceive.SetActive(true);
                buttenGoto.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 長按啟動
    /// </summary>
    /// <param name="pressObj"></param>
    /// <param name="isPress"></param>
    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        if (isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, myItem);
        }
    }
}
