/*
 * Lists co-battle missions in a scrolling grid, switching between the normal and active sets
 * supplied by the co-battle service. OpenView shows the view, enables the active tab only when
 * active missions exist, and starts on the normal set. CreateMissionUIs keeps one row per mission,
 * then binds each row with this view as its click target. A row click therefore reaches
 * OnMissionUIClicked, which opens the mission info with the create-room button shown. The search
 * and quick-join buttons hand off to the search window and the co-battle system.
 */
using System.Collections.Generic;
using UnityEngine;

public class CobattleMissionListView : MonoBehaviour
{
  private enum CobattleMissionType
  {
    normal,
    active
  }

  private CobattleMissionListView.CobattleMissionType currentShowType;

  [SerializeField]
  private GameObject tempSingleCobattleMissionObject;
  [SerializeField]
  private UIScrollView scrollView;
  [SerializeField]
  private UIGrid grid;
  [SerializeField]
  private UIButton normalMissionButton;
  [SerializeField]
  private UIButton activeMissionButton;
  [SerializeField]
  private UIButton searchRoomButton;
  [SerializeField]
  private UIButton quickJoinButton;
  [SerializeField]
  private CobattleSearchRoomWindow searchRoomWindow;

  [SerializeField]
  private CobattleSystem cobattleSystem;

  private List<SingleCobattleMissionUI> cobattleMissionUIs = new List<SingleCobattleMissionUI>();

  private void Start()
  {
    EventDelegate.Set(normalMissionButton.onClick, OnNormalMissionButtonClicked);
    EventDelegate.Set(activeMissionButton.onClick, OnActiveMissionButtonClicked);
    EventDelegate.Set(searchRoomButton.onClick, OnSearchRoomButtonClicked);
    EventDelegate.Set(quickJoinButton.onClick, OnQuickJoinButtonClicked);
  }

  public void OpenView()
  {
    gameObject.SetActive(true);
    activeMissionButton.isEnabled = TeldatiaModuleManager.dataModule.cobattleService.GetActiveCobattleMissionDatas().Count > 0;
    OnNormalMissionButtonClicked();
  }

  public void CloseView()
  {
    gameObject.SetActive(false);
  }

  public void CloseCobattleSearchRoomWindow()
  {
    searchRoomWindow.OnClose();
  }

  /// <summary>
  /// Example: 3 rows and 5 missions clones 2 rows; 5 rows and 2 missions destroys the first 3 rows.
  /// Remaining rows are rebound in order, so reused rows show new data. DestroyImmediate removes
  /// rows before Reposition runs in the same frame.
  /// </summary>
  private void CreateMissionUIs(List<CobattleMissionData> cobattleMissionDatas)
  {
    if (cobattleMissionDatas.Count != cobattleMissionUIs.Count)
    {
      if (cobattleMissionDatas.Count > cobattleMissionUIs.Count)
      {
        int count = cobattleMissionDatas.Count - cobattleMissionUIs.Count;
        for (int i = 0; i < count; i++)
        {
          GameObject missionUIObject = Object.Instantiate(tempSingleCobattleMissionObject);
          // Setting transform.parent keeps the world transform, so the scale is reset to one
          // afterwards.
          missionUIObject.transform.parent = grid.transform;
          missionUIObject.transform.localScale = Vector3.one;
          SingleCobattleMissionUI missionUI = missionUIObject.GetComponent<SingleCobattleMissionUI>();
          cobattleMissionUIs.Add(missionUI);
        }
      }
      else
      {
        int count = cobattleMissionUIs.Count - cobattleMissionDatas.Count;
        for (int i = 0; i < count; i++)
        {
          Object.DestroyImmediate(cobattleMissionUIs[0].gameObject);
          cobattleMissionUIs.RemoveAt(0);
        }
      }
    }

    for (int i = 0; i < cobattleMissionDatas.Count; i++)
    {
      cobattleMissionUIs[i].SetMission(cobattleMissionDatas[i], this);
    }
    grid.Reposition();
  }

  public void OnMissionUIClicked(CobattleMissionData cobattleMissionData)
  {
    cobattleSystem.ChangeToCobattleMissionInfoView(cobattleMissionData, true);
  }

  private void OnNormalMissionButtonClicked()
  {
    var cobattleMissionDatas = TeldatiaModuleManager.dataModule.cobattleService.GetNormalCobattleMissionDatas();
    CreateMissionUIs(cobattleMissionDatas);
  }

  private void OnActiveMissionButtonClicked()
  {
    var cobattleMissionDatas = TeldatiaModuleManager.dataModule.cobattleService.GetActiveCobattleMissionDatas();
    CreateMissionUIs(cobattleMissionDatas);
  }

  private void OnSearchRoomButtonClicked()
  {
    // On confirm, the search window passes the typed room id to SendSearchRoomPacket.
    searchRoomWindow.OpenByScene(cobattleSystem.SendSearchRoomPacket);
  }

  private void OnQuickJoinButtonClicked()
  {
    cobattleSystem.SendQuickJoinPacket();
  }
}
