using System.Linq;
using Xunit;

// Job 29, Album: the letters (fetters) AlbumView lists are readable once their mission list is completed, as
// AlbumService.SyncFettersData learns from the album server.
[Collection("Game")]
public class AlbumTests
{
	private readonly GameSession game;

	public AlbumTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	[Fact]
	public void ALetterIsReadableOnlyWhenItsMissionListIsCompleted()
	{
		var album = (AlbumService)TeldatiaModuleManager.dataModule.albumService;
		bool done = false;
		TeldatiaThread.Start(Sync(album.SyncFettersData(), () => done = true));
		Assert.True(game.RunUntil(() => done));

		// The album server reports the mission lists 3001010001 and 3001010002 completed.
		Assert.True(album.fettersData.Single(x => x.missionList.id == 3001010001).hasReadable);
		Assert.False(album.fettersData.Single(x => x.missionList.id == 3001010099).hasReadable);
	}

	private static System.Collections.IEnumerator Sync(System.Collections.IEnumerator sync, System.Action done)
	{
		yield return sync;
		done();
	}
}
