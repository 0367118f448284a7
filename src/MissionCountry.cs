/*
 * Acts as a country button on the mission map, identified by CountryID. It resolves its
 * CountryData lazily through the mission service and caches it. A tap is rejected with a message
 * when the data is missing, the country has no node groups or the country is locked. Otherwise the
 * tap is forwarded to the kingdom view. SetStatus tints the button and its child widgets by lock
 * state and sets up a remind badge from the country's prompt count.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView))]
public class MissionCountry : MonoBehaviour
{
    public long CountryID;
    CountryData countryData;
    RemindObject remindObject;
    UIWidget[] widgets;
    UIButton button;

    void Start()
    {
        if (GetComponent<UIDragScrollView>() == null)
            gameObject.AddComponent<UIDragScrollView>();
    }

    void OnClick()
    {
        if (GetCountryData() == null)
        {
            TeldatiaDebug.LogWarning("MissionCountry.OnClick(): 找不到此國家資料，countryId = " + CountryID);
            return;
        }

        // A country with no node groups reports "not open" even when it is not locked.
        if (countryData.nodeGroup.Length < 1)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("CHAPTER_NOT_OPEN"));
            return;
        }
        else if (TeldatiaModuleManager.dataModule.missionService.IsCountryLock(CountryID))
        {
            string Text = String.Empty;
            // When the player's level already meets the country's level, the lock comes from
            // unfinished missions. Otherwise the required level is shown, e.g. a level-20 country
            // for a level-15 player formats 20 into the message.
            if (TeldatiaModuleManager.dataModule.playerService.Level >= countryData.level)
            {
                Text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("NOT_COMPLETED_FONT_MISSION"));
            }
            else
            {
                Text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("COUNTRY_NOT_OPEN"), countryData.level);
            }
            FloatingMessage.OpenByResources(Text);
            return;
        }
        MissionCountryView.Inst.Kingdom.OnCountryClick(GetCountryData());
    }

    public void SetStatus()
    {
        // Widgets are collected once, so children added after the first call are not tinted.
        if (widgets == null)
            widgets = GetComponentsInChildren<UIWidget>();

        Color newColor = Color.white;

        if (TeldatiaModuleManager.dataModule.missionService.IsCountryLock(CountryID))
            newColor = MissionMap.LockNodeColor;

        foreach (UIWidget Widget in widgets)
        {
            Widget.color = newColor;
        }

        if (button == null)
            button = GetComponent<UIButton>();

        // All three button states get the same color, so hover and press do not change the tint.
        button.defaultColor = button.hover = button.pressed = newColor;

        int promptCount = TeldatiaModuleManager.dataModule.missionService.GetCountryPromptCount(CountryID);
        bool isShowPrompt = promptCount > 0;

        // 檢查動態提示：是否需要由 RemindObject 自行檢查解鎖條件
        bool needDynamicCheck = false;
        // The dynamic check is only queried when a badge will be shown.
        if (isShowPrompt)
        {
            needDynamicCheck = MissionUnlockManager.IsCountryRemindDynamic(GetCountryData());
        }

        RemindObject.CheckAndSetupRemindObject(
            remindObject,
            isShowPrompt,
            promptCount.ToString(),
            needDynamicCheck,
            transform,
            new Vector3(80f, 45f, 0f),
            remind => {
                // Stores the badge the helper hands back, so the next SetStatus passes it in
                // again.
                remindObject = remind;
            }
        );
    }

    /// <summary>
    /// 顯示新解鎖公國的動畫
    /// </summary>
    public void ShowNewCountryEffect()
    {
        TeldatiaDebug.LogWarning("MissionCountry.ShowNewCountryEffect()：Country 「" + CountryID + "」尚未設定新公國動畫！");
    }

    /// <summary>
    /// 透過CountryID來取得國家資料
    /// </summary>
    /// <returns>國家資料</returns>
    CountryData GetCountryData()
    {
        // Only a found result is cached. A missing country is looked up again, and logged again,
        // on every call.
        if (countryData == null)
        {
            countryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(CountryID);
            if (countryData == null)
            {
                TeldatiaDebug.LogWarning("MissionCountry.SetStatus(): 找不到此國家資料，countryId = " + CountryID);
            }
        }
        return countryData;
    }
}
