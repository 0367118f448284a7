/*
 * Shows one co-battle mission's details: the boss card, the recommended type icons, the mission
 * name, the drop items, and the create and join room buttons. OpenView first resets the panel
 * through Initialize, then stores the mission data and room id, and fills each section from the
 * mission's battle data. The boss model loads asynchronously. It is rendered by a camera built at
 * runtime into the texture inside the boss group. That camera is destroyed whenever the component
 * is disabled or destroyed, and it is rebuilt on the next load. Drop item slots are created once,
 * kept in a list and reused on later opens, and both button handlers send the data stored by
 * OpenView.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CobattleMissionInfoView : MonoBehaviour
{
  private const string BOSS_ANIM_NAME = "Idle";
  /// <summary>
  /// Format pattern for the boss background sprite name; the element type id fills the placeholder,
  /// so id 3 gives "ImgMonsterFrame_003" and id 12 gives "ImgMonsterFrame_0012".
  /// </summary>
  private const string BOSS_INFO_BG_PREFIX = "ImgMonsterFrame_00{0}";

  /// <summary>
  /// Set by OpenView and read by SetDropItem and both button handlers; Initialize sets it to null
  /// before OpenView assigns the new value.
  /// </summary>
  private CobattleMissionData cobattleMissionData;

  //Boss
  [SerializeField]
  private GameObject bossGroup;
  /// <summary>
  /// Created lazily in the boss load callback and destroyed in OnDisable and OnDestroy, so it
  /// exists only while the view is enabled and a model has loaded.
  /// </summary>
  private Camera bossCamera;
  /// <summary>
  /// Instance of the loaded boss prefab, parented to the boss camera; it is replaced on each load
  /// and destroyed by Initialize.
  /// </summary>
  private GameObject bossModel;
  [SerializeField]
  private UITexture bossRenderTexture;
  [SerializeField]
  private UISprite bossInfoBg;
  [SerializeField]
  private UILabel bossLvText;
  [SerializeField]
  private UILabel bossNameText;
  [SerializeField]
  private UISprite bossElementIcon;
  [SerializeField]
  private TeldatiaUIStars bossStars;
  [SerializeField]
  private UILabel bossRaceNameText;
  [SerializeField]
  private UILabel bossJobNameText;

  [SerializeField]
  private GameObject informationMain;
  [SerializeField]
  private UILabel missionNameText;
  [SerializeField]
  private UILabel missionDescriptionText;
  [SerializeField]
  private UIGrid missionDropObjectGrid;
  /// <summary>
  /// Drop item slots, created up to five and then reused; slots beyond the current item count are
  /// closed, not destroyed.
  /// </summary>
  private List<ItemObject> missionDropObjectList;

  [SerializeField]
  private UIGrid recommendGrid;
  [SerializeField]
  private UISprite recommendObject;

  [SerializeField]
  private GameObject createRoomObject;
  [SerializeField]
  private UILabel createRoomItemCountText;
  [SerializeField]
  private UIButton createRoomButton;
  [SerializeField]
  private UIButton joinRoomButton;

  [SerializeField]
  private CobattleSystem cobattleSystem;

  /// <summary>
  /// Stored by OpenView; -1 when the caller passes no room id.
  /// </summary>
  private int roomId = -1;

  /// <summary>
  /// Caps how many recommend children get a sprite name assigned; children past this index keep
  /// whatever sprite they already had.
  /// </summary>
  private int recommendMaxCount = 4;


  private void Start()
  {
    // EventDelegate.Set replaces any existing handlers, so each click list holds only the handler
    // given here.
    EventDelegate.Set(createRoomButton.onClick, OnCreateRoomButtonClicked);
    EventDelegate.Set(joinRoomButton.onClick, OnJoinRoomButtonClicked);
  }

  /// <summary>
  /// Initialize clears cobattleMissionData, so the assignment has to follow it. ShowBoss tolerates
  /// a null battle, but the recommend call reads mission.battle directly, so the mission needs
  /// battle data.
  /// </summary>
  public void OpenView(CobattleMissionData _missionData, bool isShowCreateRoomButton, int roomId = -1)
  {
    Initialize();
    cobattleMissionData = _missionData;
    this.roomId = roomId;
    // Activated before the boss and drop loads start, because Unity will not start a coroutine on
    // an inactive object.
    gameObject.SetActive(true);
    createRoomObject.SetActive(isShowCreateRoomButton);
    ShowBoss(cobattleMissionData.mission.battle);
    ShowRecommend(cobattleMissionData.mission.battle.recommendTypeIcon);
    missionNameText.text = cobattleMissionData.mission.name;
    SetDropItem();
  }


  public void CloseView()
  {
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Clears the texts and the previous boss model so stale data is not shown while the new boss
  /// loads. It also closes the loading animation and, when the current view is named
  /// "MissionCountryView", sets that view's page to Stage.
  /// </summary>
  private void Initialize()
  {
    LoadingAnimation.Close();

    if (ViewManager.Inst.CurrentView.name.Equals("MissionCountryView"))
    {
      MissionCountryView.Page = MissionCountryView.MissionPage.Stage;
    }
    bossNameText.text = string.Empty;
    missionNameText.text = string.Empty;
    missionDescriptionText.text = string.Empty;
    cobattleMissionData = null;

    if (bossModel != null)
    {
      DestroyImmediate(bossModel);
      bossModel = null;
    }
  }

  private void ShowBoss(BattleData battleData)
  {
    // With no battle or no boss info, the whole boss group is hidden and no model is loaded.
    bool active = battleData != null && battleData.bossInfo != null;
    bossGroup.SetActive(active);
    if (!active) return;

    bossInfoBg.spriteName = string.Format(BOSS_INFO_BG_PREFIX, battleData.bossInfo.elementType.id);
    bossLvText.text = TeldatiaModuleManager.dataModule.GetGameText("ARENA_PARTNER_LV", battleData.bossInfo.level);
    bossNameText.text = battleData.bossInfo.name;
    TeldatiaModuleManager.guiModule.ChangeSprite(bossElementIcon, battleData.bossInfo.elementType.iconAtlas, battleData.bossInfo.elementType.iconSprite);
    // Shows the boss rank on a seven-star display.
    bossStars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, 7, battleData.bossInfo.rank);
    bossRaceNameText.text = battleData.bossInfo.race.raceName;
    bossJobNameText.text = battleData.bossInfo.job.name;

    // Keeps the texture hidden until the callback below has parented and placed the new model.
    bossRenderTexture.gameObject.SetActive(false);


    StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(battleData.bossInfo.model, (prefab) =>
    {
      // If the asset fails to load, nothing more happens and the texture stays hidden.
      if (prefab == null) return;

      // The callback can arrive after the component is destroyed; Unity's overloaded == makes
      // these checks true for destroyed objects.
      if (gameObject == null || this == null)
      {
        prefab = null;
        return;
      }

      // If an earlier load has already placed a model, it is removed before the new one is added.
      if (bossModel != null)
      {
        DestroyImmediate(bossModel.gameObject);
        bossModel = null;
      }

      if(bossCamera == null)
      {
        // Standalone root object at x=10. It is an orthographic camera of size 1 that renders into
        // bossRenderTexture's RenderTexture, and the clear colour's alpha of 0 makes the
        // background transparent there.
        GameObject newCameraObject = new GameObject("BossCamera");
        newCameraObject.transform.localPosition = new Vector3(10f, 0f, 0f);
        bossCamera = newCameraObject.AddComponent<Camera>();
        bossCamera.clearFlags = CameraClearFlags.SolidColor;
        bossCamera.backgroundColor = new Color32(49, 77, 121, 0);
        bossCamera.orthographic = true;
        bossCamera.orthographicSize = 1f;
        bossCamera.nearClipPlane = 0.01f;
        bossCamera.farClipPlane = 100f;
        bossCamera.targetTexture = bossRenderTexture.mainTexture as RenderTexture;
      }

      bossRenderTexture.gameObject.SetActive(true);

      // The model is a child of the camera, so its local z of 50 puts it 50 units in front, inside
      // the 0.01 to 100 clip range.
      bossModel = CreateUtils.CreateByPrefab(prefab, bossCamera.gameObject.transform, false);

      // A MissionStageBossModelHeightAdjust anywhere in the prefab supplies the vertical offset;
      // without one, -0.45 is used.
      var actionBagAdjustObject = bossModel.GetComponentInChildren<MissionStageBossModelHeightAdjust>();
      if (actionBagAdjustObject != null)
      {
        bossModel.transform.localPosition = new Vector3(0f, actionBagAdjustObject.heightAdjust, 50f);
      }
      else
      {
        bossModel.transform.localPosition = new Vector3(0f, -0.45f, 50f);
      }

      bossModel.transform.localEulerAngles = new Vector3(0f, -180f, 0f);

      // buffSize picks the scale: 2 gives 0.27, 1 gives 0.35, and any other value gives 0.5.
      if (battleData.bossInfo.buffSize == 2)
      {
        bossModel.transform.localScale = Vector3.one * 0.27f;
      }
      else if (battleData.bossInfo.buffSize == 1)
      {
        bossModel.transform.localScale = Vector3.one * 0.35f;
      }
      else
      {
        bossModel.transform.localScale = Vector3.one * 0.5f;
      }

      // Only an Animator on the model's root is looked up; if present, it is put straight into the
      // Idle state.
      Animator animator = bossModel.GetComponent<Animator>();
      if (animator != null)
      {
        animator.Play(BOSS_ANIM_NAME);
      }

      // All particle effects on the model and its children are switched off for the preview.
      var particleSystems = bossModel.GetComponentsInChildren<ParticleSystem>();
      if (particleSystems != null)
      {
        foreach (var particle in particleSystems)
        {
          particle.gameObject.SetActive(false);
        }
      }
    }));

  }

  /// <summary>
  /// The camera is a separate root object outside this hierarchy, so it is destroyed explicitly
  /// here.
  /// </summary>
  private void OnDestroy()
  {
    if (bossCamera != null)
    {
      Debug.Log("摧毀攝影機");
      DestroyImmediate(bossCamera.gameObject);
      bossCamera = null;
    }
  }

  /// <summary>
  /// Also runs when CloseView deactivates the view, so the camera is removed on close and recreated
  /// by the next boss load.
  /// </summary>
  private void OnDisable()
  {
    if (bossCamera != null)
    {
      Debug.Log("摧毀攝影機");
      DestroyImmediate(bossCamera.gameObject);
      bossCamera = null;
    }
  }

  /// <summary>
  /// Matches the grid's child count to the number of icon names: surplus children are destroyed
  /// from the end and missing ones are cloned from recommendObject. Sprite names are then set on
  /// the first children, up to recommendMaxCount. Example: with 2 children and 3 names, one clone
  /// is added and named by replacing "(Clone)" with "2".
  /// </summary>
  private void ShowRecommend(string[] recommends)
  {
    if (recommends == null || recommendGrid == null || recommendObject == null)
      return;

    int childCount = recommendGrid.gameObject.transform.childCount;
    if (childCount > recommends.Length)
    {
      for (int i = childCount; i > recommends.Length; i--)
      {
        Transform childTransform = recommendGrid.gameObject.transform.GetChild(i - 1);
        NGUITools.Destroy(childTransform.gameObject);
      }
    }
    else if (recommends.Length > childCount)
    {
      for (int i = childCount; i < recommends.Length; i++)
      {
        GameObject childObject = NGUITools.AddChild(recommendGrid.gameObject, recommendObject.gameObject);
        childObject.name = childObject.name.Replace("(Clone)", i.ToString());
        childObject.SetActive(true);
      }
    }

    // Logs an error when the child count still differs from the number of names after adjusting.
    if (recommends.Length != recommendGrid.gameObject.transform.childCount)
    {
      Debug.LogError("UpdateTypeItem Count Error....");
    }
    // An empty array leaves the grid as it is after trimming, with no reposition.
    if (recommends.Length != 0)
    {
      for (int i = 0; i < (recommends.Length > recommendMaxCount ? recommendMaxCount : recommends.Length); i++)
      {
        Transform childtTransform = recommendGrid.gameObject.transform.GetChild(i);
        UISprite itemSprite = childtTransform.GetComponent<UISprite>();
        if (itemSprite == null)
        {
          itemSprite = childtTransform.gameObject.AddComponent<UISprite>();
        }
        itemSprite.spriteName = recommends[i];
      }
      recommendGrid.Reposition();
    }
  }

  /// <summary>
  /// Ensures five item slots exist, then fills them from the mission's drop list. When slots are
  /// missing, the ItemObject prefab loads asynchronously and filling happens in its callback.
  /// Example: on the first open addCount is 5 and five slots are created; later opens get 0 and
  /// fill at once. Slots past the item count are closed, and items beyond the fifth are not shown.
  /// </summary>
  private void SetDropItem()
  {
    List<ItemData> itemData = ExtMissionData.DropItem(cobattleMissionData.mission);
    if (missionDropObjectList == null)
      missionDropObjectList = new List<ItemObject>();

    System.Action showDropObject = () =>
    {
      for (int i = 0; i < missionDropObjectList.Count; i++)
      {
        if (itemData == null || i >= itemData.Count)
          missionDropObjectList[i].Close();
        else
        {
          missionDropObjectList[i].SetItem(itemData[i], 0);
          missionDropObjectGrid.Reposition();
        }
      }
    };

    int addCount = 5 - missionDropObjectList.Count;

    if (addCount > 0)
    {
      // Runs on ViewManager.Inst rather than on this component, so the load continues even if this
      // view is deactivated.
      ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ItemObject).Name, missionStageItemObjectPrefab =>
      {
        for (int i = 0; i < addCount; i++)
        {
          GameObject itemObject = CreateUtils.CreateByPrefab(missionStageItemObjectPrefab, missionDropObjectGrid.transform,true);
          missionDropObjectList.Add(itemObject.GetComponent<ItemObject>());
        }
        showDropObject();
      }));
    }
    else
    {
      showDropObject();
    }
  }

  private void OnCreateRoomButtonClicked()
  {
    cobattleSystem.SendCreateRoomPacket(cobattleMissionData);
  }

  private void OnJoinRoomButtonClicked()
  {
    cobattleSystem.SendJoinRoomPacket(cobattleMissionData);
  }
}
