/*
 * One selectable row in the guarder picker. It shows a guarder's name, level, VIP level, power,
 * leader icon and team icons. SetGuarderInfo clears the row, fills it and shows it. The row's
 * toggle then reports this guarder and the toggle state through the callback the window passed in.
 */
using System;
using Packet;
using UnityEngine;

public class MineGuarderInfoObject : MonoBehaviour
{
    private GuarderInfo guarderInfo;

    [SerializeField]
    private UILabel guarderNameText;

    [SerializeField]
    private UILabel guarderLvText;

    [SerializeField]
    private UILabel guarderVipLvText;

    [SerializeField]
    private UILabel guarderPowerText;

    [SerializeField]
    private UITexture guarderLeaderIcon;

    [SerializeField]
    private UITexture[] guarderTeamMemberIcons;
    
    private System.Action<GuarderInfo, bool> onSelectResFunc;
    


    public void SetGuarderInfo(GuarderInfo _guarderInfo, Action<GuarderInfo, bool> _onSelectResFunc)
    {
        Init();
        
        // A null guarder leaves the row cleared but does not change whether it is shown, and keeps
        // the previous callback.
        if (_guarderInfo == null)
        {
            return;
        }

        guarderInfo = _guarderInfo;
        onSelectResFunc = _onSelectResFunc;
        
        guarderNameText.text = _guarderInfo.name;
        guarderLvText.text = _guarderInfo.lv.ToString();
        guarderVipLvText.text = _guarderInfo.vipLv.ToString();
        guarderPowerText.text = _guarderInfo.power.ToString();
        
        SetPartnerIcon();
        
        gameObject.SetActive(true);
    }
    
    
    /// <summary>
    /// All icons start disabled, so only partners whose data is found show one.
    /// </summary>
    private void Init()
    {
        guarderInfo = null;
        
        guarderNameText.text = string.Empty;
        guarderLvText.text = string.Empty;
        guarderVipLvText.text = string.Empty;
        guarderPowerText.text = string.Empty;
        
        guarderLeaderIcon.enabled = false;
        foreach (var t in guarderTeamMemberIcons)
        {
            t.enabled = false;
        }
    }
    
    
    private void SetPartnerIcon()
    {
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        
        var partnerData = partnerService.GetPartnerDataByID(guarderInfo.leaderId);
        if (partnerData != null)
        {
            guarderLeaderIcon.enabled = true;
            GUIModule.SetTexture(guarderLeaderIcon, partnerData.icon);
        }
        
        // Member icons are matched to partners by index; a partner with no data leaves its icon
        // disabled.
        for (var i = 0; i < guarderInfo.partners.Count; i++)
        {
            partnerData = partnerService.GetPartnerDataByID(guarderInfo.partners[i]);
            if (partnerData == null)
            {
                continue;
            }
            
            guarderTeamMemberIcons[i].enabled = true;
            GUIModule.SetTexture(guarderTeamMemberIcons[i], partnerData.icon);
        }
    }


    #region Button Event
    
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
    
    
    public void OnToggle(bool isToggle)
    {
        // With no callback set, the toggle does nothing.
        if (onSelectResFunc == null)
        {
            return;
        }
        
        onSelectResFunc.Invoke(guarderInfo, isToggle);
    }
    
    
    #endregion
}
