/*
 * Acts as the game's UI service: it spawns prefabs as NGUI children, switches to named views
 * through ViewManager, and opens popup windows. The static helpers set sprites, textures, labels
 * and character models, all loaded asynchronously through the asset module. Most view switches
 * pass their arguments to ViewManager as a single payload, often a list the target view reads by
 * position. Navigation by SystemIdEnum first checks the open state, then reuses the same
 * view-switch methods. The isChangingToLogin flag keeps login switches from overlapping, and
 * GotoLogoScene removes every module before reloading the logo scene.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static helpers have no instance of their own, so they reach the registered IGUIModule through
/// the guiModule property. Instance coroutine methods start their work with the StartCoroutine they
/// inherit.
/// </summary>
public class GUIModule : TeldatiaModule, IGUIModule
{
    private TextEffect textEffectController = null;
    /// <summary>
    /// Guard for ChangeViewToLogin. It is set on entry and cleared only in the completion callback
    /// of the LoginView load, so repeated calls during that load return at once.
    /// </summary>
    private bool isChangingToLogin = false;

    //Constructor
    public GUIModule()
    {
    }

    /// <summary>
    /// Looked up on every access, so static callers always get whichever IGUIModule
    /// TeldatiaModuleManager holds at that moment.
    /// </summary>
    private static IGUIModule guiModule
    {
        get { return TeldatiaModuleManager.guiModule; }
    }

    public override IEnumerator Initialize()
    {
        yield break;
    }

    private IEnumerator BuildDefaultGameObjectWait()
    {
        yield break;
    }

    /// <summary>
    /// Loads the prefab, adds it as a child of parent with NGUITools, and moves its widgets' depths
    /// above the parent's widget. The callback receives the instance, or null if the prefab failed
    /// to load. If adding or adjusting the child throws MissingReferenceException or
    /// NullReferenceException, the warning is logged and the callback is not invoked at all.
    /// </summary>
    public IEnumerator CreateGameObject(string assetId, Transform parent, Action<GameObject> callback)
    {
        AssetModule assetModule = TeldatiaModuleManager.FindModule<AssetModule>();
        // Yielding the inner coroutine means a caller that yields on CreateGameObject resumes only
        // after the load delegate has run.
        yield return StartCoroutine(assetModule.LoadAsset(assetId, delegate(GameObject prefab)
        {
            if (prefab != null) 
            {
                try
                {
                    GameObject instance = NGUITools.AddChild(parent.gameObject, prefab);

                    // The depth shift applies only when the parent itself carries a UIWidget.
                    // Under a plain Transform the prefab keeps its own depths.
                    UIWidget parentWidget = parent.gameObject.GetComponent<UIWidget>();
                    if (parentWidget != null)
                    {
                        // The true argument includes inactive children, so widgets that are
                        // enabled later are already layered correctly.
                        UIWidget[] widgets = instance.GetComponentsInChildren<UIWidget>(true);
                        foreach (UIWidget widget in widgets)
                        {
                            // Offsets rather than overwrites, which keeps the prefab's internal
                            // order. With a parent depth of 10, child depths 0 and 2 become 10 and
                            // 12.
                            widget.depth += parentWidget.depth;
                        }
                    }

                    if (callback != null)
                    {
                        callback(instance);
                    }
                }
                catch (UnityEngine.MissingReferenceException exp)
                {
                    TeldatiaDebug.LogWarning(exp.ToString());
                    if (callback != null) { callback = null; }
                }
                catch (System.NullReferenceException exp)
                {
                    TeldatiaDebug.LogWarning(exp.ToString());
                    if (callback != null) { callback = null; }
                }
            }
            else if (callback != null)
            {
                // A null argument tells the caller the asset was not found, which is different
                // from the exception branches, where nothing is called back.
                callback(null);
            }
        }));
    }

    /// <summary>
    /// Copies local values, so the two transforms end up visually aligned only when their parents
    /// share the same frame.
    /// </summary>
    public void CopyPosRotScale(Transform to, Transform from)
    {
        to.localPosition = from.localPosition;
        to.localRotation = from.localRotation;
        to.localScale = from.localScale;
    }

    /// <summary>
    /// Resets to the parent's origin with no rotation and unit scale.
    /// </summary>
    public void SetPosRotScaleToDefault(Transform to, Transform from)
    {
        to.localPosition = Vector3.zero;
        to.localRotation = Quaternion.identity;
        to.localScale = new Vector3(1, 1, 1);
    }

    public GameObject UI_ROOT
    {
        // Read from the ViewManager singleton on each access, not cached.
        get { return ViewManager.Inst.UI_Root; }
    }

    public void ShowPopupTextEffect(string inputString)
    {
        TextEffectWindow.OpenByResources(inputString);
    }

    /// <summary>
    /// For an object at screen x 800 on a camera 1280 pixels wide, 800 is greater than 640, so the
    /// anchor x becomes 320. The anchor y is half the height.
    /// </summary>
    public void ShowItemTooltipResetPosition(GameObject connectObject, ItemData iItem)
    {
        // 以物件的相機為基準，決定應該在物件的左側或右側顯示 Item Tooltip（左右之間的間距為 0.25）。
        var uiCamera = ViewManager.Inst.UI_Camera.GetComponent<Camera>();

        var screenPoint = uiCamera.WorldToScreenPoint(connectObject.transform.position);
        var screenStartX = screenPoint.x > uiCamera.pixelWidth * 0.5f ? uiCamera.pixelWidth * 0.25f : uiCamera.pixelWidth * 0.75f;
        // pixelHeight is an int, so this is integer division: a height of 721 gives 360.
        var screenStartY = uiCamera.pixelHeight / 2;
        // Reusing the object's own screen depth keeps the anchor in the same depth plane as
        // connectObject.
        var screenStart = uiCamera.ScreenToWorldPoint(new Vector3(screenStartX, screenStartY, screenPoint.z));
        // The anchor is converted into connectObject's local space because that transform is
        // passed to the window together with the point.
        var localStart = connectObject.transform.InverseTransformPoint(screenStart);

        ItemDetailWindow.OpenByResources(iItem, null, connectObject.transform, localStart);
    }

    public void HideItemTooltipOnTop()
    {
        ItemDetailWindow.Close();
    }

    /// <summary>
    /// Collects every UIPanel under iObject, including inactive ones and iObject's own. It then
    /// gives them consecutive depths starting at depth + 1, ordered by their current depth. OrderBy
    /// is stable, so panels with equal depths keep their hierarchy order. With depth 10, panels at
    /// depths 5, 2 and 5 become 12, 11 and 13.
    /// </summary>
    public void SortPanelDepth(GameObject iObject, int depth = 0)
    {
        UIPanel[] tempPanels = iObject.GetComponentsInChildren<UIPanel>(true);
        List<UIPanel> panels = tempPanels.OrderBy(x => x.depth).ToList();
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].depth = depth + i + 1;
        }
    }

    /// <summary>
    /// The full-screen loading animation is opened here before calling the load variant named
    /// NonAutoClose. Closing it is left to code outside this method.
    /// </summary>
    public void ChangeViewToHomepage()
    {
        LoadingAnimation.Open(LoadingAnimationType.FullScreen);
        ViewManager.LoadViewNonAutoCloseLoadingAni("Homepage");
        // Clears the recorded view list right after requesting the Homepage load.
        ViewManager.ClearRecordLoadView();

        //login結束一定會回homepage，所以在這邊送 RankingRewardPacket
        TeldatiaModuleManager.dataModule.arenaService.SendGetRankingRewardPacket();
    }

    /// <summary>
    /// If Homepage is already current, the chat is shown immediately and the friend info window is
    /// closed. Otherwise Homepage is loaded with the chat setup as its completion callback. Only
    /// that branch sends the ranking reward packet, as ChangeViewToHomepage does.
    /// </summary>
    public void ChangeViewToHomepageWithPrivateChat()
    {
        // The delegate reads HomepageManager.manager.homepageView when it runs, not when it is
        // created. That is why the load branch defers it until Homepage has finished loading.
        Action afterHomepageLoad = delegate()
        {
            TeldatiaModuleManager.chatroomModule.chatChannelType = Packet.ChatChannelType.PRIVATE;
            TeldatiaModuleManager.chatroomModule.Show(HomepageManager.manager.homepageView.gameObject);
        };

        if (ViewManager.Inst.CurrentView is HomepageView)
        {
            afterHomepageLoad();

            //從他人資訊過來的
            FriendInfoWindow.Close();
        }
        else
        {
            LoadingAnimation.Open(LoadingAnimationType.FullScreen);
            ViewManager.LoadViewNonAutoCloseLoadingAni("Homepage", null, null, afterHomepageLoad);
            TeldatiaModuleManager.dataModule.arenaService.SendGetRankingRewardPacket();
        }
    }

    /// <summary>
    /// _endFunc is forwarded as the load's completion callback and may be null.
    /// </summary>
    public void ChangeViewToMissionSystem(Action _endFunc = null)
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("MissionCountryView", null, null, _endFunc);
    }

    public void ChangeViewToDailyMission()
    {
        ViewManager.LoadView("MissionDailyView");
    }

    public void ChangeViewToActivityMission()
    {
        ViewManager.LoadView("MissionActivityView");
    }

    public void ChangeViewToAngelEye()
    {
        // Delegates to MissionCountryView's static method rather than loading a view by name.
        MissionCountryView.ChangeViewToAngelEye();
    }

    public void ChangeViewToPartnerSystem()
    {
        ViewManager.LoadView("PartnerSystemVer3");
    }

    /// <summary>
    /// The payload is a List&lt;long&gt; in fixed order: partnerId, then the page tag's underlying
    /// value, then additionalId. A tag with value 2 gives [partnerId, 2, additionalId], and
    /// PartnerSystemVer3 has to read it by index.
    /// </summary>
    public void ChangeViewToPartnerSystemWithParam(long partnerId, PartnerSystem.PageTag pageTag, long additionalId)
    {
        List<long> sendList = new List<long>();
        sendList.Add(partnerId);
        sendList.Add(Convert.ToInt32(pageTag));
        sendList.Add(additionalId);

        ViewManager.LoadView("PartnerSystemVer3", sendList);
    }

    public void ChangeViewToFriendSystem()
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("FriendSystemUI");
    }

    public void ChangeViewToTeamUpSystem()
    {
        //Global field 1 => entry from Account System
        //Global field 0 => entry from other Systems (Card Info at Homepage)
        ViewManager.LoadViewNonAutoCloseLoadingAni("TeamUpView", null, 1);
    }

    //login返回
    public void ChangeViewToLogin()
    {
        //中斷此流程
        if (isChangingToLogin)
        {
            return;
        }
        // The flag is set before any disconnect or logout work, so a call that arrives during that
        // work also returns early.
        isChangingToLogin = true;

        var networkModule = TeldatiaModuleManager.networkModule;
        // Disconnect only when a connection exists, so this path also works after the network has
        // already dropped.
        if (networkModule.IsConnected)
        {
            networkModule.Disconnect();
        }

        var dataModule = TeldatiaModuleManager.dataModule;
        // OnLogoutToServerPage runs while IsLoginToServer is still true, and only afterwards is
        // the flag cleared. This keeps the logout step from running twice.
        if (dataModule.loginService.IsLoginToServer)
        {
            dataModule.OnLogoutToServerPage();
            dataModule.loginService.IsLoginToServer = false;
        }

        // The lambda is the only place the guard is reset. Until LoginView reports completion,
        // further calls to ChangeViewToLogin do nothing.
        ViewManager.LoadViewWithoutLoadingAni("LoginView", null, null, () =>
        {
            isChangingToLogin = false;
        });
    }

    //不做網路和Service斷線檢查
    public void ChangeViewToLoginFromGameManager()
    {
        // Does not read or set isChangingToLogin, so this path can run even while
        // ChangeViewToLogin's load is pending.
        var networkModule = TeldatiaModuleManager.networkModule;
        if (networkModule.IsConnected)
        {
            networkModule.Disconnect();
        }

        ViewManager.LoadViewFromGameManager("LoginView");
    }

    #region Cobattle
    public void ChangeViewToCobattleUIView()
    {
        ViewManager.LoadView("CobattleSystem");
    }
    public void ChangeViewToCobattle()
    {
        ViewManager.LoadView("CoBattleView");
    }

    public void ChangeViewToBattleResult(bool isGameOver)
    {
        // Both battle result views are loaded without a loading animation and receive isGameOver
        // as their parameter.
        ViewManager.LoadViewWithoutLoadingAni("BattleReportView", null, isGameOver);
    }

    public void ChangeViewToCobattleResult(bool isGameOver)
    {
        ViewManager.LoadViewWithoutLoadingAni("CobattleBattleReportView", null, isGameOver);
    }

    public void ChangeViewToAngelEyeBossBattleResult(AngelEyeBossBattleResultPacketRes resPacket)
    {
        // The server response packet itself is the view's parameter, so the report view builds its
        // content from it.
        ViewManager.LoadViewWithoutLoadingAni("AngelEyeBossBattleReportViewTop", null, resPacket);
    }

    #endregion

    public void ChangeViewToKachaSystem()
    {
        ViewManager.LoadView("KachaSystem");
    }

    public void ChangeViewToAccountInfo()
    {
        ViewManager.LoadView("AccountNewsView");
    }

    public void ChangeViewToInviteCode()
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("InviteNumberView", string.Empty, null, null);
    }

    public void ChangeViewToAchievementSystem()
    {
        // Achievement, activity and VIP reward screens open as windows over the current view, not
        // as view loads.
        AchievementSystemWindow.OpenByResources();
    }

    public void ChangeViewToActivitySystem()
    {
        ActivityViewWindow.OpenByResources();
    }

    public void ChangeViewToActivityVipSystem()
    {
        AchievementVipWindow.OpenByResources();
    }

    public void ChangeViewToChartsSystem()
    {
        ViewManager.LoadView("ChartsSystem");
    }

    public void ChangeViewToChartsSystemChild(long activityId)
    {
        // A one-element object list carrying the activity id, so ChartsSystem can tell this entry
        // apart from the plain ChangeViewToChartsSystem call, which passes no list.
        List<object> sendList = new List<object>() { activityId };
        ViewManager.LoadView("ChartsSystem", sendList);
    }

    public void ChangeViewToAlbum()
    {
        ViewManager.LoadView("AlbumView");
    }

    public void ChangeViewToArenaSystem(ArenaService.ChangeViewType type = ArenaService.ChangeViewType.None)
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("ArenaView", null, type);
    }

    public void ChangeViewToArenaBattle()
    {
        // Hands the view the mission data currently held by the arena service.
        ViewManager.LoadView("ArenaBattleView", TeldatiaModuleManager.dataModule.arenaService.mMissionData);
    }

    public void ChangeViewArenaToBattleAdjust()
    {
        // BattleAdjustSystem always receives a two-slot list: the opening type first, then the
        // mission data.
        string viewName = "BattleAdjustSystem";
        List<object> sendList = new List<object>();
        sendList.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.Arena);
        sendList.Add(TeldatiaModuleManager.dataModule.arenaService.mMissionData);

        ViewManager.LoadViewNonAutoCloseLoadingAni(viewName, null, sendList);
    }

    public void ChangeViewToTrialTower(TrialTowerService.ChangeViewType type = TrialTowerService.ChangeViewType.home)
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("TrialTowerView", null, type);
    }

    public void ChangeViewTrialTowerToBattleAdjust()
    {
        string viewName = "BattleAdjustSystem";
        List<object> sendList = new List<object>();
        sendList.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower);
        // Trial tower has no mission data to pass, but null still fills the second slot so the
        // list keeps the same two-slot shape as the arena payload.
        sendList.Add(null);

        ViewManager.LoadViewNonAutoCloseLoadingAni(viewName, null, sendList);
    }

    public void ChangeViewToStore(object param = null, Action endFunc = null)
    {
        // param and endFunc are both optional and are forwarded unchanged as the view parameter
        // and the completion callback.
        ViewManager.LoadView("StoreSystem", null, param, endFunc);
    }

    public void ChangeViewToStorePane(Packet.Store.StoreType _storeType)
    {
        // Produces a payload of [true, storeType] that goes through the general store entry. The
        // meaning of the leading true is decided by StoreSystem.
        List<object> sendList = new List<object>() { true, _storeType };
        ChangeViewToStore(sendList);
    }

    public void ChangeViewToInfiniteView()
    {
        ViewManager.LoadView("InfiniteView");
    }

    public void ChangeViewInfiniteViewToBattleAdjust()
    {
        string viewName = "BattleAdjustSystem";
        List<object> sendList = new List<object>();
        sendList.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle);
        sendList.Add(null);

        ViewManager.LoadViewNonAutoCloseLoadingAni(viewName, null, sendList);
    }

    /// <summary>
    /// When nothing is equipped and the bag holds no Equip-type pack, a guide window pointing to
    /// Mission, Kacha and Store opens instead of the view. For example, with 0 equipments and only
    /// consumables in the bag, no view is loaded.
    /// </summary>
    public void ChangeViewToHomepageEquipSystem()
    {
        // Compares each pack's detail.type with EnumItem.Equip cast to int, so only bag entries of
        // that type count.
        List<Pack> equipsInBag = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)EnumItem.Equip).ToList();

        if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0 && equipsInBag.Count <= 0)
        {
            List<SystemIdEnum> suggestSystemIdList = new List<SystemIdEnum>()
                {
                    SystemIdEnum.MISSION, SystemIdEnum.KACHA, SystemIdEnum.STORE
                };
            GuideWindow.OpenByResources(string.Empty, 
                                        TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP_AND_SLICE"), 
                                        suggestSystemIdList);
            return;
        }

        ViewManager.LoadView("HomepageEquipSystem");
    }

    /// <summary>
    /// Applies the same empty-equipment guard as ChangeViewToHomepageEquipSystem, then passes [page
    /// tag value, additionalId] as a List&lt;int&gt;.
    /// </summary>
    public void ChangeViewToHomepageEquipSystemWithParam(HomepageEquipSystemVer5.EquipTagEnum pageTag, int additionalId)
    {
        List<Pack> equipsInBag = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)EnumItem.Equip).ToList();

        if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0 && equipsInBag.Count <= 0)
        {
            List<SystemIdEnum> suggestSystemIdList = new List<SystemIdEnum>()
                {
                    SystemIdEnum.MISSION, SystemIdEnum.KACHA, SystemIdEnum.STORE
                };
            GuideWindow.OpenByResources(string.Empty, 
                                        TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP_AND_SLICE"), 
                                        suggestSystemIdList);
            return;
        }

        List<int> sendList = new List<int>();
        sendList.Add(Convert.ToInt32(pageTag));
        sendList.Add(additionalId);

        ViewManager.LoadView("HomepageEquipSystem", sendList);
    }

    public void ChangeViewToHomepageTreasureSystem()
    {
        ViewManager.LoadView("TreasureSystemEntrance");
    }

    public void ChangeViewToHomepageTreasureSystemWithParam(TreasureSystemEntrance.TreasureTagEnum pageTag, int additionalId)
    {
        // Payload of [page tag value, additionalId], read by index in TreasureSystemEntrance.
        List<int> sendList = new List<int>();
        sendList.Add(Convert.ToInt32(pageTag));
        sendList.Add(additionalId);

        ViewManager.LoadView("TreasureSystemEntrance", sendList);
    }

    public void WatchStory(long storyId)
    {
        // The story is fetched asynchronously, and the view loads only inside the callback.
        TeldatiaModuleManager.dataModule.storyService.GetStory(storyId, delegate(StoryData[] storyList)
        {
            // A null or empty result only logs and returns, so an unknown story id leaves the
            // current view in place.
            if (storyList == null || storyList.Length <= 0)
            {
                TeldatiaDebug.Log("GUIModule.()：不存在的劇情ID！");
                return;
            }

            ViewManager.LoadView("StorySystem", storyList);
        });
    }

    /// <summary>
    /// Records the battle detail as BattleType.None with the tutorial flag, then requests a battle
    /// of type 0 for the mission. When the current view is MissionActivityView, the request is
    /// wrapped with the id of the activity that owns the mission. Both branches handle the response
    /// in the same way.
    /// </summary>
    public void ChangeViewToStory(MissionData missionData, bool isTutorial = false)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        dataModule.missionService.SaveBattleDetail(BattleType.None, isTutorial);
        var battlePacket = new BattlePacket();
        battlePacket.missionId = missionData.id;
        battlePacket.type = 0;

        // The branch depends on the current view's name, so the same mission is sent as an
        // activity battle only when it is started from MissionActivityView.
        if (ViewManager.Inst.CurrentView.name == "MissionActivityView")
        {
            //活動專屬
            ActivityData activitydata = TeldatiaModuleManager.dataModule.missionService.GetActivityDataByNodeId(missionData.belong.belong.id);
            // The activity is looked up through missionData.belong.belong, two levels above the
            // mission.
            ActivityBattlePacket activityBattlePacket = new ActivityBattlePacket();
            activityBattlePacket.activityDataId = activitydata.id;
            activityBattlePacket.battlePacket = battlePacket;

            Action<BattlePacketRes> serverCallback = delegate(BattlePacketRes battlePacketRes)
            {
                // A negative battleId carries a server error code, which is shown instead of
                // opening the story.
                if (battlePacketRes.battleId < 0)
                {
                    MessageWindow.OpenServerError(battlePacketRes.battleId);
                    return;
                }

                var battleDataModule = TeldatiaModuleManager.dataModule;
                // StorySystem is loaded without a parameter. The battle id and mission data set
                // here are the state this callback leaves behind for the story.
                battleDataModule.missionService.BattleID = battlePacketRes.battleId;
                battleDataModule.storyService.MissionData = missionData;

                ViewManager.ClearPrevViewIds();
                ViewManager.LoadView("StorySystem");
            };

            // The activity request names BattlePacketRes as its expected response type explicitly.
            // The plain request below uses the overload that takes true instead.
            View.SendPacketToServer(activityBattlePacket, serverCallback, PacketType.BattlePacketRes);
        }
        else
        {
            Action<BattlePacketRes> serverCallback = delegate(BattlePacketRes battlePacketRes)
            {
                if (battlePacketRes.battleId < 0)
                {
                    MessageWindow.OpenServerError(battlePacketRes.battleId);
                    return;
                }

                var battleDataModule = TeldatiaModuleManager.dataModule;
                battleDataModule.missionService.BattleID = battlePacketRes.battleId;
                battleDataModule.storyService.MissionData = missionData;

                ViewManager.ClearPrevViewIds();
                ViewManager.LoadView("StorySystem");
            };

            View.SendPacketToServer(battlePacket, serverCallback, true);
        }


    }

    //TutorialCombat
    public void ChangeViewToBattleTutorial()
    {
        // Sets the tutorial service's entry flag and battle type before loading, alongside the
        // CommonBattleInfo built from the tutorial mission data.
        MissionData battleTutorialMissionData = TeldatiaModuleManager.dataModule.tutorialService.battleTutorialMissionData;
        TeldatiaModuleManager.dataModule.tutorialService.IsBattleFromAccountView = false;
        TeldatiaModuleManager.dataModule.tutorialService.BattleTutorialType = CommonBattleType.BattleTutorial;
        CommonBattleInfo commonBattleInfo =
            new CommonBattleInfo(CommonBattleType.BattleTutorial, battleTutorialMissionData);
        ViewManager.LoadView("BattleTutorialViewTopNew", commonBattleInfo);
    }

    public void ChangeViewToBattleTutorialFromAccountView()
    {
        MissionData battleTutorialMissionData = TeldatiaModuleManager.dataModule.tutorialService.battleTutorialMissionData;
        // Matches ChangeViewToBattleTutorial except that IsBattleFromAccountView is set to true.
        TeldatiaModuleManager.dataModule.tutorialService.IsBattleFromAccountView = true;
        TeldatiaModuleManager.dataModule.tutorialService.BattleTutorialType = CommonBattleType.BattleTutorial;
        CommonBattleInfo commonBattleInfo =
            new CommonBattleInfo(CommonBattleType.BattleTutorial, battleTutorialMissionData);
        ViewManager.LoadView("BattleTutorialViewTopNew", commonBattleInfo);
    }

    //AdvanceCombatTutorial
    public void ChangeViewToBattleAdvanced(bool isAccountView)
    {
        // Uses the advanced mission data and takes the account-view flag from the caller instead
        // of fixing it.
        MissionData battleTutorialMissionData = TeldatiaModuleManager.dataModule.tutorialService.battleAdvancedMissionData;

        TeldatiaModuleManager.dataModule.tutorialService.IsBattleFromAccountView = isAccountView;
        TeldatiaModuleManager.dataModule.tutorialService.BattleTutorialType = CommonBattleType.BattleAdvanced;
        CommonBattleInfo commonBattleInfo =
            new CommonBattleInfo(CommonBattleType.BattleAdvanced, battleTutorialMissionData);
        ViewManager.LoadView("BattleAdvancedViewTop", commonBattleInfo);
    }

    public void ChangeViewToLeagueSystem()
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("LeagueView");
    }

    public void ChangeViewToLeagueBattleSystem()
    {
        ViewManager.LoadView("LeagueBattleView");
    }

    public void ChangeViewToIapStore()
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("IAPStoreSystem");
    }

    public void ChangeViewToVIP(Action _closeFunc = null)
    {
        // The NoMask loading animation is opened before the VIP purchase info request is sent.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        TeldatiaModuleManager.dataModule.vipService.GetVipBuyInfo(delegate(int errorCode)
        {
            // The window opens only on ErrorCode.Success. Any other code does nothing in this
            // callback.
            if (errorCode == ErrorCode.Success)
            {
                IAPStoreVIPWindow.OpenByResources(_closeFunc);
            }
        });
    }

    public void ChangeViewToSmeltSystem()
    {
        ViewManager.LoadViewNonAutoCloseLoadingAni("SmeltSystem");
    }

    public void ChangeViewToSmeltSystemWithParam(SmeltSystemEntrance.SmeltSystemTagEnum pageTag, int additionalId)
    {
        // Payload of [page tag value, additionalId] for SmeltSystem, read by index.
        List<int> sendList = new List<int>();
        sendList.Add(Convert.ToInt32(pageTag));
        sendList.Add(additionalId);

        ViewManager.LoadView("SmeltSystem", sendList);
    }

    public void ChangeViewToEquipWarehouseSystem()
    {
        ViewManager.LoadView("EquipWarehouseSystem");
    }

    public void ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum pageTag, int additionalId)
    {
        ChangeViewToEquipWarehouseSystem();
    }

    //InitShowTagID == 0 顯示裝備 InitShowTagID == 1 顯示物品
    public void ChangViewToActivityMixEntrance()
    {
        List<object> sendList = new List<object>() { null, 0 };
        ViewManager.LoadViewNonAutoCloseLoadingAni("ActivityMixEntrance", null, sendList);
    }

    public string TestIconAssetId
    {
        get { return "TestItemIconAtlas"; }
    }

    /// <summary>
    /// An empty atlas name is logged as an error. An empty sprite name, or a null sprite, returns
    /// quietly. A null atlasName is not equal to string.Empty, so neither check stops it.
    /// </summary>
    public void ChangeSprite(UISprite iUISprite, string atlasName, string spriteName)
    {
        if (atlasName == string.Empty)
        {
            TeldatiaDebug.LogError(spriteName + " 沒有設定AtlasName內容，請改用不換Atlas的函式");
        }

        if (iUISprite == null || atlasName == string.Empty || spriteName == string.Empty)
        {
            return;
        }

        // The atlas is loaded asynchronously. It is assigned first and the sprite name only
        // afterwards, so the name is looked up in the new atlas rather than the old one.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(atlasName,
        delegate(GameObject iAtlas)
        {
            iUISprite.atlas = iAtlas.GetComponent<UIAtlas>();

            ChangeSprite(iUISprite, spriteName);
        }));
    }

    public void ChangeSprite(UISprite iUISprite, string spriteName)
    {
        // Changes only the name, so the sprite must exist in the UISprite's current atlas.
        iUISprite.spriteName = spriteName;
    }

    public void ShowECoinNotEnoughMessage(string _titleMessage, string _cancelMessage, string _goMessage, Action<GameObject> _onCancelClick, Action<GameObject> _onGoClick)
    {
        DailyBackSignNotEnoughWindow.OpenByResources(_titleMessage, _cancelMessage, _goMessage, _onCancelClick, _onGoClick);
    }

    public void ShowBagFullWindow(string message, Action confirmFunc)
    {
        // The bag and mail variants differ only in the button text and the window that the button
        // opens. confirmFunc is passed through unchanged.
        Action GoBagFunc = () => { BagWindow.OpenByResources(); };

        FullTipWindow.OpenByResources(message,
                                      TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_BAG"),
                                      GoBagFunc,
                                      confirmFunc);
    }

    public void ShowMailFullWindow(string message, Action confirmFunc)
    {
        Action GoMailFunc = () => { MailWindow.OpenByResources(); };

        FullTipWindow.OpenByResources(message,
                                      TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_MAIL"),
                                      GoMailFunc,
                                      confirmFunc);
    }

    #region Atlas

    /// <summary>
    /// Stops with a warning if the atlas name is null or empty, or if there is no response method.
    /// Otherwise it yields until the asset module has loaded the UIAtlas, then passes it to
    /// response.
    /// </summary>
    public IEnumerator GetAtlas(string atlasName, Action<UIAtlas> response)
    {
        if (string.IsNullOrEmpty(atlasName))
        {
            TeldatiaDebug.LogWarning("GUIModule.GetAtlas：未傳入atlasName，中止載入！");
            yield break;
        }

        if (response == null)
        {
            TeldatiaDebug.LogWarning("GUIModule.GetAtlas：未傳入response Method，中止載入！");
            yield break;
        }


        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<UIAtlas>(atlasName,
        delegate(UIAtlas atlas)
        {
            response(atlas);
        }));
    }

    #endregion

    /// <summary>
    /// A null sprite is ignored. An empty name hides the sprite's GameObject, and any other name
    /// shows it and changes only the sprite name.
    /// </summary>
    public static void SetSprite(UISprite iSprite, string iSpriteName)
    {
        if (iSprite != null)
        {
            if (iSpriteName != string.Empty)
            {
                iSprite.gameObject.SetActive(true);
                guiModule.ChangeSprite(iSprite, iSpriteName);
            }
            else
            {
                iSprite.gameObject.SetActive(false);
            }
        }
    }

    public static void SetSprite(UISprite iSprite, string iAtlasName, string iSpriteName)
    {
        if (iSprite == null) { return; }

        // Either name being empty or "-1" is treated as "no icon". For example, an atlas name of
        // "-1" hides the sprite instead of trying a load.
        if (iAtlasName == string.Empty || iSpriteName == string.Empty || iAtlasName == "-1" || iSpriteName == "-1")
        {
            iSprite.gameObject.SetActive(false);
        }
        else
        {
            // The object is activated at once, while the atlas swap finishes later in the
            // asynchronous load.
            iSprite.gameObject.SetActive(true);
            guiModule.ChangeSprite(iSprite, iAtlasName, iSpriteName);
        }
    }

    //活動icon的換icon
    public static bool CheckActivityIconAndChangeIcon(UISprite iSprite, ItemData itemData)
    {
        // Types 19 and 20 switch to ActivityIconAtlas asynchronously and return true. Every other
        // type only sets the sprite name on the current atlas and returns false.
        switch (itemData.type)
        {
            /*
            theType
            19 => 活動代幣
            20 => 活動VIP點數
            */
            case 19:
            case 20:
                guiModule.ChangeSprite(iSprite, "ActivityIconAtlas", itemData.spriteName);
                return true;
            default:
                iSprite.spriteName = itemData.spriteName;
                return false;
        }
    }

    public static void SetTexture(UITexture iTexture, Packet.Partner iPartner)
    {
        // Uses the partner's detail.icon as the texture asset name.
        SetTexture(iTexture, iPartner.detail.icon);
    }

    // 如果 iTextureName 為 string.Empty 或 null，則 iTexture 就會被設定為空值。
    public static void SetTexture(UITexture iTexture, string iTextureName)
    {
        if (iTexture == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(iTextureName))
        {
            iTexture.mainTexture = null;
        }
        else
        {
            // TeldatiaThread.Start runs the load without needing a module instance, which lets
            // this static method use it.
            TeldatiaThread.Start(TeldatiaModuleManager.assetModule.LoadAsset<Texture>(iTextureName, delegate(Texture loadTexture)
            {
                // A failed load also clears the texture, so a texture from an earlier call is not
                // left on screen.
                if (loadTexture == null)
                {
                    iTexture.mainTexture = null;
                }
                else
                {
                    iTexture.mainTexture = loadTexture;
                }

            }));
        }
    }

    public static void SetupText(UILabel iLabel, string iText)
    {
        if (iLabel != null)
        {
            // Null labels are skipped, so callers can pass optional labels without checking them
            // first.
            iLabel.text = iText;
        }
    }

    public static void SetUIFollowTarget(GameObject iObject, Transform target)
    {
        // Reuses an existing UIFollowTarget or adds one. Each call points it at the main camera
        // and the given target.
        var uiFollowTaget = iObject.GetComponent<UIFollowTarget>();
        if (uiFollowTaget == null)
        {
            uiFollowTaget = iObject.AddComponent<UIFollowTarget>();
        }

        uiFollowTaget.gameCamera = CameraManager.instance.mainCamera;
        uiFollowTaget.target = target;
    }

    #region Live2D

    /// <summary>
    /// Copies only what Type.GetFields() returns, which is the public fields of original's runtime
    /// type. Properties and non-public fields are not copied. A field that cannot be set on
    /// destination, for example because destination is of another type, is skipped silently, and
    /// destination is returned.
    /// </summary>
    public static Component CopyField(Component original, Component destination)
    {
        Type type = original.GetType();
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (var field in fields)
        {
            try
            {
                field.SetValue(destination, field.GetValue(original));
            }
            catch (Exception)
            { }
        }
        return destination;
    }

    /// <summary> 
    /// 使用紀錄金鑰產生怪物 Model。 
    /// </summary> 
    public static IEnumerator CreateMonsterModel(string modelId, Transform monsterParent, Action<GameObject> callback)
    {
        // Being static, it runs the load on ViewManager.Inst's coroutine runner.
        yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(modelId, delegate(GameObject prefab)
        {
            if (prefab == null)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

            // Spawns under monsterParent through CreateUtils with its third argument set to false.
            GameObject monster = CreateUtils.CreateByPrefab(prefab, monsterParent, false);

            Animator monsterAnimator = monster.GetComponent<Animator>();
            if (monsterAnimator != null)
            {
                // AnimStateName.Idle.ToString() gives the enum member's name, which is used as the
                // Animator state name to play.
                monsterAnimator.Play(AnimStateName.Idle.ToString());
            }

            if (callback != null)
            {
                callback(monster);
            }
        }));
    }

    // 產生角色 Live2D/CG。
    public static void CreateLive2DModel(PartnerData partnerData_, Transform live2DPosition, Transform cgPosition, Action<GameObject> callback)
    {
        if (partnerData_ == null)
        {
            if (callback != null)
            {
                callback(null);
            }
            return;
        }

        if (partnerData_.live2dAssetId != "-1") // 如果角色有 Live2D，則優先生成。
        {
            CreateLive2DModel(partnerData_.live2dAssetId, live2DPosition, delegate(StoryCharLive2D live2D)
            {
                if (live2D != null) // 如果 Live2D 不為空白，表示 Live2D 有建立成功。
                {
                    if (callback != null)
                    {
                        callback(live2D.gameObject);
                    }
                    return;
                }
                else if (cgPosition == null) // 如果 Live2D 建立失敗，且沒有配置 CG 的位置。
                {
                    if (callback != null)
                    {
                        callback(null);
                    }
                    return;
                }
                else
                {
                    CreatePartnerCG(partnerData_.cg, cgPosition, delegate(GameObject cg)
                    {
                        if (callback != null)
                        {
                            callback(cg);
                        }
                    });
                }
            });
        }
        else if (cgPosition == null) // 如果角色沒有 Live2D，且沒有配置 CG 的位置。
        {
            if (callback != null)
            {
                callback(null);
            }
        }
        else // 如果角色沒有 Live2D。
        {
            CreatePartnerCG(partnerData_.cg, cgPosition, delegate(GameObject cg)
            {
                if (callback != null)
                {
                    callback(cg);
                }
            });
        }
    }

    public static void CreateLive2DModel(string assetId, Transform Live2DPosition, Action<StoryCharLive2D> callback)
    {
        // Null is returned when the prefab is missing and also when it has no StoryCharLive2D
        // component.
        TeldatiaThread.Start(TeldatiaModuleManager.assetModule.LoadAsset(assetId, delegate(GameObject prefab)
        {
            if (prefab == null)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

            StoryCharLive2D live2D = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab, Live2DPosition);
            if (live2D == null)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

            // The model is shown with CameraBack's camera and the Default expression before the
            // callback, so the caller receives it already displayed.
            live2D.ShowLive2D(CameraBack.Inst.GetComponent<Camera>());

            live2D.ShowLive2DExpression(StoryEnum.Expression.Default);

            if (callback != null)
            {
                callback(live2D);
            }

        }));
    }

    public static void CreatePartnerCG(string assetId, Transform Live2DPosition, Action<GameObject> callback)
    {
        TeldatiaThread.Start(TeldatiaModuleManager.assetModule.LoadAsset(assetId, delegate(GameObject prefab)
        {
            if (prefab == null)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

            // The parent is set after Instantiate, so the world pose is kept and then overridden
            // by the local resets that follow. Rotation is not reset.
            var partnerCG = GameObject.Instantiate(prefab);
            partnerCG.transform.parent = Live2DPosition;
            partnerCG.transform.localPosition = Vector3.zero;
            partnerCG.transform.localScale = new Vector3(1, 1, 1);

            if (callback != null)
            {
                callback(partnerCG);
            }
        }));
    }
    #endregion
    #region DynamicBatchingTexture

    /// <summary>
    /// Loads all named textures in one asset work and packs the distinct ones into a single
    /// Texture2D. It then maps each distinct name to its UV rect. With names [a, b, a], only a and
    /// b are packed, giving {a: rect 0, b: rect 1}.
    /// </summary>
    public IEnumerator CreateDynamicBatchingTexture(string[] textureName, Action<DynamicBatchingTexture> callback)
    {
        DynamicBatchingTexture DBTexture = new DynamicBatchingTexture();

        // Duplicates are removed, so each name gets exactly one entry in the dictionary, and
        // Dictionary.Add does not throw on a repeated key.
        string[] indexTextureName = textureName.Distinct().ToArray();

        List<Texture2D> textuers = new List<Texture2D>();

        var work = TeldatiaModuleManager.assetModule.CreateWork();
        work.list = textureName;
        yield return StartCoroutine(work.Wait());

        for (int i = 0; i < indexTextureName.Length; ++i)
        {
            textuers.Add(work.Load<Texture2D>(indexTextureName[i]));
        }

        while (textuers.Count != indexTextureName.Length)
        {
            yield return null;
        }

        Texture2D textureBached = new Texture2D(1, 1);
        Dictionary<string, Rect> textureDictionary = new Dictionary<string, Rect>();

        // PackTextures places the textures with 1 pixel of padding and returns rects in 0 to 1 UV
        // space, in the same order as the input. That is why index i matches both indexTextureName
        // and rects.
        Rect[] rects = textureBached.PackTextures(textuers.ToArray(), 1);
        for (int i = 0; i < textuers.Count; i++)
        {
            textureDictionary.Add(indexTextureName[i], rects[i]);
        }

        DBTexture.MainTexture = textureBached;
        DBTexture.spriteTextureDictionary = textureDictionary;
        // The source work is unloaded only after packing, once the pixels have been copied into
        // textureBached.
        TeldatiaModuleManager.assetModule.Unload(work);

        if (callback != null)
        {
            callback(DBTexture);
        }
    }

    /// <summary>
    /// Several UITextures can share the one packed texture and differ only in uvRect. An unknown
    /// name logs an error and leaves Obj unchanged.
    /// </summary>
    public void SetDynamicBatchingTexture(DynamicBatchingTexture DBTexture, string textureName, UITexture Obj)
    {
        if (DBTexture.spriteTextureDictionary.ContainsKey(textureName))
        {
            Obj.mainTexture = DBTexture.MainTexture;
            Obj.uvRect = DBTexture.spriteTextureDictionary[textureName];
        }
        else
        {
            TeldatiaDebug.LogError("在DynamicBatchingTexture中沒找到" + textureName + "喔!!!");
        }

    }

    #endregion

    #region SystemId
    // 補差用，只有 TeldatiaDataModule 有呼叫。
    public void ChangeViewBySystemId(SystemIdEnum systemIdEnum)
    {
        // A system that is not open returns silently, so callers get no feedback from this method.
        if (!IsSystemOpen(systemIdEnum))
        {
            return;
        }

        switch (systemIdEnum)
        {
            case SystemIdEnum.FRIEND:                   //好友LV
                ChangeViewToFriendSystem();
                break;
            case SystemIdEnum.CHARACTER:                //角色LV
                ChangeViewToPartnerSystem();
                break;
            case SystemIdEnum.EQUIPMENT:                //裝備熔煉LV
                ChangeViewToHomepageEquipSystem();
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM:    //倉庫系統
                ChangeViewToEquipWarehouseSystem();
                break;
            case SystemIdEnum.TREASURE:                 //寶物熔煉LV
                ChangeViewToHomepageTreasureSystem();
                break;
            case SystemIdEnum.PET:                      //寵物LV設有關卡鎖
                // PET and PARACLETE only log a warning and open nothing.
                TeldatiaDebug.LogWarning("GuideObject.OnClick()：尚無寵物系統！");
                break;
            case SystemIdEnum.PARACLETE:                //聖靈體
                TeldatiaDebug.LogWarning("GuideObject.OnClick()：尚無聖靈體系統！");
                break;
            case SystemIdEnum.ANGEL_EYE:                //神眼LV設有關卡鎖
                ChangeViewToAngelEye();
                break;
            case SystemIdEnum.MISSION:                  //關卡系統
                ChangeViewToMissionSystem();
                break;
            case SystemIdEnum.DAILY_MISSION:            //每日開放關卡
                ChangeViewToDailyMission();
                break;
            case SystemIdEnum.ACTIVITY_MISSION:         //活動關卡
                ChangeViewToActivityMission();
                break;
            case SystemIdEnum.PVP:                      //競技場系統
                ChangeViewToArenaSystem();
                break;
            case SystemIdEnum.TRIAL_TOWER:              //九層塔
                ChangeViewToTrialTower();
                break;
            case SystemIdEnum.INFINITE_BATTLE:          //無限塔
                ChangeViewToInfiniteView();
                break;
            case SystemIdEnum.KACHA:                    //轉蛋系統無等級限制
                ChangeViewToKachaSystem();
                break;
            case SystemIdEnum.STORE:                    //商店
                ChangeViewToStore();
                break;
            case SystemIdEnum.IAP_STORE://IAP商店
                ChangeViewToIapStore();
                break;
            case SystemIdEnum.BUSINESSMAN://週商人開啟且在活動期間內
                if (TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen())
                {
                    ChangeViewToStorePane(Packet.Store.StoreType.Travel);
                }
                break;
            case SystemIdEnum.MONEY_WINDOW://钞票小視窗
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money);
                break;
            case SystemIdEnum.LEAGUE:                   //聯盟

                ChangeViewToLeagueSystem();
                break;
            case SystemIdEnum.CHARTS_ACTIVITY:          //螢幕彩蛋
                ChangeViewToChartsSystem();
                break;
            case SystemIdEnum.SMELT_SYSTEM:
                ChangeViewToSmeltSystem();
                break;
            case SystemIdEnum.ACHIEVEMENT:
                ChangeViewToAchievementSystem();
                break;
            case SystemIdEnum.VIP_REWARD:
                ChangeViewToActivityVipSystem();
                break;
            case SystemIdEnum.ACTIVITY:
                ChangeViewToActivitySystem(); 
                break;
            default:
                // Any member not listed above throws, so each new SystemIdEnum member needs its
                // own case here.
                throw new System.NotSupportedException("未知的系統類型 SystemIdEnum：" + systemIdEnum + "!");
        }
    }

    public bool IsSystemOpen(SystemIdEnum systemIdEnum)
    {
        switch (systemIdEnum)
        {
            case SystemIdEnum.BUSINESSMAN:
                // The travel store must be both Ready in the system id service and currently open.
                return
                    TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.BUSINESSMAN) == SystemIdService.SystemOpenState.Ready &&
                    TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
            case SystemIdEnum.MONEY_WINDOW:
                return true;//鈔票視窗一律開啟
            default:
                // Every other system is open only in the Ready state.
                return TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(systemIdEnum) == SystemIdService.SystemOpenState.Ready;
        }
    }
    #endregion

    public static IEnumerator GotoLogoScene()
    {
        // 移除 View，主要是為了清除場景上的模型。
        ViewManager.ClearCurrentView(true);

        // Waits one frame after clearing the view before the modules are removed.
        yield return null;

        // 移除現有的 Module。考慮到 Module 的相依性問題，宣告所有 Module 時，所有 DataModule 均需排在 GUIModule 之前。
        for (int i = GameManager.moduleTypes.Length - 1; i > -1 ; i--)
        {
            // The index runs from the last declared module type to the first, for example 4, 3, 2,
            // 1, 0 for five types. A module is removed by its type's Name, and a frame is yielded
            // after each removal.
            TeldatiaModuleManager.RemoveModule(GameManager.moduleTypes[i].Name);
            yield return null;
        }

        // Global.Clear runs only after every module has been removed.
        Global.Clear();

        yield return null;

        TeldatiaSceneManager.LoadScene("LogoScene");
    }

    public static void GotoSoftUpdateScene(Action onCompleted)
    {
        // The ViewManager object is deactivated and the completion action is stored in
        // SoftUpdateView's static field before the scene load starts, so the new scene can read
        // it.
        ViewManager.Inst.gameObject.SetActive(false);
        SoftUpdateView.onCompleted = onCompleted;
        TeldatiaSceneManager.LoadScene("SoftupdateScene");
    }
}
