using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Contract for creating UI objects, popups and tooltips, and for switching between the game's
/// views.
/// </summary>
public interface IGUIModule
{
	/// <summary>
	/// Coroutine: the caller must run it, for example with StartCoroutine, and the GameObject
	/// arrives through callback rather than as a return value.
	/// </summary>
	IEnumerator CreateGameObject(string assetId, Transform parent, Action<GameObject> callback);

	/// <summary>
	/// Root object that callers can use as a parent for UI they create.
	/// </summary>
	GameObject UI_ROOT { get; }
	
	/// <summary>
	/// Shows the effect of the pop up text.
	/// </summary>
	/// <param name="inputString">Input string.</param>
	void ShowPopupTextEffect(string inputString);

	/// <summary>
	/// Shows the item tooltip reset position.
	/// </summary>
	/// <param name="conectObject">Conect object.</param>
	/// <param name="iItem">I item.</param>
	void ShowItemTooltipResetPosition(GameObject conectObject, ItemData iItem);

	/// <summary>
	/// Hides the item tooltip on top.
	/// </summary>
	void HideItemTooltipOnTop();

	/// <summary>
	/// ECoins the not enough message.
	/// </summary>
	/// <param name="_titleMessage">Title message.</param>
	/// <param name="_cancelMessage">Cancel message.</param>
	/// <param name="_goMessage">Go message.</param>
	/// <param name="_onCancelClick">On cancel click.</param>
	/// <param name="_onGoClick">On go click.</param>
	void ShowECoinNotEnoughMessage(string _titleMessage, string _cancelMessage, string _goMessage, Action<GameObject> _onCancelClick, Action<GameObject> _onGoClick);

	/// <summary>
	/// Changes the view to homepage.
	/// </summary>
	void ChangeViewToHomepage();

	/// <summary>
	/// Changes the view to homepage with private chat.
	/// </summary>
	void ChangeViewToHomepageWithPrivateChat();

	/// <summary>
	/// Changes the view to mission system.
	/// </summary>
	/// <param name="_endFunc">End func.</param>
	void ChangeViewToMissionSystem(Action _endFunc = null);

	/// <summary>
	/// Changes the view to daily mission.
	/// </summary>
	void ChangeViewToDailyMission();

	/// <summary>
	/// Changes the view to activity mission.
	/// </summary>
	void ChangeViewToActivityMission();

	/// <summary>
	/// Changes the view to angel eye.
	/// </summary>
	void ChangeViewToAngelEye();

	/// <summary>
	/// Changes the view to partner system.
	/// </summary>
	void ChangeViewToPartnerSystem();

	/// <summary>
	/// Changes the view to partner system with parameter.
	/// </summary>
	/// <param name="partnerId">Partner identifier.</param>
	/// <param name="pageTag">Page tag.</param>
	/// <param name="additionalId">Additional identifier.</param>
	void ChangeViewToPartnerSystemWithParam(long partnerId, PartnerSystem.PageTag pageTag, long additionalId);

	/// <summary>
	/// Changes the view to friend system.
	/// </summary>
	void ChangeViewToFriendSystem();

	/// <summary>
	/// Changes the view to team up system.
	/// </summary>
	void ChangeViewToTeamUpSystem();

	/// <summary>
	/// Changes the view to login.
	/// </summary>
	void ChangeViewToLogin();

	/// <summary>
	/// Separate from ChangeViewToLogin so that the game manager has its own entry point to the
	/// login view.
	/// </summary>
	void ChangeViewToLoginFromGameManager();

	/// <summary>
	/// Changes the view to cobattle UI view.
	/// </summary>
	void ChangeViewToCobattleUIView();

	/// <summary>
	/// Changes the view to cobattle.
	/// </summary>
	void ChangeViewToCobattle();

	/// <summary>
	/// Changes the view to battle whithisGameOver.
	/// </summary>
	/// <param name="isGameOver">view to FameOver</param>
	void ChangeViewToBattleResult(bool isGameOver);
	
