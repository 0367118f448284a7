/*
 * Shows the scrollable list of kingdoms on the mission page. OnStart first preloads the kingdom
 * map assets into the shared pool, marks the current page as Kingdom, and then builds the list.
 * The optional parameter is a kingdom id that chooses which entry the list scrolls to. Once the
 * list is set up, any unlock message for that kingdom is shown, and that message can play the
 * new-country effect on the matching items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionKingdomView : View
{
    [SerializeField]
    TeldatiaWrapContent kingdoms;                       // 所有的 Kindom
    public Transform KingdomMapPool;                // 王國 pool

    protected override IEnumerator OnStart(object param)
    {
        // Entries whose mapAssetID is "-1" are left out, so only kingdoms that have a map asset
        // are preloaded. The coroutine waits for this preload before any item is built.
        var kingdomAssetIds = dataModule.missionService.GetKingdomDataList().
            Where(x => x.mapAssetID != "-1").Select(x => x.mapAssetID).ToList();
        yield return StartCoroutine(MissionCountryView.Inst.MissionPreloadManager.KingdomMapPool.PreloadAsset(kingdomAssetIds));

        MissionCountryView.Page = MissionCountryView.MissionPage.Kingdom;
        SetupKingdomView(param);

        yield return null;
    }

    // 設定 Kingdom 列表
    // <param name="param">王國的 ID</param>
    void SetupKingdomView(object param)
    {
        List<KingdomData> kingdomDatas = dataModule.missionService.GetKingdomDataList();

        // 找到 param 的 moveat 位置
        int assignIndex = 0;
        for (int i = 0; i < kingdomDatas.Count; i++)
        {
            // param is unboxed as long, so it must be a boxed long. If it is null, or its id is
            // not in the list, the index stays at 0, which is the first kingdom.
            if (param != null && (long)param == kingdomDatas[i].id)
            {
                assignIndex = i;
                break;
            }
        }

        kingdoms.SetScrollList<KingdomData>(typeof(KindomObject).Name, kingdomDatas, 1, () =>
        {
            kingdoms.MoveAt(assignIndex);

            // Runs after the kingdom message sequence. It triggers any pending windows and clears
            // the stored battle result.
            Action showNextWindow = delegate()
            {
                TeldatiaModuleManager.dataModule.missionService.CheckShowWindowsFunc();
                TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
            };

            // The kingdom message and its new-country effect refer to the entry the list scrolled
            // to.
            MissionUnlockManager.ShowKingdomMessage(kingdomDatas[assignIndex].id, ShowNewCountryEffect, showNextWindow);
        });
        var items = kingdoms.GetItemList().Select(x => (KindomObject)x).ToList();
        foreach (var item in items)
        {
            item.ResetModel();
        }
    }

    void ShowNewCountryEffect(long kningdomId, List<long> newCountryIds)
    {
        // A null list means there are no new countries, so no effect plays.
        if (newCountryIds == null)
            return;

        var items = kingdoms.GetItemList().Select(x => (KindomObject)x).ToList();
        foreach (var item in items)
        {
            if (item.KingdomData == null)
                continue;

            // Only the item that shows the unlocked kingdom plays the effect.
            if (!item.KingdomData.id.Equals(kningdomId))
                continue;

            // play show
            item.ShowNewCountryEffect(newCountryIds);
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCountryClick(CountryData countryData)
    {
        View.OpenHome(countryData);
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnPrevClick()
    {
        kingdoms.Prev();
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnNextClick()
    {
        kingdoms.Next();
    }
}
