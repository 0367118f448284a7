/*
 * List row for one mission. ShowMission caches the mission service, stores the mission and the
 * list it belongs to, renders the row and attaches the long-press handler. Show fills the boss
 * level, names, type icon, hard-mode progress and lock mask. Clicking an unlocked battle mission
 * sets the battle type to Normal and loads the mission country view; a locked one only shows a
 * floating message. Long-pressing a locked row shows its unlock condition.
 */
using UnityEngine;

public class MissionListItem : MonoBehaviour
{
    [Tooltip("主場景")]
    public GetEquipMaterialHintWindow mainView;

    [Tooltip("任務TYPE ICON 等級")]
    public UILabel missionTypeIconLV;
    [Tooltip("任務名稱")]
    public UILabel missionName;
    [Tooltip("任務iconSprite")]
    public UISprite missionIconSprite;
    [Tooltip("任務進度物件")]
    public GameObject missionProgressObject;
    [Tooltip("任務進度")]
    public UILabel missionProgress;
    [Tooltip("壓暗物件")]
    public GameObject missionMask;
    [Tooltip("長壓監聽")]
    public LongPressListener longPressListener;
    [Tooltip("任務node名稱")]
    public UILabel missionNodeName;

    private IMissionService missionService;
    private MissionData data = new MissionData();
    private MissionListData listData;
    private bool needToDoLongPressEvent;

    public void ShowMission(object obj)
    {
        if (missionService == null)
            missionService = TeldatiaModuleManager.dataModule.missionService;

        // Any other object is logged as an error and leaves the previous data in place; the
        // long-press handler is still assigned below.
        if (obj is MissionData)
        {
            data = obj as MissionData;
            listData = data.belong;
            Show();
        }
        else
        {
            Debug.LogError("資料錯誤!!");
        }

        longPressListener.onLongPress = OnLongPress;
    }

    private void Show()
    {
        missionTypeIconLV.text = "Lv." + data.battle.bossInfo.level.ToString();

        missionName.text = data.name;

        // The node name comes from the owner of the mission's list, two levels above the mission.
        missionNodeName.text = listData.belong.name;

        // Normal and hard explore lists each get their own sprite; any other type keeps the sprite
        // already set.
        if (ExtMissionListData.IsType_ExploreNormal(listData))
        {
            missionIconSprite.spriteName = "ImgGuideIcon_002";
        }
        else if (ExtMissionListData.IsType_ExploreHard(listData))
        {
            missionIconSprite.spriteName = "ImgGuideIcon_003";
        }

        // The progress line is visible only for hard missions: with 1 completion and a parameter
        // of 3 it reads "1/3".
        missionProgressObject.SetActive(ExtMissionListData.IsType_ExploreHard(listData));
        if (ExtMissionListData.IsType_ExploreNormal(listData))
        {
            missionProgress.text = " ";
        }
        else if (ExtMissionListData.IsType_ExploreHard(listData))
        {
            int completeTimes = ExtMissionListData.MissionCompleteTimes(listData);
            missionProgress.text = string.Format("{0}/{1}", completeTimes, ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES));
        }

        missionMask.SetActive(ExtMissionListData.IsLockMission(data.belong));
    }

    private void OnClick()
    {
        // A locked mission stops here with a message, so nothing is loaded for it.
        if (ExtMissionListData.IsLockMission(listData))
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MATERIAL_WINDOW_MISSION_UNOPENED"));
            return;
        }

        if (ExtMissionData.IsBattleType(data))
        {
            TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.Normal;
            ViewManager.LoadView("MissionCountryView", data == null ? null : "Stage", data, null);
        }
        else
        {
            Debug.LogError("任務類型錯誤!!");
        }
        
    }

    /// <summary>
    /// 函數須被呼叫當列表有更新時
    /// </summary>
    public void UpdataContent()
    {
        if (data != null && listData != null)
        {
            Show();
        }
    }

    /// <summary>
    /// 長壓事件
    /// </summary>
    private void OnLongPress(GameObject button, bool isPress)
    {
        // Only locked missions react, and only on press down (isPress true), not on release.
        if (!ExtMissionListData.IsLockMission(listData))
        {
            return;
        }

        if (isPress == true)
        {
            MessageFloatingWindow.OpenByResources(ExtMissionListData.GetUnlockCondition(listData), null);
        }
    }

}