	/// <summary>
	/// Changes the view to cobattle whithisGameOver.
	/// </summary>
	/// <param name="isGameOver">view to result from cobattle</param>
	void ChangeViewToCobattleResult(bool isGameOver);
	/// <summary>
	/// Takes the server's boss battle result packet directly, so the caller must already hold the
	/// response before switching views.
	/// </summary>
	void ChangeViewToAngelEyeBossBattleResult(Packet.AngelEyeBossBattleResultPacketRes resPacket);


	/// <summary>
	/// Changes the view to kacha system.
	/// </summary>
	void ChangeViewToKachaSystem();

	/// <summary>
	/// Changes the view to account info.
	/// </summary>
	void ChangeViewToAccountInfo();

	/// <summary>
	/// Changes the view to invite code.
	/// </summary>
	void ChangeViewToInviteCode();

  /// <summary>
  /// Changes the view to achievement system.
  /// </summary>
  void ChangeViewToAchievementSystem();

  /// <summary>
  /// Changes the view to activity system.
  /// </summary>
  void ChangeViewToActivitySystem();

  /// <summary>
  /// Changes the view to activity vip system.
  /// </summary>
  void ChangeViewToActivityVipSystem();

  /// <summary>
  /// Changes the view to charts system.
  /// </summary>
  void ChangeViewToChartsSystem();
  
  /// <summary>
  /// Chang to the view of charts system of the specified court.
  /// </summary>
  /// <param name="activityId">Activity id.</param>
  void ChangeViewToChartsSystemChild(long activityId);

  /// <summary>
  /// Changes the view to album.
  /// </summary>
	void ChangeViewToAlbum();

  /// <summary>
  /// Changes the view to the Arena
  /// </summary>
  void ChangeViewToArenaSystem(ArenaService.ChangeViewType type = ArenaService.ChangeViewType.None);
  
  /// <summary>
  /// Changes the view to the Arene battle.
  /// </summary>
  void ChangeViewToArenaBattle();

  /// <summary>
  /// Changes the view to battle adjust.
  /// </summary>
  void ChangeViewArenaToBattleAdjust();
  
  /// <summary>
  /// Changes the view of the Trial Tower
  /// </summary>
  void ChangeViewToTrialTower(TrialTowerService.ChangeViewType type = TrialTowerService.ChangeViewType.home);
  
  /// <summary>
  /// Changes the view of the Trial Tower
  /// </summary>
  void ChangeViewTrialTowerToBattleAdjust();

  /// <summary>
  /// Changes the view of the Store
  /// </summary>
  /// <param name="param">Store param.</param>
  /// <param name="endFunc">End func.</param>
	void ChangeViewToStore(object param = null, Action endFunc = null);
  /// <summary>
  /// Opens the store at the pane for one store type, unlike ChangeViewToStore, which takes an
  /// untyped param.
  /// </summary>
  void ChangeViewToStorePane(Packet.Store.StoreType _storeType);

  /// <summary>
  /// Shows the infinite view.
  /// </summary>
  void ChangeViewToInfiniteView();
  
  /// <summary>
  /// Changes the view infinite view to battle adjust.
  /// </summary>
  void ChangeViewInfiniteViewToBattleAdjust();
  
  /// <summary>
  /// Changes the view to homepage equip system.
  /// </summary>
  void ChangeViewToHomepageEquipSystem();

  /// <summary>
  /// Changes the view to homepage equip system with parameter.
  /// </summary>
  void ChangeViewToHomepageEquipSystemWithParam(HomepageEquipSystemVer5.EquipTagEnum pageTag, int additionalId);

  /// <summary>
  /// Watchs the story.
  /// </summary>
  /// <param name="storyId">Story identifier.</param>
  void WatchStory(long storyId);

  /// <summary>
  /// Changes the view to story.
  /// </summary>
  void ChangeViewToStory(MissionData missionData, bool isTutorial = false);

  /// <summary>
  /// Changes the view to battle tutorial.
  /// </summary>
  void ChangeViewToBattleTutorial();

  /// <summary>
  /// Changes the view to battle tutorial from account view.
  /// </summary>
  void ChangeViewToBattleTutorialFromAccountView();

  /// <summary>
  /// Changes the view to battle advance.
  /// </summary>
  /// <param name="isAccountView">If set to <c>true</c> is account view.</param>
  void ChangeViewToBattleAdvanced(bool isAccountView);

