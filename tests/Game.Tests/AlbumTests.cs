using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 29, Album: the three books AlbumView lists (chapters, letters, characters) and a character's details, as
// AlbumService learns them from the album server: what the player has completed of their mission lists, and the
// partners he has.
[Collection("Game")]
public class AlbumTests
{
	private readonly GameSession game;

	public AlbumTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private void Run(System.Collections.IEnumerator sync)
	{
		bool done = false;
		TeldatiaThread.Start(Then(sync, () => done = true));
		Assert.True(game.RunUntil(() => done));
	}

	private static System.Collections.IEnumerator Then(System.Collections.IEnumerator sync, System.Action done)
	{
		yield return sync;
		done();
	}

	[Fact]
	public void TheBooksShowTheMissionListsCompletedAndThePartnersHad()
	{
		var album = (AlbumService)TeldatiaModuleManager.dataModule.albumService;
		var missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		var battles = TeldatiaModuleManager.dataModule.battleService;
		ChapterData chapter = album.chapterData.Single();
		MissionListData story = chapter.missionListGroup.Single();
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		if (!story.IsMissionComplete())
		{
			// The chapter's story mission won, as the story map plays it with the team the team view sets.
			TeldatiaModuleManager.dataModule.teamService.team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToArray();
			missions.BattleMissionType = MissionType.Normal;
			missions.BattleType = BattleType.None;
			battles.mBattlePacketRes = null;
			battles.mBattleResultPacketRes = null;
			missions.ChangeViewToBattle(story.missionGroup[0], new List<long>(), 0);
			Assert.True(game.RunUntil(() => battles.mBattlePacketRes != null));
			battles.mBattleResultType = 1;
			new GameObject("StageManager").AddComponent<StageManager>().SendResultPacket();
			Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null));
			missions.MissionProgressInit();
			Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		}
		// The album opens by the home page's call, on its scene Albummap; the chapters' book syncs what was completed.
		((GUIModule)TeldatiaModuleManager.guiModule).ChangeViewToAlbum();
		Assert.True(game.RunUntil(() => AlbumView.Inst != null && AlbumMap.Inst != null));
		chapter.hasReadable = false;
		AlbumView.Inst.albumEntrance.OnClick_MasterBook();
		Assert.True(game.RunUntil(() => chapter.hasReadable));

		// The letters' and characters' books: a blank placeholder's book slots are plain pages, so their data syncs
		// as those pages' Initialize does. No letter's mission is done yet: each is closed, showing the partners it needs.
		Run(album.SyncFettersData());
		Assert.All(album.fettersData, x => Assert.False(x.hasReadable));
		Assert.Equal(2101000001, album.fettersData.Single(x => x.missionList.id == 3001010001).missionList.precondition.Single().partner.id);

		// A character whose partner the player has: its story waits for its mission, its details are open.
		Run(album.SyncCharacterData());
		CharacterData character = album.characterData.Single();
		Assert.True(character.hasPartner);
		Assert.False(character.hasReadable);
		Run(album.SyncCharacterDetailData(character.partner.id));
		Assert.All(character.hasDetailData, x => Assert.Equal(1, x));
	}
}
