/*
 * Shows one guard team of a mine: the mine name, a countdown to the mine's finish time, an icon
 * picked by mine type, the team's partners and the team leader's stats. Subclasses call SetTeam,
 * which first resets every widget in Init and then fills them in a fixed order, so each setter
 * starts from a blank view. GetMineName, SetGuarders, Init and OnTimeUp are the virtual hooks
 * subclasses override. After SetTeam, Update refreshes the countdown every frame until the finish
 * time passes, and then OnTimeUp runs. The mine, guarder and slot fields are shared state that the
 * setters and Update read.
 */
using System;
using Packet;
using UnityEngine;

public class MineBaseTeamPane : MonoBehaviour
{
    #region member
    
    protected Mine mine;
    
    protected Guarder guarder;
    
    /// <summary>
    /// Slot index into mine.guarders that this pane shows; subclasses also read it, for example to
    /// label the side.
    /// </summary>
    protected int locate;

    /// <summary>
    /// Set by the base OnTimeUp so Update stops ticking; Init clears it for each new team.
    /// </summary>
    private bool isTimeUp;
    
    [SerializeField]
    private UILabel mineNameText;

    [SerializeField]
    private GameObject mineTime;

    [SerializeField]
    private UILabel mineTimeText;

    [SerializeField]
    private UISprite mineIcon;

    [SerializeField]
    protected MineGuarderObject[] guarders;
    
    [SerializeField]
    private UITexture teamLeaderIcon;

    [SerializeField]
    private UILabel guarderNameText;
    
    [SerializeField]
    private UILabel guarderVipLevelText;
    
    [SerializeField]
    private UILabel guarderRankText;
    
    [SerializeField]
    private UILabel guarderPowerText;

    #endregion
    
    
    /// <summary>
    /// Init must run first: it sets mine, guarder and locate, which every later setter reads, and
    /// hides anything a previous team left shown.
    /// </summary>
    protected void SetTeam(Mine _mine, int _locate)
    {
        Init(_mine, _locate);
        SetMineName();
        SetMineTime();
        SetMineType();
        SetGuarders();
        SetTeamInfo();
    }
    
    
    protected virtual void Init(Mine _mine, int _locate)
    {
        mine = _mine;
        locate = _locate;

        // An out-of-range slot clears guarder, so a pane reused for a mine with fewer
        // teams shows no team.
        if (_locate < mine.guarders.Count)
        {
            guarder = mine.guarders[_locate];
        }
        else
        {
            guarder = null;
        }
        
        isTimeUp = false;
        mineNameText.text = string.Empty;
        mineTime.SetActive(false);
        mineIcon.enabled = false;

        foreach (var guarderObject in guarders)
        {
            guarderObject.gameObject.SetActive(false);
        }

        teamLeaderIcon.enabled = false;
        guarderNameText.text = string.Empty;
        guarderVipLevelText.text = string.Empty;
        guarderRankText.text = string.Empty;
        guarderPowerText.text = string.Empty;
    }
    
    
    private void SetMineName()
    {
        mineNameText.text = GetMineName();
    }
    
    
    protected virtual string GetMineName()
    {
        return string.Empty;
    }
    
    
    /// <summary>
    /// Leaves the timer hidden when there is no mine or finishTime is zero or below. A finish time
    /// already reached calls OnTimeUp at once instead of showing the timer. finishTime is compared
    /// with Now converted to server time.
    /// </summary>
    private void SetMineTime()
    {
        if (mine == null)
        {
            return;
        }

        if (mine.finishTime <= 0)
        {
            return;
        }

        var time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        if (mine.finishTime <= time)
        {
            OnTimeUp();
            return;
        }

        mineTime.SetActive(true);
        UpdateMineTime();
    }
    
    
    /// <summary>
    /// Only types 6 and 7 enable the icon, each with its own sprite; any other type logs a warning
    /// and leaves the icon hidden as Init left it.
    /// </summary>
    private void SetMineType()
    {
        if (mine == null)
        {
            return;
        }

        if (mine.type == 6)
        {
            mineIcon.enabled = true;
            mineIcon.spriteName = "TreasurePitBg_002";
            
            return;
        }
        
        if (mine.type == 7)
        {
            mineIcon.enabled = true;
            mineIcon.spriteName = "TreasurePitBg_001";
            
            return;
        }
        
        TeldatiaDebug.LogWarning("MineBaseObject.SetMineType()：未知的寶藏坑類型 mine.type = " + mine.type);
    }
    
    
    /// <summary>
    /// Partners beyond the number of guarder objects are skipped, and guarder objects with no
    /// partner stay hidden from Init.
    /// </summary>
    protected virtual void SetGuarders()
    {
        if (mine == null || guarder == null)
        {
            return;
        }

        // guarder.partners is only read when Init found a team for this slot.
        for (var i = 0; i < guarder.partners.Count; i++)
        {
            if (i >= guarders.Length)
            {
                continue;
            }
        
            guarders[i].SetPartner(guarder.partners[i]);
        }
    }
    
    
    private void SetTeamInfo()
    {
        if (guarder == null)
        {
            return;
        }
        
        // The leader icon is set only when partner data is found for leaderId; the name and number
        // labels are filled either way.
        var partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(guarder.leader.leaderId);
        if (partnerData != null)
        {
            GUIModule.SetTexture(teamLeaderIcon, partnerData.icon);
        }
        guarderNameText.text = guarder.name;
        guarderVipLevelText.text = guarder.vipLv.ToString();
        guarderRankText.text = guarder.lv.ToString();
        guarderPowerText.text = guarder.power.ToString();
    }


    #region Update
    
    
    /// <summary>
    /// Runs each frame but only ticks while a mine is set, the timer is shown, time is not up and a
    /// finish time exists. The same finish check as in SetMineTime calls OnTimeUp and skips the
    /// label update.
    /// </summary>
    private void Update()
    {
        if (mine == null)
        {
            return;
        }

        if (!mineTime.activeSelf)
        {
            return;
        }

        if (isTimeUp)
        {
            return;
        }
        
        if (mine.finishTime <= 0)
        {
            return;
        }

        var time = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        if (mine.finishTime <= time)
        {
            OnTimeUp();
            return;
        }

        UpdateMineTime();
    }
    
    
    private void UpdateMineTime()
    {
        // Converts the server finish time to local time and subtracts Now, so the label shows the
        // time left; each field is padded to two digits, e.g. 1 h 5 min 3 s gives "01:05:03".
        var timeSpan = TeldatiaModuleManager.timeModule.ConvertToLocalTime(mine.finishTime).Subtract(TeldatiaModuleManager.timeModule.Now);

        mineTimeText.text = string.Format(
            "{0}:{1}:{2}",
            timeSpan.Hours.ToString().PadLeft(2, '0'),
            timeSpan.Minutes.ToString().PadLeft(2, '0'),
            timeSpan.Seconds.ToString().PadLeft(2, '0'));
    }
    
    
    /// <summary>
    /// Setting isTimeUp and hiding the timer each stop Update from ticking.
    /// </summary>
    protected virtual void OnTimeUp()
    {
        isTimeUp = true;
        mineTime.SetActive(false);
    }


    #endregion
}
