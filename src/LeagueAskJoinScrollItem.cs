/*
 * Shows one pending league join request as a scroll row and lets the viewer accept it, reject it
 * or open the applicant's profile. Show receives a LeagueApplicantInfo and stores its playerId in
 * applicantId. It fills the labels and icon from that info, a VIP table lookup and a partner
 * lookup. The click handlers all act on the stored applicantId, so Show must run before any of
 * them. SetupInspector, run from the editor context menu, finds the child widgets by name and
 * wires the two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Packet;
/// <summary>
/// 請求元件
/// </summary>
public class LeagueAskJoinScrollItem : ScrollItem 
{
	/// <summary>
	/// 請求者編號
	/// </summary>
	protected int applicantId;
    [Tooltip("設定頭像")]
    public UITexture Icon;
    [Tooltip("等級")]
    public UILabel Level;
    [Tooltip("名稱")]
    public UILabel ApplicantName;
	[Tooltip("VIP")]
	public UILabel VIP;
	[Tooltip("戰力")]
	public UILabel Power;
    [Tooltip("核准")]
    public UIButton Accept;
    [Tooltip("拒絕")]
    public UIButton Reject;

    protected override void Show(object obj)
    {
        // The hard cast throws if the row is handed anything other than a LeagueApplicantInfo.
        var data = (Packet.LeagueApplicantInfo)obj;
        var _dataModule = TeldatiaModuleManager.dataModule;
        applicantId = data.playerId;
        GUIModule.SetupText(Level, _dataModule.GetGameText("LEAGUE_MEMBER_RANK", data.lv));
        GUIModule.SetupText(ApplicantName, data.nickname);
        // Picks the first VipData row whose vipLevel equals the applicant's vipLv, only to show
        // its vipName.
        var vipData = _dataModule.LoadSourceData<VipData>().FirstOrDefault(x => x.vipLevel == data.vipLv);
        GUIModule.SetupText(VIP, vipData.vipName);
        GUIModule.SetupText(Power, data.partnerPower.ToString());
        var partner = _dataModule.partnerService.GetPartnerDataByID(data.partnerId);
        GUIModule.SetTexture(Icon, partner.icon);
    }

	/// <summary>
	/// 對應核准按鈕事件
	/// </summary>
	public void OnAcceptClick()
	{
        var cantAddMember = TeldatiaModuleManager.dataModule.leagueService.CanAddNewMember();
        // Only an OK result opens the loading overlay and sends the accept request; any other
        // reason goes to the open LeagueView to be shown, and nothing is shown if no LeagueView
        // instance exists.
        if (cantAddMember == LeagueService.CanNotDoReasonInLeagueBattle.OK)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            TeldatiaModuleManager.dataModule.leagueService.AcceptAskJoin(applicantId);
            return;
        }
        if (LeagueView.Inst != null)
        { 
            LeagueView.Inst.ShowCannotDoMessageWhenBattle(cantAddMember);
        }
	}

	/// <summary>
	/// 對應拒絕按鈕事件，會直接呼叫
	/// </summary>
	public void OnRejectClick()
	{
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		TeldatiaModuleManager.dataModule.leagueService.DeclineAskJoin(applicantId);
	}
    /// <summary>
    /// 點選查看請求者資訊
    /// </summary>
    public void OnLeaderIconClick()
    {
        // Opens the profile window for the id saved by Show.
        FriendInfoWindow.OpenByResources(applicantId);
    }

    #region 自動生成
    [ContextMenu("設定按鈕事件")]
    public void SetupInspector()
    {
        this.Icon = this.transform.FindChild("HeroIcon").GetComponent<UITexture>();
        this.Level = this.transform.FindChild("RankText").GetComponent<UILabel>();
        this.ApplicantName = this.transform.FindChild("NameText").GetComponent<UILabel>();
		this.VIP = this.transform.FindChild("VipText").GetComponent<UILabel>();
		this.Power = this.transform.FindChild("NumberText").GetComponent<UILabel>();
        this.Accept = this.transform.FindChild("BtnYes").GetComponent<UIButton>();
        this.Reject = this.transform.FindChild("BtnNo").GetComponent<UIButton>();

        // Clears a button's onClick list before adding the handler, so running the menu command
        // again does not stack duplicate handlers; unassigned buttons are skipped.
        Action<UIButton, EventDelegate.Callback> setEvent = (btn, clickEvent) =>
        {
            if (btn == null) return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        setEvent(this.Accept, this.OnAcceptClick);
        setEvent(this.Reject, this.OnRejectClick);
    }
    #endregion
}
