/*
 * Draws one league research row either open, with level, experience bar and cap text, or closed,
 * with title, icon and detail text, and sends clicks to a study window. setStudyDetailList or
 * setCloseStudyDetailList must run first, because they store the research, its data and the open
 * flag that OnStudyClick reads. OnStudyClick picks the window mode from that flag, the player's
 * member class and whether a study is running, and finds the window through BuffStudyGameObject.
 */
using UnityEngine;
using Packet;
public class LeagueStudyDetail : MonoBehaviour {

	[SerializeField]
	private GameObject ListOpen;
	[SerializeField]
	private GameObject ListClose;

	[SerializeField]
	private UILabel ListOpenTitleText;
	[SerializeField]
	private UILabel ListOpenLvText;
	[SerializeField]
	private UILabel ListOpenBarExText;
	[SerializeField]
	private UILabel ListOpenBarExTopText;
	[SerializeField]
	private UISprite ListOpenBarExLine;
	[SerializeField]
	private UISprite ListOpenIcon;
	[SerializeField]
	private UILabel ListCloseTitleText;
	[SerializeField]
	private UISprite ListCloseIcon;
	[SerializeField]
	private UILabel ListCloseDetailText;

	[SerializeField] private GameObject BuffStudyGameObject;

	/// <summary>
	/// Flag passed in by the caller of either setter; OnStudyClick handles true and false in
	/// separate branches.
	/// </summary>
	private bool openOrClose;
	private long ResearchID;
	private LeagueResearch m_LeagueResearch;
	private LeagueResearchData m_LeagueResearchData;


	public void setStudyDetailList(LeagueResearch i_LeagueResearch, LeagueResearchData i_LeagueResearchData,bool i_openOrClose)
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		openOrClose = i_openOrClose;
		ResearchID = i_LeagueResearch.researchType;
		m_LeagueResearch = i_LeagueResearch;
		m_LeagueResearchData = i_LeagueResearchData;
		ListOpen.SetActive(true);
		ListClose.SetActive(false);
		ListOpenTitleText.text = i_LeagueResearchData.projectName;
		ListOpenLvText.text = string.Format(dataModule.GetGameText("LEAGUE_LEVEL_FORMAT"), i_LeagueResearch.lv.ToString());
		ListOpenBarExText.text = string.Format(dataModule.GetGameText("LEAGUE_MEMBER_COUNT"), i_LeagueResearch.exp, i_LeagueResearchData.requireInvestment);

		// && binds tighter than ||, so a requirement of -1 alone sets maxExp; otherwise the
		// research level must reach the league level and exp must meet the requirement. When
		// maxExp is set, only the top text shows instead of the exp counter.
		bool maxExp = i_LeagueResearchData.requireInvestment == -1 || i_LeagueResearch.lv >= dataModule.leagueService.LeagueLevel && i_LeagueResearch.exp >= i_LeagueResearchData.requireInvestment;
		ListOpenBarExText.gameObject.SetActive(!maxExp);
		ListOpenBarExTopText.gameObject.SetActive(maxExp);

		// The fill is exp divided by the requirement; for example, 30 of 120 gives 0.25, and the
		// float cast keeps the division fractional.
		ListOpenBarExLine.fillAmount = (i_LeagueResearch.exp / (float)i_LeagueResearchData.requireInvestment);
		ListOpenIcon.spriteName = i_LeagueResearchData.iconsprite;

	}

	public void setCloseStudyDetailList(LeagueResearchData i_LeagueResearchData,bool i_openOrClose)
	{
		ResearchID = i_LeagueResearchData.id;
		openOrClose = i_openOrClose;
		m_LeagueResearchData = i_LeagueResearchData;
		ListOpen.SetActive(false);
		ListClose.SetActive(true);
		ListCloseTitleText.text = i_LeagueResearchData.projectName;
		ListCloseDetailText.gameObject.SetActive(true);
		ListCloseIcon.spriteName = i_LeagueResearchData.iconsprite;
	}

	public void OnStudyClick()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		LeagueStudyView studyView = BuffStudyGameObject.GetComponent<LeagueStudyView>();
		if(!openOrClose && dataModule.leagueService.SelfClass == LeagueMemberInfo.LeagueMemberClass.NORMAL)
		{
			studyView.ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic.LeagueStudyInfo, m_LeagueResearch, m_LeagueResearchData);
		}
		else if (!openOrClose && dataModule.leagueService.SelfClass != LeagueMemberInfo.LeagueMemberClass.NORMAL)
		{
			// For members who are not NORMAL class, a cap message replaces the leader window when
			// the current level's investmentMax equals the number of research entries.
			if(dataModule.leagueService.GetLevelDataNow().investmentMax == dataModule.leagueService.getLeagueResearchList().Length)
			{
				MessageWindow.OpenByResources(MessageWindowTypeEnum.X,null,dataModule.GetGameText("LEAGUE_LEVEL_OPENTOP"));
			}
			else
			{
				studyView.ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic.LeagueStudyleaderInfo, m_LeagueResearch, m_LeagueResearchData);
			}
		}
		else if(openOrClose && dataModule.leagueService.IsStudyResearch)
		{
			studyView.ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic.LeagueStudyOver, m_LeagueResearch, m_LeagueResearchData);
		}
		else if (openOrClose && !dataModule.leagueService.IsStudyResearch)
		{
			// When both the level and the exp meet projectLevel and the requirement, a message is
			// shown instead of the select window.
			if (m_LeagueResearch.lv >= m_LeagueResearchData.projectLevel && m_LeagueResearch.exp >= m_LeagueResearchData.requireInvestment)
			{
				NewMessageWindow.Basic (dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"), dataModule.GetGameText("LEAGUELV_RESEARCHLV_"), true, null);
			}
			else
			{
				studyView.ShowLeagueStudyWindowsStatic(LeagueEnum.eLeagueStudyStatic.LeagueStudySelect, m_LeagueResearch, m_LeagueResearchData);
			}
		}
	}
}
