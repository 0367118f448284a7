using Xunit;

// Account info: AccountInfoView and ChangeNameTutorialWindow rename the player through
// AccountInfoManager.SendChangeNicknamePacket; VirtualServer checks the name by the client's rules.
[Collection("Game")]
public class AccountTests
{
	private readonly GameSession game;

	public AccountTests(GameSession game)
	{
		this.game = game;
	}

	private bool? Rename(string nickname)
	{
		bool? accepted = null;
		AccountInfoManager.SendChangeNicknamePacket(nickname, ok => accepted = ok);
		Assert.True(game.RunUntil(() => accepted.HasValue), "no answer to ChangeNicknamePacket");
		return accepted;
	}

	[Fact]
	public void ANewNicknameIsTheAccountsName()
	{
		Assert.True(game.LoggedIn);
		string name = "Hero" + System.DateTime.Now.Ticks % 1000;

		Assert.True(Rename(name));
		Assert.Equal(name, TeldatiaModuleManager.dataModule.playerService.Nickname);
	}

	[Fact]
	public void ANicknameBreakingTheRulesLeavesTheNameAsItWas()
	{
		Assert.True(game.LoggedIn);
		string before = TeldatiaModuleManager.dataModule.playerService.Nickname;

		Assert.False(Rename("two words"));
		Assert.False(Rename(new string('a', 40)));
		Assert.Equal(before, TeldatiaModuleManager.dataModule.playerService.Nickname);
	}
}
