/*
 * Shows a progress banner for beginner missions. Awake stores a static instance, so OpenByResource
 * reuses an open banner or loads one through GetFrontView before calling OpenByScene. OpenByScene
 * reads the current and target counts from the beginner mission service, shows the clear animation
 * when they are complete and fills the bar by their ratio. UpdateData shows given counts with a
 * localized message, plus either an item icon or a loaded character prefab. endFunction runs once,
 * when the banner is closed.
 */
using UnityEngine;
using System;

public class BeginMissionClearBanner : FrontView
{
    static BeginMissionClearBanner inst;
    [SerializeField]
    UISprite bar;
    [SerializeField]
    UILabel progressCount;
    [SerializeField]
    GameObject clearAnimator;
    [Tooltip("標題")]
    public UILabel title;
    [Tooltip("說明")]
    public UILabel message;
    [Tooltip("道具圖示")]
    public UITexture iconTexture;
    [Tooltip("角色CG")]
    public Transform charactorParent;
    GameObject partnerCGObject;
    public Action endFunction;
    void Awake()
    {
        inst = this;
    }
    public static void OpenByResource(int currentProgress, int targetProgress , System.Action endFunc = null)
    {
        if (inst  == null)
        {        
            GetFrontView<BeginMissionClearBanner>((missionClearBannerWindow) =>
            {
                missionClearBannerWindow.OpenByScene(currentProgress, targetProgress, endFunc);
            });
        }
        else {
            inst.OpenByScene(currentProgress, targetProgress , endFunc);
        }
    }
    public void OpenByScene(int currentProgress, int targetProgress , System.Action endFunc = null)
    {
        Open();

        int[] MissionCounts = TeldatiaModuleManager.dataModule.beginnerMissionService.BeginMissionCount();
        // The arguments are replaced by the service's counts: index 0 is the current count and
        // index 1 the target.
        currentProgress = MissionCounts[0]; targetProgress = MissionCounts[1];

        bool c = TeldatiaModuleManager.dataModule.beginnerMissionService.CheckMissionFinish();
        // If the counts are equal but CheckMissionFinish is false, current is kept one lower: 5/5
        // unfinished shows 4/5, fills the bar to 0.8 and shows no clear animation.
        if (!c && currentProgress == targetProgress)
            currentProgress = targetProgress - 1;

        clearAnimator.SetActive(currentProgress >= targetProgress);
        progressCount.text = currentProgress + "/" + targetProgress;
        // Both counts are converted to float, so the ratio is not cut off by integer division.
        bar.fillAmount = Convert.ToSingle(currentProgress) / Convert.ToSingle(targetProgress);
        endFunction = endFunc;

    }

    public void OnCloseClicked()
    {
        if (endFunction != null)
        {
            // The callback is cleared after it runs, so a second close does not run it again.
            endFunction();
            endFunction = null;
        }
        OnClose();
    }
    public void UpdateData(int currentProgress, int targetProgress, RookieMissionData rookieData)
    {
        gameObject.SetActive(true);
        clearAnimator.SetActive(currentProgress >= targetProgress);
        // The message gets the remaining, current and target counts, e.g. 3 of 5 gives 2, 3, 5.
        progressCount.text = TeldatiaModuleManager.dataModule.GetGameText("BEGINNER_PROGRESS_MESSAGE", targetProgress - currentProgress, currentProgress, targetProgress);
        bar.fillAmount = Convert.ToSingle(currentProgress) / Convert.ToSingle(targetProgress);


        GUIModule.SetupText(title, rookieData.progressTitle);
        GUIModule.SetupText(message, rookieData.progressDescription);
        // Type 0 shows the item icon; any other type loads the character prefab instead.
        if (rookieData.type == 0)
            GUIModule.SetTexture(iconTexture, rookieData.item1.spriteName);
        else
        {
            if (charactorParent == null)
                return;
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>(rookieData.character, prefab =>
            {
                if (prefab == null)
                {
                    TeldatiaDebug.LogWarning("StoryCharManager.Preload()：欲產生的角色『" + rookieData.character + "』的資源「" + rookieData.character + "」不在專案內，請找 UI 視覺 Lina 協助處理！");
                    return;
                }

                // The prefab is placed under charactorParent at local position zero and scale 1,
                // then the parent is shown; a missing prefab only logs a warning.
                partnerCGObject = Instantiate(prefab);
                partnerCGObject.transform.parent = this.charactorParent;
                partnerCGObject.transform.localPosition = Vector3.zero;
                partnerCGObject.transform.localScale = new Vector3(1, 1, 1);
                charactorParent.gameObject.SetActive(true);
            }));
        }
    }
}
