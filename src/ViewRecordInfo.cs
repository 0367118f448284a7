/// <summary>
/// Zone對戰記錄畫面介接 
/// </summary>

using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Packet;



/// <summary>
/// Fills an arena record page from a server reply: one player's name, level, points, badges, rank,
/// win record, power, team members and leader model.
/// </summary>
public class ViewRecordInfo : MonoBehaviour
{
    #region Unity Editor Value
	[Tooltip("玩家名字")]
    public UILabel PlayerName;
	[Tooltip("玩家等級")]
    public UILabel PlayerRank;
	[Tooltip("點數")]
    public UILabel ArenaPoint;	//點數
	[Tooltip("徽章")]
    public UISprite ClassBadgeIcon;	//徽章
	[Tooltip("徽章名稱")]
    public UISprite ClassBadgeName;
	[Tooltip("3D模型位置")]
    public GameObject ModelPosition;	//3D模型位置
	[Tooltip("排名")]
    public UILabel Rank;	//排名
	[Tooltip("勝率")]
    public UILabel WinPercent;	//勝率
	[Tooltip("勝場")]
    public UILabel WinCount;	//勝場
	[Tooltip("敗場")]
    public UILabel LoseCount;	//敗場
	[Tooltip("連勝場")]
    public UILabel ContinueWin;	//連勝場
	[Tooltip("戰力")]
    public UILabel Power;	//戰力
	[Tooltip("隊員頭像")]
    public UITexture[] MemberIcons;	//隊員頭像
	[Tooltip("隊員職業")]
    public UISprite[] JobIcons;	//隊員職業
	[Tooltip("隊員一號星星")]
    public GameObject[] MemberStarOne;
	[Tooltip("隊員二號星星")]
    public GameObject[] MemberStarTwo;
	[Tooltip("隊員三號星星")]
    public GameObject[] MemberStarThree;
	[Tooltip("設定隊員資訊")]
    public UIPartnerInfo[] MemberInfos;	//頭像 等級
	/// <summary>
	/// Decides which request is sent on enable and how power and team members are shown: 0 for the
	/// player's own record, 1 for another player's.
	/// </summary>
	[Tooltip("記錄類型，0：自己，1：他人")]
    public int RecordType;	// 0:Self
    #endregion

    #region Counsellor script
    private DataModule dataModuleCache;

    #endregion Counsellor script

    #region System Service
    /// <summary>
    /// The data module is fetched from TeldatiaModuleManager on first use and then cached.
    /// </summary>
    private DataModule dataModule { get { if (dataModuleCache == null) { dataModuleCache = TeldatiaModuleManager.dataModule; } return dataModuleCache; } }

    #endregion System Service

    private CreatePartnerModelAll createModelScript;
    /// <summary>
    /// -1 means no culling mask has been saved, so OnDisable leaves the camera unchanged.
    /// </summary>
    private int originMask = -1;

    #region Script LifeCycle
    public void OnEnable()
    {
        // The loading animation opened here is closed by DelayCloseLoading after a reply has been
        // shown.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        if (RecordType == 0)
        {
            // UpdatData is passed as the callback that receives the reply packet.
            dataModule.arenaService.GetSelfRecord(UpdatData);
            ViewManager.ChangeCurrentChildIdAndParameter(
                "System",
                ArenaService.SystemType.MyRecordPage
                );
        }
        else if (RecordType == 1)
        {
            dataModule.arenaService.GetPlayerRecord(UpdatData);
            ViewManager.ChangeCurrentChildIdAndParameter(
                "System",
                ArenaService.SystemType.RecordPage
                );
        }

        // The back camera's current mask is saved, then bit value 1, Unity's layer 0, is switched
        // on; OnDisable restores the saved mask.
        originMask = CameraBack.Inst.GetComponent<Camera>().cullingMask;
        CameraBack.Inst.GetComponent<Camera>().cullingMask |= 1;
    }

    public void OnDisable()
    {
        if (originMask != -1)
            CameraBack.Inst.GetComponent<Camera>().cullingMask = originMask;

        if (createModelScript != null)
        {
            // Calls ClearData on the model builder that UpdatData set up.
            createModelScript.ClearData();
        }
        // Leaving another player's record sets the current child view back to the ranking list.
        if (RecordType == 1)
        {
            ViewManager.ChangeCurrentChildIdAndParameter(
                "System",
                ArenaService.SystemType.RankingList
                );
        }
    }
    #endregion Script LifeCycle


    #region Public Method

