/*
 * An on-screen test harness for co-op battle rooms. OnGUI shows the room number, mission name and
 * members, with buttons to create a room, join one by a typed number and, at seat 0, start the
 * battle. Each button sends a request packet through TestNetworkModule and registers a handler for
 * its response. Responses and broadcasts update roomID, myIndex, the mission data and the
 * seat-sorted member list. When the battle starts these go into a CoBattleInfo, the CoBattleView
 * prefab is loaded under uiRoot, the mask is hidden and the GUI stops drawing.
 */
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.Test;
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CobattleQuickJoinTestManager : MonoBehaviour
{
    /// <summary>
    /// Zero or less means no room yet; OnGUI then shows the not-joined text.
    /// </summary>
    int roomID;
    /// <summary>
    /// This client's seat in the room, -1 until a create or join response arrives. Seat 0 gets the
    /// start button and ignores the start broadcast.
    /// </summary>
    int myIndex = -1;
    CobattleMissionData cobattleMissionData;
    List<CobattleMember> cobattleMembers = new List<CobattleMember>();
    public TestNetworkModule networkModule;
    /// <summary>
    /// The room number typed into the join field, read back from the field on every GUI pass.
    /// </summary>
    int targetRoomId;
    [SerializeField] Transform uiRoot;
    [SerializeField] GameObject mask;
    CoBattleTestLogin testLogin;
    /// <summary>
    /// Set once the battle view has been created; after that OnGUI draws nothing.
    /// </summary>
    bool isFinishGoToBattle = false;

    #region 可調整邏輯
    void OnGUI()
    {
        // Nothing else is drawn until the test login component exists and reports that its init
        // has ended.
        if (testLogin == null || !testLogin.isInitEnd)
        {
            GUI.Label(new Rect(0, 0, 100, 50), "封包初始化中");
            return;
        }
        if(isFinishGoToBattle == true)
        {
            return;
        }

        string roomIdString = roomID <= 0 ? "未加入" : roomID.ToString();
        GUI.Label(new Rect(0, 0, 100, 50), "房號 : " + roomIdString);
        string missionNameString = cobattleMissionData == null ? "尚未加入" : cobattleMissionData.mission.name;
        GUI.Label(new Rect(0, 50, 300, 50), "任務名稱 : " + missionNameString);
        // Builds the member names in list order and marks this client's own entry; a separator is
        // left after the last name.
        string members = string.Empty;
        foreach(var member in cobattleMembers)
        {
            if(member.index == myIndex)
            {
                members += member.nickname + "(自己)" + " , ";
            }
            else
            {
                members += member.nickname + " , ";
            }
        }
        GUI.Label(new Rect(0, 100, 500, 50), "房間成員 : " + members);

        if (GUI.Button(new Rect(0, 200, 100, 50), "開房"))
        {
            SendCreateRoomPacket();
        }

        string targetRoomIdString = GUI.TextField(new Rect(0, 280, 100, 20), targetRoomId.ToString());
        // An empty field becomes 0; text that is not a number makes Convert.ToInt32 throw a
        // FormatException.
        targetRoomId = string.IsNullOrEmpty(targetRoomIdString) ? 0 : System.Convert.ToInt32(targetRoomIdString);
        if (GUI.Button(new Rect(0, 300, 100, 50), "加入"))
        {
            SendJoinRoomPacket();
        }

        // Only seat 0, the seat a room creator gets, is offered the start button.
        if (myIndex == 0)
        {
            if (GUI.Button(new Rect(0, 370, 100, 50), "出戰"))
            {
                SendBattlePacket();
            }
        }
    }

    void Start()
    {
        StartCoroutine(GetTestNetworkModule());
        testLogin = gameObject.GetComponent<CoBattleTestLogin>();
        mask.SetActive(true);
    }

    /// <summary>
    /// Polls every half second until a TestNetworkModule sits on this object. It then registers
    /// handlers for the join and start broadcasts that other players trigger.
    /// </summary>
    IEnumerator GetTestNetworkModule()
    {
        while (gameObject.GetComponent<TestNetworkModule>() == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        networkModule = gameObject.GetComponent<TestNetworkModule>();
        networkModule.AddPacketHandler<CobattlePlayerJoinPacketBc>(OnReceiveJoinPacketBc, -1);
        networkModule.AddPacketHandler<CobattleStartPacketBc>(OnReceiveBattlePacketBc, -1);
    }

    void SendCreateRoomPacket()
    {
        CobattleCreatePacket packet = new CobattleCreatePacket();
        Debug.Log("是否連線中 : " + networkModule.IsConnected);

		// The partner comes from the first entry of the console's team list. The mission id is
		// fixed at 1, the same id looked up when the create response arrives.
		packet.partnerId = (int)CrossAreaConsole.Instance.vs_teamHero [0];

        packet.cobattleMissionId = 1;
		networkModule.AddPacketHandler<CobattleCreatePacketRes>(OnReceiveCreatePacketRes, 1);
        networkModule.SendPacket(packet, PacketType.CobattleCreatePacketRes);
    }

    /// <summary>
    /// The creator becomes seat 0 and the only member, built locally from the same partner that was
    /// sent in the request.
    /// </summary>
    void OnReceiveCreatePacketRes(CobattleCreatePacketRes packetRes)
    {
        roomID = packetRes.roomId;
        cobattleMissionData = TeldatiaModuleManager.dataModule.cobattleService.GetCobattleMissionData(1);
        myIndex = 0;
        cobattleMembers.Clear();
        CobattleMember myData = CreateMyCobattleMemberData((int)CrossAreaConsole.Instance.vs_teamHero[0], 0);
        cobattleMembers.Add(myData);
    }

    void SendJoinRoomPacket()
    {
        CobattleJoinRoomPacket packet = new CobattleJoinRoomPacket();
        packet.joinRoomId = targetRoomId;
        // No mission is sent when joining (-1); the mission id is read from the join response
        // instead.
        packet.cobattleMissionId = -1;
		// The test login's account index picks which team-list partner this client brings.
		int accountIndex = gameObject.GetComponent<CoBattleTestLogin> ().index;
		packet.UsePartnerId = (int)CrossAreaConsole.Instance.vs_teamHero [accountIndex];
        networkModule.AddPacketHandler<CobattleJoinRoomPacketRes>(OnReceiveJoinPacketRes, 1);
        networkModule.SendPacket(packet, absolutelyAccuracy: true);
    }

    void OnReceiveJoinPacketRes(CobattleJoinRoomPacketRes packetRes)
    {
        roomID = packetRes.roomId;
        cobattleMissionData = TeldatiaModuleManager.dataModule.cobattleService.GetCobattleMissionData(packetRes.cobattleMissionId);
        myIndex = packetRes.index;
        cobattleMembers.Clear();
		int accountIndex = gameObject.GetComponent<CoBattleTestLogin> ().index;
		CobattleMember myData = CreateMyCobattleMemberData((int)CrossAreaConsole.Instance.vs_teamHero[accountIndex], packetRes.index);
        // Each member from the response gets its first partner forced to star rank 5 and the
        // console's level. CreateMyCobattleMemberData applies the same values to this client's own
        // partner.
        foreach (var member in packetRes.members)
        {
			member.partnerInfo.partnerDatas [0].starRank = 5;
			member.partnerInfo.partnerDatas [0].lv = CrossAreaConsole.Instance.charLv;
        }
        cobattleMembers.AddRange(packetRes.members);
        // Sorting by index keeps seats in order, e.g. indexes 2, 0, 1 become 0, 1, 2, which is the
        // order OnGUI prints.
        cobattleMembers = cobattleMembers.OrderBy(x => x.index).ToList();
    }

    void SendBattlePacket()
    {
        CobattleStartPacket packet = new CobattleStartPacket();
        packet.roomId = roomID;
        networkModule.AddPacketHandler<CobattleStartPacketRes>(OnReceiveBattlePacketRes, 1);
        networkModule.SendPacket(packet, absolutelyAccuracy: true);
    }

    void OnReceiveBattlePacketRes(CobattleStartPacketRes packetRes)
    {
        // The battle info holds the live member list and the network module. The view is built
        // only after the prefab load completes.
        CoBattleInfo info = new CoBattleInfo();
        info.members = cobattleMembers;
        info.missionData = cobattleMissionData.mission;
        info.partyToken = roomID;
        info.myIndex = myIndex;
        info.networkModule = networkModule;
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>("CoBattleView", (cobattleView) =>
        {
            GameObject view = cobattleView.CreateByPrefab(uiRoot);
            StartCoroutine(view.GetComponent<CoBattleView>().Initialize(info));
            mask.SetActive(false);
            isFinishGoToBattle = true;
        }));
    }

    void OnReceiveJoinPacketBc(CobattlePlayerJoinPacketBc packetBc)
    {
        // A broadcast carrying this client's own index is dropped. Other new members get the same
        // rank and level overrides as in the join response, then are added and re-sorted.
        if(packetBc.newMember.index == myIndex)
        {
            return;
        }
		packetBc.newMember.partnerInfo.partnerDatas [0].starRank = 5;
		packetBc.newMember.partnerInfo.partnerDatas [0].lv = CrossAreaConsole.Instance.charLv;
        cobattleMembers.Add(packetBc.newMember);
        cobattleMembers = cobattleMembers.OrderBy(x => x.index).ToList();
    }

    void OnReceiveBattlePacketBc(CobattleStartPacketBc packetBc)
    {

        // The creator already builds the battle view from its own start response, so it skips the
        // broadcast rather than building the view twice.
        if (myIndex == 0)
        {
            return;
        }

        CoBattleInfo info = new CoBattleInfo();
        info.members = cobattleMembers;
        info.missionData = cobattleMissionData.mission;
        info.partyToken = roomID;
        info.myIndex = myIndex;
        info.networkModule = networkModule;
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>("CoBattleView", (cobattleView) =>
        {
            Debug.Log("load finish");
            GameObject view = cobattleView.CreateByPrefab(uiRoot);
            StartCoroutine(view.GetComponent<CoBattleView>().Initialize(info));
            mask.SetActive(false);
            isFinishGoToBattle = true;
        }));
    }
    #endregion


    #region 業務邏輯
    /// <summary>
    /// 依照夥伴id產出測試用戰鬥玩家資料
    /// </summary>
    public CobattleMember CreateMyCobattleMemberData(long partnerid, int index = 0)
    {
        // If the player doesn't own this partner, a default one is registered with the partner
        // service so later lookups find it. The default has level 50, rank 5, treasure sids of -1
        // and three talent trees at level 1.
        var myPartner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerid);
        if(myPartner == null)
        {
            Packet.Partner partner = new Packet.Partner();
            partner.id = partnerid;
            partner.treasureSid = -1;
            partner.holyTreasureSid = -1;
            partner.lv = 50;
            partner.starRank = 5;
            partner.talentTrees.Add(new TalentTree()
            {
                sequence = 1,
                lv = 1,
                starRank = 1
            });
            partner.talentTrees.Add(new TalentTree()
            {
                sequence = 2,
                lv = 1,
                starRank = 1
            });
            partner.talentTrees.Add(new TalentTree()
            {
                sequence = 3,
                lv = 1,
                starRank = 1
            });
            TeldatiaModuleManager.dataModule.partnerService.AddNewPartner(partner);
             myPartner = partner;
        }
        var partnerDataCopy = myPartner;
        partnerDataCopy.starRank = 5;
		partnerDataCopy.lv = CrossAreaConsole.Instance.charLv;
      
        ICobattleService cobattleService = TeldatiaModuleManager.dataModule.cobattleService;
        // The service's team list is reset to hold only this partner id.
        if(cobattleService.teamIds == null)
        {
            cobattleService.teamIds = new List<long>();
        }
        else
        {
            cobattleService.teamIds.Clear();
        }
        cobattleService.teamIds.Add(partnerid);

        IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;

        Packet.CobattleMember cobattleMember = new Packet.CobattleMember();
        cobattleMember.index = index;
        cobattleMember.isReady = false;
        cobattleMember.nickname = playerService.Nickname;
        cobattleMember.playerLv = playerService.Level;
        cobattleMember.vipLv = playerService.vipLevel;
        cobattleMember.partnerInfo = new RivalPartnerInfo();
        cobattleMember.partnerInfo.partnerDatas.Add(partnerDataCopy);
        if(partnerDataCopy.equipmentSids.Count > 0)
        {
            // Equipment sids are resolved to the player's own equipment records. Treasure and holy
            // treasure are added only when their lookups return one.
            cobattleMember.partnerInfo.equipments.AddRange(partnerDataCopy.equipmentSids.Select(x => equipService.GetMyEquipment(x)).ToList());
        }
        var treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partnerDataCopy.treasureSid);
        if (treasure != null)
        {
            cobattleMember.partnerInfo.treasures.Add(treasure);
        }
        var holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partnerDataCopy.holyTreasureSid);
        if (holyTreasure != null)
        {
            cobattleMember.partnerInfo.holyTreasures.Add(holyTreasure);
        }
        // starSum comes from the partner service as a whole and takes no partner id.
        cobattleMember.partnerInfo.starSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        // League research is copied only when the service returns a list.
        if(TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchList() != null)
        {
            cobattleMember.partnerInfo.leagueResearchs.AddRange(TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchList().ToList());
        }

        return cobattleMember;
    }
    #endregion
}
