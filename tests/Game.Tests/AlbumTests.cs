using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 29, Album: AlbumView opens by the home page's call, on its scene Albummap; its entrance opens the three books
// (the story chapters, the letters, the characters), each syncing with the album server what the player has
// completed of their mission lists and the partners he has, and its pages' handlers read what is open.
[Collection("Game")]
public class AlbumTests
{
	private readonly GameSession game;

	public AlbumTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	private static AlbumService Album
	{
		get { return (AlbumService)TeldatiaModuleManager.dataModule.albumService; }
	}

	/// <summary>
	/// Opens the album, at its shelf: a book an earlier visit left open is closed by the back button (the camera's
	/// back clip ends in CloseBookEven), unless shelf is false.
	/// </summary>
	private AlbumView Shelf(bool shelf = true)
	{
		AlbumView left = AlbumView.Inst;
		// The home page's collection button.
		View before = ViewManager.Inst.CurrentView;
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is HomepageView home && home != before && HomepageManager.manager.CanClick()));
		GameSession.Tap(ViewManager.Inst.CurrentView, "CollectButton");
		// Its start takes its typed books from its book slots once the scene is in, then shows the entrance or
		// rebuilds the saved history (and clears it).
		Assert.True(game.RunUntil(() => AlbumView.Inst != null && AlbumView.Inst != left && AlbumView.Inst.albumCharacterInfo == AlbumView.Inst.albumInfo[2] && Album.historyCached == null));
		AlbumView view = AlbumView.Inst;
		if (shelf && !view.albumEntrance.gameObject.activeSelf)
		{
			GameSession.Tap(view, "btn_Back");
			Assert.True(game.RunUntil(() => view.albumEntrance.gameObject.activeSelf));
		}
		return view;
	}

	/// <summary>
	/// From the album's shelf, a book tapped, once it has synced (synced() true) and the camera's drop clip has listed its left
	/// page (InitLeftEven).
	/// </summary>
	private T OpenBook<T>(string button, System.Func<bool> synced) where T : AlbumInfo
	{
		AlbumView view = Shelf();
		GameSession.Tap(view.albumEntrance, button);
		T book = view.albumInfo.OfType<T>().Single();
		Assert.True(game.RunUntil(() => book.gameObject.activeSelf && synced() && book.leftGrid.GetChildList().Count > 0));
		return book;
	}

	private static T Cell<T>(UIGrid grid, int index) where T : Component
	{
		return grid.GetChildList()[index].GetComponent<T>();
	}

	/// <summary>
	/// A mission list of story missions (no battle) won, unless it is already: each story plays as the mission node
	/// opens it on the mission map (ChangeViewToStory; a battle view would find no battle to load).
	/// </summary>
	private void Won(MissionListData list)
	{
		var missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		missions.MissionProgressInit();
		Assert.True(game.RunUntil(() => missions.IsMissionProgressInit));
		foreach (MissionData mission in list.IsMissionComplete() ? new MissionData[0] : list.missionGroup)
		{
			Assert.True(mission.IsStoryType() && !mission.IsBattleType());
			TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && map.IsCurrentChildView(map), 3000));
			TeldatiaModuleManager.guiModule.ChangeViewToStory(mission);
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is StorySystem story && story.IsCurrentChildView(story)));
			// Its skip button ends the story; the end reports the mission won and goes back to the map.
			GameSession.Tap(ViewManager.Inst.CurrentView, "skipButton");
			Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && map.IsCurrentChildView(map), 3000));
			// The map's start may run again as its country's data come: it settles first.
			EngineLoop.RunFrames(60);
		}
		Assert.True(list.IsMissionComplete());
	}

	[Fact]
	public void TheStoryBookReadsTheStoriesOfAChaptersCompletedList()
	{
		// The chapter holds the master story's lists; its last (the story mission) won, the first not.
		ChapterData chapter = Album.chapterData.Single();
		MissionListData won = chapter.missionListGroup.Last();
		Won(won);
		chapter.hasReadable = false;
		AlbumMasterInfo book = OpenBook<AlbumMasterInfo>("MasterBook", () => chapter.hasReadable);
		Assert.Same(AlbumView.Inst.albumMasterInfo, book);
		AlbumMasterChapter_ListCell cell = Cell<AlbumMasterChapter_ListCell>(book.leftGrid, 0);
		Assert.True(cell.open.activeSelf);
		Assert.Equal("旅程的開始", cell.open_nameText.text);

		// The chapter's page lists its lists: an unwon one is closed and reads nothing; the won one plays its stories.
		GameSession.Tap(cell, cell.name);
		Assert.Equal("旅程的開始", book.storyNameText.text);
		AlbumMasterStory_ListCell closed = Cell<AlbumMasterStory_ListCell>(book.storyGrid, 0);
		AlbumMasterStory_ListCell open = Cell<AlbumMasterStory_ListCell>(book.storyGrid, chapter.missionListGroup.Length - 1);
		Assert.True(closed.close.activeSelf && open.open.activeSelf);
		Album.stories = null;
		GameSession.Tap(closed, closed.name);
		Assert.Null(Album.stories);
		GameSession.Tap(open, open.name);
		Assert.Equal(won.missionGroup, Album.stories);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AlbumStorySystem));
		// The album opens again at the book, which closes to the shelf.
		Shelf();
	}

	[Fact]
	public void TheLettersBookReadsALetterWhoseMissionIsWon()
	{
		FettersData letter = Album.fettersData.First();
		Won(letter.missionList);
		letter.hasReadable = false;
		AlbumFettersInfo book = OpenBook<AlbumFettersInfo>("FettersBook", () => letter.hasReadable);
		Assert.Same(AlbumView.Inst.albumFettersInfo, book);
		List<AlbumMasterChapter_ListCell> cells = book.leftGrid.GetChildList().Select(x => x.GetComponent<AlbumMasterChapter_ListCell>()).ToList();
		Assert.Equal(Album.fettersData.Length, cells.Count);
		Assert.True(cells[0].open.activeSelf && cells[1].close.activeSelf);

		// A letter's page shows the partners it needs, the player's own open. The second letter's mission is not won
		// (nor can be: its list is on no node): its story stays closed, its button hidden.
		GameSession.Tap(cells[1], cells[1].name);
		AlbumFettersChar_ListCell partner = Cell<AlbumFettersChar_ListCell>(book.charGrid, 0);
		Assert.True(partner.open.activeSelf);
		Assert.Equal(Album.fettersData[1].missionList.precondition.Single().partner.name, partner.open_nameText.text);
		Assert.True(book.closeStory.activeSelf && book.closeStoryText.activeSelf && !book.openStory.activeSelf);

		// The first letter's story opens and plays.
		GameSession.Tap(cells[0], cells[0].name);
		Assert.True(book.openStory.activeSelf);
		GameSession.Tap(book, "openStory");
		Assert.Equal(letter.missionList.missionGroup, Album.stories);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is AlbumStorySystem));
		Shelf();
	}

	// The album opens again at the letter it was left at, each time (the page restored keeps its index).
	[Fact]
	public void TheLettersBookOpensAgainAtTheLetterLeft()
	{
		FettersData letter = Album.fettersData.First();
		Won(letter.missionList);
		letter.hasReadable = false;
		AlbumFettersInfo book = OpenBook<AlbumFettersInfo>("FettersBook", () => letter.hasReadable);
		AlbumMasterChapter_ListCell second = Cell<AlbumMasterChapter_ListCell>(book.leftGrid, 1);
		GameSession.Tap(second, second.name);
		Assert.True(book.closeStory.activeSelf && !book.openStory.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			book = Shelf(false).albumFettersInfo;
			Assert.True(book.gameObject.activeSelf && book.closeStory.activeSelf && !book.openStory.activeSelf);
		}
		Shelf();
	}

	[Fact]
	public void TheCharactersBookOpensTheDetailsOfAPartnerHad()
	{
		CharacterData character = Album.characterData.Single();
		character.hasPartner = false;
		AlbumCharacterInfo book = OpenBook<AlbumCharacterInfo>("CharacterBook", () => character.hasPartner);
		Assert.Same(AlbumView.Inst.albumCharacterInfo, book);
		AlbumMasterChapter_ListCell cell = Cell<AlbumMasterChapter_ListCell>(book.leftGrid, 0);
		Assert.True(cell.open.activeSelf);
		Assert.Equal(character.partner.name, cell.open_nameText.text);

		// The character's page: its story waits for its mission, its partner's details open, every entry unlocked.
		GameSession.Tap(cell, cell.name);
		Assert.True(book.closeStory.activeSelf && book.partnerDetailButton.activeSelf);
		character.hasDetailData = null;
		GameSession.Tap(book, "partnerDetailButton");
		Assert.True(game.RunUntil(() => character.hasDetailData != null));
		AlbumPartnerDetail detail = AlbumView.Inst.albumPartnerDetail;
		Assert.True(detail.gameObject.activeSelf);
		Assert.Equal(new[] { 1, 1 }, character.hasDetailData);
		// Its switch button turns the portrait to the 3D model (its rotate button shown) and back.
		GameSession.Tap(detail, "switch3D_L2DButton");
		Assert.True(detail.rotatePartnerModelButton.gameObject.activeSelf && !detail.live2DExpressionButton.gameObject.activeSelf);
		GameSession.Tap(detail, "switch3D_L2DButton");
		Assert.True(detail.live2DExpressionButton.gameObject.activeSelf && !detail.rotatePartnerModelButton.gameObject.activeSelf);

		// Back to the book (the back button shown with the view), then the book closed.
		Assert.True(AlbumView.Inst.btn_Back.activeInHierarchy);
		GameSession.Tap(AlbumView.Inst, "btn_Back");
		Assert.True(book.gameObject.activeSelf);
		GameSession.Tap(AlbumView.Inst, "btn_Back");
		Assert.True(game.RunUntil(() => AlbumView.Inst.albumEntrance.gameObject.activeSelf));
	}
}
