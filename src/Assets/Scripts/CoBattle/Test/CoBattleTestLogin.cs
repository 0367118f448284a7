/*
 * Test-only component that logs one account into a game server and then creates, joins and starts
 * a co-battle room from that connection. ConnectToServer builds a login packet for
 * `account[index]`, adds a fresh TestNetworkModule and connects. ConnectFinish then registers the
 * init-packet handlers, sends the login and passes the module to SyncActionController. The init
 * handlers copy the player's data into DataModule services and raise `isInitEnd` at the end.
 * OpenParty, JoinParty and StartFight all use `networkModule` and the scene's CoBattleModel, so
 * ConnectToServer has to run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Packet;
using Assets.Scripts.Battle;
using Assets.Scripts.CoBattle.Test;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;

namespace Assets.Scripts.CoBattle.Test {
	/// <summary>
	/// 測試用
	/// </summary>
	public class CoBattleTestLogin : BaseComponet {
		/// <summary>
		/// Replaced by a newly added component on every StartLogin call; the room and fight methods
		/// send through this reference.
		/// </summary>
		public TestNetworkModule networkModule;

		MOMNetwork network;

		/// <summary>
		/// Index into `account`; ConnectToServer throws if it is outside the array.
		/// </summary>
		public int index;

		public string[] account;
		
		public string[] password;

		public string server_ip;

		public int roomid;

		/// <summary>
		/// Set to true by OnInitEndPacket; nothing in this class sets it back to false.
		/// </summary>
		public bool isInitEnd;

		// Packet
		private LoginPacket loginPacket;

		// test use
		public CrossAreaConsole.TeamHero vs_teamHero = CrossAreaConsole.TeamHero.Char_001_妮雅;

		void Start() {
			TeldatiaDebug.Log("test");
		}

		public void ConnectToServer() {
			// Only the account name and `server_ip` are passed on; the matching `password` entry
			// is not read here.
			StartLogin(server_ip, account[index]);
		}

		#region 註冊網路封包

		/// <summary>
		/// Turns T into its PacketType through GamePacket.GetPacketType and hooks `callback` on
		/// `network` behind a type filter; `count` goes to AddHook unchanged.
		/// </summary>
		public void AddPacketHandler<T>(Action<T> callback, int count = 1) {
			PacketType type = GamePacket.GetPacketType(typeof(T));
			network.AddHook(new PacketTypeFilter(type), callback, count);
		}

		/// <summary>
		/// Removes the hook by the PacketType's string name, not by filter or callback.
		/// </summary>
		public void RemovePacketHandler<T>() {
			PacketType type = GamePacket.GetPacketType(typeof(T));
			network.RemoveHook(type.ToString());
		} 

		void OnServerMessageError(ServerMessagePacket packet) {
		}

		private void OnReceiveEvent(Com.Teldatia.Network.MsgCode code) {
			switch (code) {
			case Com.Teldatia.Network.MsgCode.STREAM_WRITE_ERROR:
			case Com.Teldatia.Network.MsgCode.STREAM_READ_ERROR:
				break;
			}
		}
		#endregion

		#region 一般登入流程
		void StartLogin(string ip, string account) {
			// A repeated login adds another TestNetworkModule to the same GameObject and
			// overwrites the reference to the earlier one.
			networkModule = gameObject.AddComponent<TestNetworkModule>();
			networkModule.init();
			int port = 8888;

			// Kept in a field because the connect callback, ConnectFinish, sends it only after the
			// connection completes.
			loginPacket = new LoginPacket();
			loginPacket.openId = account;
			loginPacket.token = "null";
			loginPacket.languages = Config.i18n.ToString();
			loginPacket.serverId = 6;
			loginPacket.regionCode = "0";
			// ConnectFinish runs as the completion callback and receives the connection result.
			networkModule.Connect(ip, port, ConnectFinish);
		}


		#region 封包
		/// <summary>
		/// Runs the same steps whatever `connected` is. Every init handler is removed and then
		/// added again, so each packet type holds this component's callback before the login packet
		/// goes out.
		/// </summary>
		void ConnectFinish(bool connected){
			networkModule.RemovePacketHandler<BagInitPacket>();
			networkModule.RemovePacketHandler<PartnerInitPacket>();
			networkModule.RemovePacketHandler<PlayerInitPacket>();
			networkModule.RemovePacketHandler<TreasureInitPacket>();
			networkModule.RemovePacketHandler<EquipmentInitPacket>();
			networkModule.RemovePacketHandler<HolyTreasureInitPacket>();
			networkModule.RemovePacketHandler<InitEndPacket>();
			
			networkModule.AddPacketHandler<BagInitPacket>(OnBagInitPacket, 1);
			networkModule.AddPacketHandler<PartnerInitPacket>(OnPartnerInitPacket, 1);
			networkModule.AddPacketHandler<PlayerInitPacket>(OnPlayerInitPacket, 1);
			networkModule.AddPacketHandler<TreasureInitPacket>(OnTreasureInitPacket, 1);
			networkModule.AddPacketHandler<EquipmentInitPacket>(OnEquipmentInitPacket, 1);
			networkModule.AddPacketHandler<HolyTreasureInitPacket>(OnHolyTreasureInitPacket, 1);
			networkModule.AddPacketHandler<InitEndPacket>(OnInitEndPacket, 1);
			
			networkModule.AddPacketHandler<LoginPacketRes>(OnLoginPacketRes, 1);
			networkModule.SendPacket(loginPacket, true);
			// The network is handed over only if a SyncActionController instance exists at this
			// moment.
			if(SyncActionController.instance != null){
				SyncActionController.instance.SetNetwork(networkModule);
			}
		}
		void OnCobattleActionSyncRes(CobattleActionSyncPacketBc res){
			Debug.Log(res);
		}
		void OnLoginPacketRes(LoginPacketRes packet) {
			
			// Error code 0 means success and is only logged; any other code opens the server-error
			// window with that code.
			switch (packet.errorCode) {
			   case 0: {
				   Debug.Log("登入成功");
				   break;
			   }
			   default: {
				   MessageWindow.OpenServerError(packet.errorCode);
				   break;
			   }
			}
		}


		void OnPlayerInitPacket(PlayerInitPacket playerInitPacket) {
			// Resolves DataModule through FindModule, while the other init handlers read
			// `TeldatiaModuleManager.dataModule` directly.
			DataModule dataModule = TeldatiaModuleManager.FindModule<DataModule>();
			IPlayerService playerService = dataModule.playerService;

			playerService.playerId = playerInitPacket.playerId;
			playerService.Nickname = playerInitPacket.playerName;
			playerService.Level = playerInitPacket.playerLv;
			playerService.Exp = playerInitPacket.playerExp;
			playerService.SendGiftCount = playerInitPacket.sendGiftCount;
			playerService.vipLevel = playerInitPacket.vipLv;
			playerService.inviteCode = playerInitPacket.inviteCode;
			playerService.playerIconID = playerInitPacket.leaderPartnerId;
			playerService.playerIsNewAccount = playerInitPacket.isNewAccount;
			// Some init values go to the arena and item-purchase services and to the AP recovery
			// module, not only to the player service.
			dataModule.arenaService.NextAddBPTime = playerInitPacket.nextAddBpTime;
			dataModule.buyItemService.BuyApCount = playerInitPacket.buyApTime;
			dataModule.buyItemService.BuyMoneyCount = playerInitPacket.buyMoneyTime;
			dataModule.playerService.DeleteFriendCount = playerInitPacket.deleteFriendCount;

			TeldatiaModuleManager.apRecoverModule.SetLastAddApTime(playerInitPacket.lastAddApTime);			
		}

		void OnBagInitPacket(BagInitPacket packet) {
			IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
			bagService.InitBag(packet.items);
		}

		void OnPartnerInitPacket(PartnerInitPacket packet) {
			DataModule dataModule = TeldatiaModuleManager.FindModule<DataModule>();
			IPartnerService partnerService = dataModule.partnerService;
			// Converts the packet's list into an array for the partner service.
			partnerService.partners = packet.partners.ToArray();
		}

		void OnTreasureInitPacket(TreasureInitPacket treasureInitPacket_) {
			TeldatiaModuleManager.dataModule.treasureService.Treasures = treasureInitPacket_.treasures;
		}

		void OnEquipmentInitPacket(EquipmentInitPacket equipmentInitPacket) {
			TeldatiaModuleManager.dataModule.equipService.Equipments = equipmentInitPacket.equipments;
		}

		void OnHolyTreasureInitPacket(HolyTreasureInitPacket holyTreasureInitPacket) {
			TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures = holyTreasureInitPacket.holyTreasures;
		}

		// 初始化封包結束
		void OnInitEndPacket(InitEndPacket initEndPacket) {
			isInitEnd = true;
		}

		#endregion

		#endregion

		/// <summary>
		/// Needs a connected `networkModule`. Registers the reply handler before sending, and uses
		/// the first hero of CrossAreaConsole's team as the partner with mission id 1.
		/// </summary>
		public void OpenParty(){
			networkModule.AddPacketHandler<CobattleCreatePacketRes>(OnCobattleCreatePacketRes, 1);

			CobattleCreatePacket packet = new CobattleCreatePacket();
			packet.partnerId = (int)CrossAreaConsole.Instance.vs_teamHero[0];
			packet.cobattleMissionId = 1L;

			networkModule.SendPacket(packet, true);
		}

		/// <summary>
		/// Non-zero error codes are ignored. On success the creator is stored as party index 0, and
		/// StartFight treats index 0 as the one that calls `action.StartFight`.
		/// </summary>
		private void OnCobattleCreatePacketRes(CobattleCreatePacketRes res) {
			if(res.errorCode == 0){
				CoBattleModel model = FindObjectOfType<CoBattleModel>();
				roomid = res.roomId;
				model.roomId = res.roomId;
				model.partyIndex = 0;
			}

		}

		/// <summary>
		/// The long room id is cast to int before sending.
		/// </summary>
		public void JoinParty(long party){
			networkModule.AddPacketHandler<CobattleJoinRoomPacketRes>(OnCobattleJoinPacketRes, 1);
			CobattleJoinRoomPacket packet = new CobattleJoinRoomPacket(); 
			packet.joinRoomId = (int)party;
			packet.cobattleMissionId = -1L;
			packet.UsePartnerId = (int)CrossAreaConsole.Instance.vs_teamHero[0];
			networkModule.SendPacket(packet, true);
		}
		
		/// <summary>
		/// Stores the slot index the server assigns, which StartFight later uses to tell the host
		/// apart.
		/// </summary>
		private void OnCobattleJoinPacketRes(CobattleJoinRoomPacketRes res) {
			if(res.errorCode == 0){
				CoBattleModel model = FindObjectOfType<CoBattleModel>();
				model.roomId = res.roomId;
				model.partyIndex = res.index;
				Debug.Log("加房成功 房間編號" + model.roomId);
			}
			else{
				Debug.Log("errorCode : " + res.errorCode);
			}
		}

		public void TestStartFight(){
			// Throws if ActorManager's object has no TestActorManagerSync component.
			TestActorManagerSync manager = ActorManager.instance.GetComponent<TestActorManagerSync>();
			manager.StartFight((int)vs_teamHero);
		}

		/// <summary>
		/// Every client builds the same CoBattleInfo, but only party index 0 also starts the
		/// SyncActionController fight.
		/// </summary>
		public void StartFight(){
			CoBattleView view = FindObjectOfType<CoBattleView>();
			SyncActionController action = FindObjectOfType<SyncActionController>();
			CoBattleModel model = FindObjectOfType<CoBattleModel>();
			if(model.partyIndex == 0){
				action.StartFight();
			}
			CoBattleInfo info = new CoBattleInfo();
			info.partyToken = model.roomId;
			info.myIndex = model.partyIndex;
			
			MissionData mData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(1300000418L);
			info.missionData = mData;

			info.members = new List<CobattleMember>();
			// Builds exactly four members, indexes 0 to 3 and nicknames "test_0" to "test_3". Each
			// gets one partner from `vs_teamHero[i]`, so that team must hold at least four
			// entries.
			for(int i = 0; i < 4; i ++){
				CobattleMember member = new CobattleMember();
				member.index = i;
				member.nickname = "test_" + i;
				member.partnerInfo = new RivalPartnerInfo();
				member.partnerInfo.partnerDatas.Add(CreatePartner((int)CrossAreaConsole.Instance.vs_teamHero[i]));
				info.members.Add(member);
			}

			// View initialization runs as a coroutine on this component.
			StartCoroutine(view.Initialize(info));
		}

		/// <summary>
		/// Builds a local Partner with the console's `charLv`, star rank 5, no treasure or holy
		/// treasure (-1), and three level-1 talent trees with sequences 1 to 3.
		/// </summary>
		private Partner CreatePartner(long pid){
			int lv = CrossAreaConsole.Instance.charLv;
			Partner p = new Partner(){
				id = pid, //long 
				lv = lv, //int 
				exp = 0, //int 
				 starRank = 5, //int 
				 treasureSid = -1, //long 
				 holyTreasureSid = -1, //long
			};

			List<TalentTree> tals = new List<TalentTree>();
			tals.Add(new TalentTree(){ lv = 1, starRank = 1, sequence = 1 });
			tals.Add(new TalentTree(){ lv = 1, starRank = 1, sequence = 2 });
			tals.Add(new TalentTree(){ lv = 1, starRank = 1, sequence = 3 });
			p.talentTrees.AddRange(tals);

			List<Equipment> equipments1 = new List<Equipment>();
			List<Treasure> treasures = new List<Treasure>();
			List<HolyTreasure> holyTreasures = new List<HolyTreasure>();

			Partner[] partner = new Partner[3];

			partner [0] = p;

			// Equipment sids count up from 2000, so the third equipment id (i = 2) gets sid 2002.
			for(int i = 0; i < p.equipmentSids.Count; i++){

				Equipment newEq1 = new Equipment() {
					sid = 2000 + i, //Sid
					equipId = p.equipmentSids[i], //EquipmentId 
					isIdentify = 1 //IsIdentify
				};

				equipments1.Add(newEq1);

			}

			Treasure newTreasure = new Treasure() {
				id = 3000, //Id
				treasureId = 1001,//TreasureId 
				starRank = 7//StarRank
			};

			treasures.Add(newTreasure);

			HolyTreasure newHTreasure = new HolyTreasure() {
				id = 4000, //Id
				holyTreasureId = 1003,//HolyTreasureId 
			};

			holyTreasures.Add(newHTreasure);

			return p;
		}
	}
}
