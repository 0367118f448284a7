/*
 * Opens the mission stage screen. OnStart unpacks its parameter into mission data and an optional
 * boss HP. It creates the MissionStage content on first use, then shows the mission and starts the
 * music. OnBack leaves by the current battle mission type: it passes each type's list data back to
 * the previous child view, or by default goes to the previous child or the previous view.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MissionStageView : View {
    /// <summary>
    /// Its buy-window action is bound to the stage once the stage is created.
    /// </summary>
    [SerializeField] private ShowItemCount ShowAPCount;

    private MissionStage missionStage;
    [SerializeField] private ShowItemCount showItemCount;

    protected override IEnumerator OnStart(object param)
    {
        if (param == null)
        {
            TeldatiaDebug.LogError("MissionStageView.OnStart : param == null！");
            yield break;
        }

        MissionData missionData = null;
        // -1 is passed on when no boss HP was given.
        long bossHp = -1;

        if (param is MissionData)
        {
            missionData = (MissionData)param;
        }
        else if (param is List<object>)
        {
            var paramList = (List<object>)param;
            // Accepts only [MissionData] or [MissionData, bossHp]; the second element must be a
            // boxed long, since unboxing a boxed int as long throws.
            if (paramList.Count <= 0 || paramList.Count > 2)
            {
                TeldatiaDebug.LogError("MissionStageView.OnStart : param == 未知的類型！" + paramList.Count);
                yield break;
            }
            else
            {
                missionData = (MissionData)paramList[0];
                if (paramList.Count > 1)
                {
                    bossHp = (long)paramList[1];
                }
            }
        }
        else
        {
            TeldatiaDebug.LogError("MissionStageView.OnStart : param == 未知的類型！");
            yield break;
        }

        if (showItemCount != null)
        {
            // Switches the item counter to the battle's cost item.
            showItemCount.ChangeItemTypeByItemID(missionData.battle.costItem.id);
        }

        // The stage is created once and reused on later starts of this view.
        if (missionStage == null)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(MissionStage).Name, (prefab) =>
                {
                    if (prefab == null)
                    {
                        // With no prefab the callback returns without creating the stage.
                        return;
                    }

                    this.missionStage = CreateUtils.CreateByPrefab<MissionStage>(prefab, transform, true);
                    if (ShowAPCount != null)
                    {
                        // Lets the AP buy window reset the raid status on the stage.
                        ShowAPCount.BuyWindowAction = missionStage.ResetRaidShowStatus;
                    }
                }
                )
            );
        }
        this.missionStage.Show(missionData, bossHp);
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_contingent", false);
        yield break;
    }

    //返回所有任务
    public override void OnBack()
    {
        // Daily, Activity and angel-eye boss battles go back with the data their list view needs.
        switch (TeldatiaModuleManager.dataModule.missionService.BattleMissionType) {
            case MissionType.Daily:
                PrevChildView(TeldatiaModuleManager.dataModule.missionService.GetShowDailyMissionDatas());
                break;

            case MissionType.Activity:
                PrevChildView(MissionActivityView.LastActivityData);
                break;

            case MissionType.AngelEyeBossBattle:
                PrevChildView(TeldatiaModuleManager.dataModule.missionService.GetCountryData(TeldatiaModuleManager.dataModule.angelEyeService.GetSelectCountry()));
                break;

            default:
                // Goes to the previous child when there is no previous view or the country view is
                // open at home; otherwise switches to the previous view.
                if (ViewManager.HasPrevView()==false ||
                    (MissionCountryView.Inst != null && MissionCountryView.Inst.IsOpenHome))
                {
                    PrevChildView();
                }
                else
                {
                    ViewManager.ChangeViewToPrevView();
                }
                break;
        }
    }
}
