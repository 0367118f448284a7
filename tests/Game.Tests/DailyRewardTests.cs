using System;
using Packet;
using UnityEngine;
using Xunit;

// Job 33, daily sign-in: the daily reward window lists the month, takes today's reward once by its row's tap and the serial-login reward by its slot's, back-signs
// a missed day for a ticket by its row's back-sign pane, and takes the serial-login reward once enough days are taken, through
// DailyRewardService and VirtualServer.DailyReward.
[Collection("Game")]
public class DailyRewardTests
{
	private const long GiftItemId = 910002;
	private const long TicketItemId = 910003;
	private readonly GameSession game;
	private readonly DailyRewardManager manager;

	public DailyRewardTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
		// The daily reward window adds its manager this way and asks for the month's state.
		manager = DailyRewardManager.Instance ?? new GameObject("DailyReward").AddComponent<DailyRewardManager>();
		bool listed = false;
		manager.SendDailyRewardStatePacket(() => listed = true);
		Assert.True(game.RunUntil(() => listed));
	}

	private static int Amount(long itemId)
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemId).amount;
	}

	private int IndexOfDay(int day)
	{
		for (int i = 0; i < manager.GetDailyRewardCount(); i++)
		{
			if (manager.GetDailyRewardData(i).day == day)
			{
				return i;
			}
		}
		return -1;
	}

	private T Send<T>(Action<Action<object>> send) where T : class
	{
		T res = null;
		send(r => res = (T)r);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	private DailyRewardPacketRes Take(int index, int type)
	{
		return Send<DailyRewardPacketRes>(cb => manager.GetDailyReward(index, type, cb));
	}

	private DailyGiftController OpenRow(int index)
	{
		DailyRewardWindow.OpenByResources();
		DailyGiftController row = null;
		Assert.True(game.RunUntil(() => DailyRewardWindow.Inst != null && UnityEngine.Object.FindObjectOfType<LoadingAnimation>() == null
			&& (row = System.Linq.Enumerable.FirstOrDefault(DailyRewardWindow.Inst.dailyGiftGrid.GetComponentsInChildren<DailyGiftController>(), x => x.name.StartsWith(index.ToString("000")))) != null, 1200));
		return row;
	}

	[Fact]
	public void TodaysRewardAndThenTheSerialRewardAreTakenOnce()
	{
		int today = IndexOfDay(manager.GetRewardToday());
		Assert.Equal(DailyRewardService.enumDailyRewardState.ReceiveYet, manager.GetDailyRewardData(today).state);
		int before = Amount(GiftItemId);

		// Today's row of the window's list (its GiftItem rows), tapped.
		OpenRow(today).SendMessage("OnClick");
		Assert.True(game.RunUntil(() => Amount(GiftItemId) == before + 1));
		Assert.Equal(DailyRewardService.enumDailyRewardState.Received, manager.GetDailyRewardData(today).state);
		Assert.Equal((int)DailyRewardErrorTypeEnum.Received, Take(today, DailyRewardManager.RewardTypeNormal).errorCode);
		Assert.Equal(before + 1, Amount(GiftItemId));

		// One taken day is what the serial reward asks, and the count the window shows.
		Assert.True(manager.GetSerialLogingCount() >= manager.GetSerialRewardData(0).count);
		Func<SerialLoginRewardPacketRes> takeSerial = () => Send<SerialLoginRewardPacketRes>(cb => manager.GetSerialLoginReward(0, cb));
		DailyRewardWindow.Inst.serialRewardController[0].SendMessage("OnClick");
		Assert.True(game.RunUntil(() => Amount(GiftItemId) == before + 6));
		Assert.True(manager.GetSerialRewardData(0).isReceived);
		Assert.Equal((int)DailyRewardErrorTypeEnum.Received, takeSerial().errorCode);
		Assert.Equal(before + 6, Amount(GiftItemId));
		// Its explain button shows the rules, whose close hides them.
		GameSession.Tap(DailyRewardWindow.Inst, "ExplainButton");
		Assert.True(DailyRewardWindow.Inst.InfoWindow.activeSelf);
		GameSession.Tap(DailyRewardWindow.Inst, "ExplainCloseButton");
		Assert.False(DailyRewardWindow.Inst.InfoWindow.activeSelf);
		GameSession.Tap(DailyRewardWindow.Inst, "CloseButton");
		Assert.True(game.RunUntil(() => !DailyRewardWindow.IsShowing));
	}

	[Fact]
	public void AMissedDayIsNotGivenAndBackSigningItCostsATicket()
	{
		int missed = IndexOfDay(manager.GetRewardToday() - 1);
		if (missed < 0)
		{
			// The 1st of a month has no earlier day to miss.
			return;
		}
		Assert.Equal(DailyRewardService.enumDailyRewardState.SignInYet, manager.GetDailyRewardData(missed).state);
		int gifts = Amount(GiftItemId);
		// The home page's bonus monster draws its reward from every item, the ticket too.
		if (Amount(TicketItemId) > 0)
		{
			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(TicketItemId, Amount(TicketItemId));
		}

		Assert.Equal((int)DailyRewardErrorTypeEnum.LoginNotEnough, Take(missed, DailyRewardManager.RewardTypeNormal).errorCode);
		Assert.Equal(-5, Take(missed, DailyRewardManager.RewardTypeBackSign).errorCode);
		Assert.Equal(gifts, Amount(GiftItemId));
		Assert.Equal(DailyRewardService.enumDailyRewardState.SignInYet, manager.GetDailyRewardData(missed).state);

		TeldatiaModuleManager.dataModule.bagService.AddItem(TicketItemId, 1);
		int tickets = Amount(TicketItemId);
		// The missed day's row shows the back-sign pane with its cost: its cancel closes it, its button back-signs.
		DailyGiftController row = OpenRow(missed);
		GameObject pane = DailyRewardWindow.Inst.FillWindow;
		row.SendMessage("OnClick");
		Assert.True(pane.activeSelf);
		Assert.Equal("1", pane.GetComponent<DailyBackSignController>().costAmountText.text);
		GameSession.Tap(DailyRewardWindow.Inst, "CancelButton");
		Assert.False(pane.activeSelf);
		row.SendMessage("OnClick");
		GameSession.Tap(DailyRewardWindow.Inst, "BackSignButton");
		Assert.True(game.RunUntil(() => Amount(GiftItemId) == gifts + 1 && UnityEngine.Object.FindObjectOfType<RewardWindow>() != null));
		UnityEngine.Object.FindObjectOfType<RewardWindow>().OnClose();
		GameSession.Tap(DailyRewardWindow.Inst, "CloseButton");
		Assert.True(game.RunUntil(() => !DailyRewardWindow.IsShowing));
		Assert.Equal(tickets - 1, Amount(TicketItemId));
		Assert.Equal(DailyRewardService.enumDailyRewardState.Received, manager.GetDailyRewardData(missed).state);
	}
}
