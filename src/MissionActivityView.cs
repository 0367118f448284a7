/*
 * Top-level view for activity missions. Initialize runs the base setup, sets the static Inst, and
 * then waits on the mission service for each activity's country packet in turn, one after another,
 * before starting the map music. OnStart shows the Live2D character, with touch mode that plays an
 * expression from a fixed source-data entry, and fills the scroll list with ActivityObject items
 * for the current activities. Going back returns to the previous view and then switches to the
 * mission system. OnDestroy clears Inst.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionActivityView : View
{
	[SerializeField]
	private TeldatiaWrapContent activityList;

    [SerializeField]
    private StoryCharLive2D activityLive2d;

    public static ActivityData LastActivityData;

    public static MissionActivityView Inst
	{
		get;
		private set;
	}

    private Live2dActData ActivityLive2dSetup
    {
        get
        {
            // Source data is searched again on every read, and the result is null when no entry
            // has this id.
            return TeldatiaModuleManager.dataModule.LoadSourceData<Live2dActData>().FirstOrDefault(x => x.id == 1100001);
        }
    }

    public override IEnumerator Initialize(object param)
	{
        yield return ViewManager.Inst.StartCoroutine(base.Initialize(param));
		MissionActivityView.Inst = this;

        List<ActivityData> activityDataList = TeldatiaModuleManager.dataModule.missionService.GetActivityDataList();
        foreach (ActivityData activityData in activityDataList)
        {
            long countryId = activityData.nodeData.belong.id;
            // Countries are not deduplicated, so two activities in the same country request its
            // packet twice.
            yield return base.StartCoroutine(TeldatiaModuleManager.dataModule.missionService.GetCountryPacket(countryId, 2));
        }

        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_map_01", false);
	}

	protected override IEnumerator OnStart(object param)
    {
        this.activityLive2d.ShowLive2D(null);
        this.activityLive2d.OpenTouchMode(() => { this.activityLive2d.ShowLive2DExpression(this.ActivityLive2dSetup); });
        List<ActivityData> activityDataList = TeldatiaModuleManager.dataModule.missionService.GetActivityDataList();
        // Items are identified by the type name "ActivityObject".
        this.activityList.SetScrollList<ActivityData>(typeof(ActivityObject).Name, activityDataList, 3, null);
        yield return null;
	}

	public override void OnBack()
	{
		ViewManager.ChangeViewToPrevView(delegate
		{
			// Runs as the callback of ChangeViewToPrevView, so the record is removed and the
			// mission system opened only after that change.
			ViewManager.RemoveCurrentRecord();
			TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(null);
		});
	}

	private void OnDestroy()
	{
		MissionActivityView.Inst = null;
	}
}
