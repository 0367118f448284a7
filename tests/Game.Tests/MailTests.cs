using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Xunit;

// Job 18, mail: the mail window lists the server's mail, reading marks it, receiving its attachment puts the
// items in the bag once, and deleting takes it away, through MailWindow/MailManager and VirtualServer.Mail.
[Collection("Game")]
public class MailTests
{
	private const long GiftItemId = 910001;
	private readonly GameSession game;

	public MailTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static VirtualServer Server
	{
		get { return (VirtualServer)((NetworkModule)TeldatiaModuleManager.networkModule).network; }
	}

	private static int BagAmount()
	{
		return TeldatiaModuleManager.dataModule.bagService.FindByItemId(GiftItemId).amount;
	}

	// The mail button: the mail window opens (loaded on the first tap) and its MailManager asks for the new mail when
	// the cache holds as many as the server counted, else for the old mail first.
	public static MailManager OpenMailbox(GameSession game)
	{
		MailWindow.OpenByResources();
		Assert.True(game.RunUntil(() => MailWindow.Inst != null && MailWindow.Inst.gameObject.activeSelf && MailManager.Instance != null));
		return MailManager.Instance;
	}

	// Sends a mail from the server and opens the mailbox, which lists it.
	private Mail SendAndOpen(MailSenderType from, int amount)
	{
		return SendAndOpen(from, amount > 0 ? new[] { new MailAttachment { itemId = GiftItemId, amount = amount } } : new MailAttachment[0]);
	}

	private Mail SendAndOpen(MailSenderType from, params MailAttachment[] attachments)
	{
		string title = "mail " + System.Guid.NewGuid();
		Server.SendMail(from, "GM", title, "text", attachments);
		OpenMailbox(game);
		Assert.True(game.RunUntil(() => MailManager.Instance.MailList != null && MailManager.Instance.MailList.Any(x => x.title == title)));
		return MailManager.Instance.MailList.First(x => x.title == title);
	}

	// What the open mail's attachment cells show, the diamonds' and money's rows above the items' grid: icon and amount.
	private static string[] Shown(MailInfo info)
	{
		return info.ValueItemPosition.GetComponentsInChildren<IconAmount>().Concat(info.itemGrid.GetComponentsInChildren<IconAmount>())
			.Select(x => x.IconSprite.spriteName + " " + x.AmountLabel.text).ToArray();
	}

