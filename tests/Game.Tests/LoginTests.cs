using UnityEngine;
using Xunit;

// Job 2: log in to the game server and receive the account snapshot.
[Collection("Game")]
public class LoginTests
{
	private readonly GameSession game;

	public LoginTests(GameSession game)
	{
		this.game = game;
	}

	[Fact]
	public void LoginFillsThePlayersAccountFromTheInitPackets()
	{
		Assert.True(game.LoggedIn);
		var dataModule = TeldatiaModuleManager.dataModule;
		Assert.Equal(15973, dataModule.playerService.playerId);
		Assert.Equal(1, dataModule.playerService.Level);
		// LoginView's follow-up (OnConnectFinish) keeps what the init packets filled.
		Assert.NotEmpty(dataModule.partnerService.partners);
		Assert.NotEmpty(dataModule.equipService.Equipments);
		Assert.NotEqual(0, dataModule.playerService.playerIconID);
		// The bag's items are kept only when their item data is known: the currencies are shown.
		Assert.True(dataModule.playerService.Money > 0);
		Assert.True(dataModule.playerService.ECoin > 0);
		// The login schedules the device's notifications of the daily events (NotificationData) at their hour.
		Assert.Contains(UnityEngine.iOS.NotificationServices.scheduledLocalNotifications, x => x.alertTitle == "公會宴會" && x.fireDate.TimeOfDay.Hours == 22);
		Assert.Contains(UnityEngine.iOS.NotificationServices.scheduledLocalNotifications, x => x.alertTitle == "公會戰" && x.fireDate.TimeOfDay.Hours == 20);
	}

	[Fact]
	public void EveryRequestOfTheLoginIsAnsweredSoTheSessionOutlivesItsTimeout()
	{
		// The login's own requests (the battle helpers, the mini-game coins) each wait for a reply;
		// one left unanswered disconnects the game when its timeout ends. The partners' sync a draw sends waits for none.
		var partnerService = TeldatiaModuleManager.dataModule.partnerService;
		partnerService.AddNeedSyncPartnerID(partnerService.partners[0].id);
		partnerService.SendPartnerSyncPacket();
		float end = Time.realtimeSinceStartup + ParameterData.Find(ParameterEnum.KEEP_ALIVE_TIMEOUT) + 1;
		game.RunUntil(() => Time.realtimeSinceStartup > end, 3000);
		Assert.True(TeldatiaModuleManager.networkModule.IsConnected);
	}

	[Fact]
	public void TheMiniGamesCoinsReachTheAccountOnce()
	{
		// The login sends the coins earned in the soft update's mini-game and forgets them.
		var dataModule = TeldatiaModuleManager.dataModule;
		int before = dataModule.playerService.ECoin;
		LoginData.SetMiniGameCurrentEcoin(30);
		dataModule.loginService.SendFlipGamePacket();
		Assert.True(game.RunUntil(() => dataModule.playerService.ECoin == before + 30));
		Assert.Equal(0, LoginData.GetMiniGameCurrentEcoin());

		dataModule.loginService.SendFlipGamePacket();
		game.RunUntil(() => false, 30);
		Assert.Equal(before + 30, dataModule.playerService.ECoin);
	}
}
