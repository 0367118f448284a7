/*
 * Mission list for a single activity. OnStart passes the activity's mission data to the base
 * MissionListView.OnStart. It then sizes the panel's clip region to a reference widget and moves
 * the mission grid to a reference transform. The activity's CG prefab is instantiated under
 * cgAnchor and cached by its model path. Later starts reactivate the cached object, and OnDisable
 * hides every cached CG.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionActivityListView : MissionListView
{
	[SerializeField]
	private Transform cgAnchor;

	private Dictionary<string, GameObject> cgDict;

	[SerializeField]
	private UIWidget missionListPanelSizeReference;

	[SerializeField]
	private UIPanel missionListPanel;

	[SerializeField]
	private Transform missionListWrapPositionReference;

	protected override IEnumerator OnStart(object param)
	{
		ActivityData activityData = (ActivityData)param;
        yield return ViewManager.Inst.StartCoroutine(base.OnStart(ExtActivityData.GetMissionDatas(activityData, true)));
		// The clip region is centered at (0, 0) with the widget's size, so a 600×400 widget gives
		// (0, 0, 600, 400).
		this.missionListPanel.baseClipRegion = new Vector4(0f, 0f, missionListPanelSizeReference.width, missionListPanelSizeReference.height);
        this.missionGrid.transform.localPosition = this.missionGrid.transform.parent.parent.InverseTransformPoint(this.missionListWrapPositionReference.position);
        if (this.cgDict == null)
        {
            this.cgDict = new Dictionary<string, GameObject>();
        }
        // A cache hit only reactivates the object. On a miss, the load adds the object to the
        // cache, but a null prefab adds nothing, so the next start tries the load again.
        if (this.cgDict.ContainsKey(activityData.nodeData.model))
        {
            this.cgDict[activityData.nodeData.model].SetActive(true);
        }
        else
        {
            yield return base.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(activityData.nodeData.model, delegate (GameObject prefab)
            {
                if (prefab == null)
                {
                    return;
                }
                GameObject go = CreateUtils.CreateByPrefab(prefab, this.cgAnchor, true);
                go.SetActive(true);
                this.cgDict.Add(activityData.nodeData.model, go);
            }));
        }
    }

	private void OnDisable()
	{
		if (this.cgDict != null)
		{
			foreach (KeyValuePair<string, GameObject> current in this.cgDict)
			{
				current.Value.SetActive(false);
			}
		}
	}
}
