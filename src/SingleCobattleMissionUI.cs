/*
 * One entry in the co-op mission list. SetMission shows the mission's opening level and name and
 * marks the entry locked when that level is above the player's level. A player at exactly the
 * opening level sees it unlocked. Clicks go back to the owning list view with this mission.
 * EventDelegate.Set replaces any earlier click handler, so a reused entry keeps only one.
 */
using UnityEngine;

public class SingleCobattleMissionUI : MonoBehaviour
{
    CobattleMissionData cobattleMissionData;
    [SerializeField] UILabel missionLevel;
    [SerializeField] UILabel missionName;
    [SerializeField] UITexture missionTexture;
    [SerializeField] GameObject missionLockHintObject;
    [SerializeField] UILabel lockLvText;
    [SerializeField] UIButton button;

    CobattleMissionListView cobattleMissionListView;

    public void SetMission(CobattleMissionData missionData, CobattleMissionListView cobattleMissionListView)
    {
        cobattleMissionData = missionData;
        this.cobattleMissionListView = cobattleMissionListView;
        missionLevel.text = "Lv." + missionData.openingLevel;
        missionName.text = missionData.mission.name;
        bool isLock = missionData.openingLevel > TeldatiaModuleManager.dataModule.playerService.Level;
        missionLockHintObject.SetActive(isLock);
        if(isLock)
        {
            lockLvText.text = missionData.openingLevel.ToString();
        }
        EventDelegate.Set(button.onClick, OnButtonClicked);
    }

    void OnButtonClicked()
    {
        cobattleMissionListView.OnMissionUIClicked(cobattleMissionData);
    }
}