	// The mail's row in the list, tapped: the open mail shows it.
	private MailInfo TapRow(Mail mail)
	{
		MailScrollItem row = null;
		// The list is rebuilt when the last read's answer came (its loading closes), which may move the mails among the rows.
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<LoadingAnimation>() == null));
		Assert.True(game.RunUntil(() => (row = MailWindow.Inst.Grid.GetComponentsInChildren<MailScrollItem>().FirstOrDefault(x => x.SelectMail != null && x.SelectMail.id == mail.id)) != null));
		GameSession.Tap(row, row.name);
		MailInfo info = MailWindow.Inst.MailNormalWindow.GetComponent<MailInfo>();
		Assert.True(info.gameObject.activeSelf);
		Assert.True(game.RunUntil(() => info.titleLabel.text == mail.title), info.titleLabel.text);
		return info;
	}

	private ReceiveMailAttachmentPacketRes Receive(Mail mail)
	{
		ReceiveMailAttachmentPacketRes res = null;
		MailManager.Instance.SendReceiveAttachmentPacket(mail, r => res = r);
		Assert.True(game.RunUntil(() => res != null));
		return res;
	}

	// The player taps the mails' rows in turn: the open mail shows each one's attachments and marks it read; opened
	// again, its receive button pays them once and shows the mail taken, and its remove button deletes it.
	[Fact]
	public void ListReadReceiveAndDeleteMails()
	{
		MailAttachment diamonds = new MailAttachment { itemId = Constants.ItemId.SHOP_COIN, amount = 20 };
		MailAttachment money = new MailAttachment { itemId = Constants.ItemId.MONEY, amount = 300 };
		Mail[] mails =
		{
			SendAndOpen(MailSenderType.System, money),
			SendAndOpen(MailSenderType.System, money, new MailAttachment { itemId = GiftItemId, amount = 2 }, diamonds),
			SendAndOpen(MailSenderType.System, 3),
			SendAndOpen(MailSenderType.System, 0)
		};
		Transform open = MailWindow.Inst.MailNormalWindow.transform;
		MailInfo info = open.GetComponent<MailInfo>();
		int before = BagAmount();
		foreach (Mail mail in mails)
		{
			Assert.Equal((int)MailState.haveNotReceived, mail.state);
			TapRow(mail);
			string[] attachments = mail.attachments.OrderBy(x => x.itemId == diamonds.itemId ? 0 : x.itemId == money.itemId ? 1 : 2)
				.Select(x => "ImgIcon_" + x.itemId + " " + x.amount).ToArray();
			Assert.True(game.RunUntil(() => Shown(info).SequenceEqual(attachments)), string.Join(", ", Shown(info)));
			int read = mail.attachments.Count > 0 ? (int)MailState.haveReceived : (int)MailState.alreadyReceived;
			Assert.True(game.RunUntil(() => MailManager.Instance.MailList.First(x => x.id == mail.id).state == read));
		}
		// Left for the next row, a read mail opened again by its row offers its attachments; once taken it shows the mark.
		foreach (Mail mail in mails.Where(x => x.attachments.Count > 0))
		{
			TapRow(mail);
			Assert.True(info.receiveButton.activeSelf);
			Assert.False(info.receivedSprite.activeSelf);
			GameSession.Tap(open, "receiveButton");
			Assert.True(game.RunUntil(() => MailManager.Instance.MailList.First(x => x.id == mail.id).state == (int)MailState.alreadyReceived));
			Assert.False(info.receiveButton.activeSelf);
			Assert.True(info.receivedSprite.activeSelf);
		}
		Assert.Equal(before + 5, BagAmount());
		TapRow(mails[3]);

		GameSession.Tap(open, "removeButton");
		Assert.True(game.RunUntil(() => MailManager.Instance.MailList.All(x => x.id != mails[3].id)));
		Assert.False(open.gameObject.activeSelf);
		// Opened again, the mailbox doesn't bring it back.
		SendAndOpen(MailSenderType.System, 0);
		Assert.DoesNotContain(MailManager.Instance.MailList, x => x.id == mails[3].id);
		// The back button closes the window.
		GameSession.Tap(MailWindow.Inst, "BackButton");
		Assert.True(game.RunUntil(() => MailWindow.Inst == null || !MailWindow.Inst.gameObject.activeSelf));
	}

	// A treasure and a holy treasure attached, taken by the open mail's receive button, are held as such (the reply's
	// treasures and holyTreasures, which the bag's AddAcquisition adds); a long press on the open mail's row of each
	// shows its detail with the count held.
	[Fact]
	public void AttachedTreasuresArriveHeld()
	{
		const long treasureId = 1710001001, holyId = 1712001001;
		var dataModule = TeldatiaModuleManager.dataModule;
		int treasures = dataModule.treasureService.Treasures.Count(x => x.treasureId == treasureId);
		int holies = dataModule.holyTreasureService.HolyTreasures.Count(x => x.holyTreasureId == holyId);
		Mail mail = SendAndOpen(MailSenderType.System, new MailAttachment { itemId = treasureId, amount = 1 }, new MailAttachment { itemId = holyId, amount = 1 });
		TapRow(mail);
		Assert.True(game.RunUntil(() => MailManager.Instance.MailList.First(x => x.id == mail.id).state == (int)MailState.haveReceived));
		MailInfo info = TapRow(mail);
		GameSession.Tap(info, "receiveButton");
		Assert.True(game.RunUntil(() => info.receivedSprite.activeSelf));
		Assert.Equal(treasures + 1, dataModule.treasureService.Treasures.Count(x => x.treasureId == treasureId));
		Assert.Equal(holies + 1, dataModule.holyTreasureService.HolyTreasures.Count(x => x.holyTreasureId == holyId));

		IconAmount[] rows = info.itemGrid.GetComponentsInChildren<IconAmount>();
		Assert.Equal((treasures + 1).ToString(), AchievementTests.LongPress<TreasureAndSliceSetter>(game, rows[0], "寶物").itemAmount.text);
		Assert.Equal((holies + 1).ToString(), AchievementTests.LongPress<HolySetter>(game, rows[1], "聖物").itemAmount.text);
		TeldatiaModuleManager.guiModule.HideItemTooltipOnTop();
		GameSession.Tap(MailWindow.Inst, "BackButton");
	}

	[Fact]
	public void AnAttachmentIsPaidOnceAndAMailWithoutOneGivesNothing()
	{
		Mail mail = SendAndOpen(MailSenderType.System, 2);
		Assert.Equal(0, Receive(mail).errorCode);
		int before = BagAmount();
		Assert.Equal(-120501, Receive(mail).errorCode);
		Assert.Equal(before, BagAmount());

		Mail empty = SendAndOpen(MailSenderType.System, 0);
		Assert.Equal(-120501, Receive(empty).errorCode);
		Assert.Equal(before, BagAmount());
	}

	[Fact]
	public void APlayersMailGoesAwayOnceItsAttachmentIsTaken()
	{
		Mail mail = SendAndOpen(MailSenderType.Player, 1);
		int before = BagAmount();
		Assert.Equal(0, Receive(mail).errorCode);
		Assert.Equal(before + 1, BagAmount());
		Assert.DoesNotContain(MailManager.Instance.MailList, x => x.id == mail.id);
		SendAndOpen(MailSenderType.System, 0);
		Assert.DoesNotContain(MailManager.Instance.MailList, x => x.id == mail.id);
	}

	// The mail window's receive-all button, once its list holds a taken mail, a player's mail and a system mail.
	[Fact]
	public void ReceivingAllPaysEveryUntakenAttachmentOnce()
	{
		OpenMailbox(game);
		Assert.Equal(0, Receive(SendAndOpen(MailSenderType.System, 4)).errorCode);
		Mail player = SendAndOpen(MailSenderType.Player, 2);
		SendAndOpen(MailSenderType.System, 3);
		int before = BagAmount();
		int untaken = MailManager.Instance.MailList.Where(x => x.state != (int)MailState.alreadyReceived)
			.SelectMany(x => x.attachments).Where(x => x.itemId == GiftItemId).Sum(x => x.amount);
		Assert.True(untaken >= 5);

		GameSession.Tap(MailWindow.Inst, "GetAllButton");

		Assert.True(game.RunUntil(() => BagAmount() == before + untaken));
		Assert.DoesNotContain(MailManager.Instance.MailList, x => x.id == player.id);
		Assert.All(MailManager.Instance.MailList, x => Assert.Equal((int)MailState.alreadyReceived, x.state));
		MailManager.Instance.SendAskGetAllMailAttachment();
		game.RunUntil(() => false, 30);
		Assert.Equal(before + untaken, BagAmount());
	}
}