  /// <summary>
  /// Changes the view to homepage treasure system.
  /// </summary>
  void ChangeViewToHomepageTreasureSystem();

  /// <summary>
  /// Changes the view to homepage treasure system with parameter.
  /// </summary>
  void ChangeViewToHomepageTreasureSystemWithParam(TreasureSystemEntrance.TreasureTagEnum pageTag, int additionalId);

  /// <summary>
  /// Changes the view to league system.
  /// </summary>
  void ChangeViewToLeagueSystem();

  /// <summary>
  /// Changes the view to league battle system.
  /// </summary>
  void ChangeViewToLeagueBattleSystem();
  
  /// <summary>
  /// Changes the view to iap store.
  /// </summary>
  void ChangeViewToIapStore();
  
  /// <summary>
  /// Changes the view to V.I.P
  /// </summary>
  void ChangeViewToVIP(Action _closeFunc = null);
  
  /// <summary>
  /// Changes the view to smelt system
  /// </summary>
  void ChangeViewToSmeltSystem();
  
  /// <summary>
  /// Changes the view to smelt system with parameter.
  /// </summary>
  void ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum pageTag, int additionalId = -1);

  /// <summary>
  /// Changs the view to Equip Customize System.
  /// </summary>
  void ChangeViewToEquipWarehouseSystem();

  /// <summary>
  /// Changs the view to Equip Customize System with param.
  /// </summary>
  void ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum pageTag, int additionalId = -1);

  /// <summary>
  /// The name is spelled "Chang" here; callers must match it exactly.
  /// </summary>
  void ChangViewToActivityMixEntrance();

  /// <summary>
  /// confirmFunc is the action run when the player confirms the full-bag message.
  /// </summary>
  void ShowBagFullWindow(string message, Action confirmFunc);

  /// <summary>
  /// Same shape as ShowBagFullWindow, but used when the mailbox is full.
  /// </summary>
  void ShowMailFullWindow(string message, Action confirmFunc);

  /// <summary>
  /// Test icon id for all item id 
  /// </summary>
  string TestIconAssetId{ get; }

  /// <summary>
  /// Changes the sprite.
  /// </summary>
  /// <param name="iUISprite">I user interface sprite.</param>
  /// <param name="atlasName">Atlas name.</param>
  /// <param name="spriteName">Sprite name.</param>
  void ChangeSprite(UISprite iUISprite, string atlasName, string spriteName);

  /// <summary>
  /// Changes the sprite.
  /// </summary>
  /// <param name="iUISprite">I user interface sprite.</param>
  /// <param name="spriteName">Sprite name.</param>
  void ChangeSprite(UISprite iUISprite, string spriteName);

  /// <summary>
  /// Sorts the depth of the panel.
  /// </summary>
  /// <param name="iObject">I object.</param>
  /// <param name="depth">Depth.</param>
  void SortPanelDepth(GameObject iObject, int depth = 0);

  /// <summary>
  /// Coroutine: the atlas arrives through response, so callers must start it and wait for the
  /// callback.
  /// </summary>
  IEnumerator GetAtlas(string atlasName, Action<UIAtlas> response);

  /// <summary>
  /// Coroutine that builds one DynamicBatchingTexture from several texture names and delivers it
  /// through callback.
  /// </summary>
  IEnumerator CreateDynamicBatchingTexture(string[] textureName, Action<DynamicBatchingTexture> callback);

  /// <summary>
  /// Applies one named texture from a batched texture to a UITexture. The name should be one of
  /// those passed to CreateDynamicBatchingTexture.
  /// </summary>
  void SetDynamicBatchingTexture(DynamicBatchingTexture DBTexture, string textureName, UITexture Obj);

  /// <summary>
  /// Navigates by system id instead of through a dedicated ChangeViewTo method.
  /// </summary>
  void ChangeViewBySystemId(SystemIdEnum systemIdEnum);

  /// <summary>
  /// Also declared on IHomepageService; both take a SystemIdEnum.
  /// </summary>
  bool IsSystemOpen(SystemIdEnum systemIdEnum);
}
