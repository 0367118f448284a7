/*
 * Shows the daily mission list. Initialize runs the base setup, then fetches each daily entry's
 * country packet in the Day state, one after another. It then loads a Live2D prefab and creates it
 * under live2dAnchor. OnStart plays map music, turns on the character's display and touch
 * reactions if it loaded, and passes the daily missions to the base list view.
 */
using System.Collections;
using System.Collections.Generic;

public class MissionDailyView : MissionListView
{
    [UnityEngine.SerializeField]
    private UnityEngine.Transform live2dAnchor;

    private StoryCharLive2D dailyLive2d;

    public override IEnumerator Initialize(object param)
    {
        yield return ViewManager.Inst.StartCoroutine(base.Initialize(param));

        var dailyDataList = TeldatiaModuleManager.dataModule.missionService.GetDailyDataList();
        foreach (var dailyData in dailyDataList)
        {
            var countryId = dailyData.missionListData.belong.belong.id;
            // Each country request finishes before the next one starts, so all packets are in
            // place before the list is shown.
            yield return StartCoroutine(TeldatiaModuleManager.dataModule.missionService.GetCountryPacket(countryId , (int)Packet.EnumCountryState.Day));
        }

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(Constants.MissionPlayerPrefs.GetDailyLive2dAsset(), prefab =>
        {
            // A missing prefab leaves dailyLive2d unset, which OnStart then skips.
            if (prefab == null)
            {
                return;
            }

            dailyLive2d = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab , live2dAnchor,true);
        }));
        
    }

    protected override IEnumerator OnStart(object param)
    {
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_map_01", false);
            
        if (dailyLive2d != null)
        {
            dailyLive2d.ShowLive2D(CameraBack.Inst.GetComponent<UnityEngine.Camera>());
            // Each touch plays a random expression.
            dailyLive2d.OpenTouchMode(() =>
            {
                dailyLive2d.RandomShowLive2DExpression();
            });
        }

        // The base OnStart accepts only a List<MissionData>, which GetShowDailyMissionDatas
        // supplies.
        yield return ViewManager.Inst.StartCoroutine(base.OnStart(TeldatiaModuleManager.dataModule.missionService.GetShowDailyMissionDatas()));
        
    }
}