    public void UpdatData(object _resPacket)
    {
        // The reply is expected to be an ArenaGetPlayerInfoPacketRes. A nonzero errorCode is
        // passed to ArenaView's error handling, and nothing on the page is updated.
        var res = _resPacket as ArenaGetPlayerInfoPacketRes;

        if (res.errorCode != 0)
        {
            ArenaView.GetErrorCodeDoSomething(res.errorCode);
            return;
        }

        GUIModule.SetupText(PlayerName, res.playerBasicInfo.nickname);
        GUIModule.SetupText(PlayerRank, dataModule.GetGameText("ARENA_RANKING_LEVEL", res.playerBasicInfo.playerLv.ToString()));
        GUIModule.SetupText(ArenaPoint, res.playerBasicInfo.rankPoint.ToString());
        // The class data derived from rank points is combined with the rank to pick both badge
        // sprites.
        var score = TeldatiaModuleManager.dataModule.arenaService.GetClassData(res.playerBasicInfo.rankPoint);
        GUIModule.SetSprite(ClassBadgeIcon, TeldatiaModuleManager.dataModule.arenaService.GetBadgeSpriteName(res.playerBasicInfo.rank, score));
        GUIModule.SetSprite(ClassBadgeName, dataModule.arenaService.GetBadgeNickNameSprite(res.playerBasicInfo.rank, score));
        GUIModule.SetupText(Rank, res.playerBasicInfo.rank.ToString());

        // With no games played, the rate shows "0" to avoid dividing by zero. For example, 3 wins
        // and 1 loss give 300 / 4 = 75.00, formatted to two decimals.
        if (res.winCount + res.loseCount > 0)
            GUIModule.SetupText(WinPercent, (res.winCount * 100f / (res.winCount + res.loseCount)).ToString("F2"));
        else
            GUIModule.SetupText(WinPercent, "0");

        GUIModule.SetupText(WinCount, res.winCount.ToString());
        GUIModule.SetupText(LoseCount, res.loseCount.ToString());
        GUIModule.SetupText(ContinueWin, res.continueWinTime.ToString());
        if (RecordType == 0)
        {
            // For the player's own record, power comes from an ArenaSelfPowerCounter on the label,
            // added the first time and fed the partner ids. Other players show the power sent by
            // the server.
            var powerCounter = Power.GetComponent<ArenaSelfPowerCounter>();
            if (powerCounter == null)
            {
                powerCounter = Power.gameObject.AddComponent<ArenaSelfPowerCounter>();
            }
            powerCounter.UpdateData(res.playerBasicInfo.partnerId.ToArray());
        }
        else
        {
            GUIModule.SetupText(Power, res.playerBasicInfo.power.ToString());
        }

        for (int i = 0; i < MemberInfos.Length; i++)
        {
            // A slot is filled only when both the partner id list and the star rank list reach
            // index i; other slots are cleared with null.
            if (res.playerBasicInfo.partnerId.Count > i && res.playerBasicInfo.partnerStarRank.Count > i)
            {
                if (RecordType == 0)
                {
                    MemberInfos[i].SetData(res.playerBasicInfo.partnerId[i]);
                }
                else
                {
                    // Another player's slots get a Partner built from the id, level and star rank
                    // in the reply, while own slots pass only the id.
                    MemberInfos[i].SetData(new Packet.Partner()
                    {
                        id = res.playerBasicInfo.partnerId[i],
                        lv = res.playerBasicInfo.partnerlv[i],
                        starRank = res.playerBasicInfo.partnerStarRank[i],
                    });
                }
            }
            else
            {
                MemberInfos[i].SetData(null);
            }
        }

        if (ModelPosition != null)
        {
            createModelScript = ModelPosition.GetComponent<CreatePartnerModelAll>();
            if (createModelScript == null)
            {
                createModelScript = ModelPosition.AddComponent<CreatePartnerModelAll>();
            }
            // A leader id of 0 or less builds no model.
            if (res.playerBasicInfo.leaderId > 0)
            {
                // treasureSid 1 and holyTreasureSid 2 match the ids given to the Treasure and
                // HolyTreasure entries added below.
                var leaderPartner = new Partner() { id = res.playerBasicInfo.leaderId, treasureSid = 1, holyTreasureSid = 2 };
                var leaderModel = new CreatePartnerModelAll.SingleCreatPartner()
                {
                    partner = leaderPartner,
                    enemyTreasures = new List<Treasure>(),
                    enemyHolyTreasures = new List<HolyTreasure>(),
                };
                // -1 means the leader has no treasure of that kind, so that list stays empty.
                if (res.playerBasicInfo.leaderTreasure != -1)
                {
                    leaderModel.enemyTreasures.Add(new Treasure()
                    {
                        id = 1,
                        treasureId = res.playerBasicInfo.leaderTreasure
                    });
                }
                if (res.playerBasicInfo.leaderHolyTreasure != -1)
                {
                    leaderModel.enemyHolyTreasures.Add(new HolyTreasure()
                    {
                        id = 2,
                        holyTreasureId = res.playerBasicInfo.leaderHolyTreasure
                    });
                }
                createModelScript.SetData(leaderModel);
            }
        }
        // The loading animation closes 0.3 seconds later rather than at once.
        StartCoroutine(DelayCloseLoading());
    }

    IEnumerator DelayCloseLoading()
    {
        yield return new WaitForSeconds(0.3f);
        LoadingAnimation.Close();
    }
    #endregion Public Method

}
