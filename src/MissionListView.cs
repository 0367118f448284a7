/*
 * Base view that fills a grid with one row per MissionData. OnStart checks that its parameter is a
 * List<MissionData> and starts SetList. SetList grows or shrinks the grid's children to the list
 * length by cloning missionObject or destroying rows, binds each row's MainMissionObject, then
 * repositions the grid and scroll view. MissionDailyView passes its list through base.OnStart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionListView : View
{
    [SerializeField] protected UIScrollView missionScrollView;
    [SerializeField] protected UIGrid missionGrid;
    [SerializeField] protected GameObject missionObject;

    protected override IEnumerator OnStart(object param)
    {
        if (!(param is List<MissionData>))
        {
            TeldatiaDebug.LogWarning("MissionListView.OnStart(): 傳入的資料型態非List<MissionData>！");
            yield break;
        }
        
        // Started rather than awaited, so OnStart finishes before the rows are filled.
        StartCoroutine(SetList((List<MissionData>)param));
    }

    private IEnumerator SetList(List<MissionData> listData)
    {
        if (missionGrid == null || missionObject == null)
        {
            yield return null;
        }
        
        if (!missionGrid.gameObject.activeSelf)
        {
            missionGrid.gameObject.SetActive(true);
        }

        var nowCount = missionGrid.gameObject.transform.childCount;

        if (nowCount > listData.Count)
        {
            // Surplus rows are removed from the end, so the first listData.Count children keep
            // their order and are the ones rebound below.
            for (var i = nowCount; i > listData.Count; i--)
            {
                Transform surplusRow = missionGrid.gameObject.transform.GetChild(i - 1);
                Destroy(surplusRow.gameObject);
            }
        }
        else if(listData.Count > nowCount)
        {                
            for (var i = nowCount; i < listData.Count; i++)
            {
                GameObject addedRow = NGUITools.AddChild(missionGrid.gameObject , missionObject);
                // The clone suffix is replaced by the row index, so row 3's "(Clone)" becomes "3".
                addedRow.name = addedRow.name.Replace("(Clone)" , i.ToString());
                addedRow.SetActive(true);
            }
        }

        if (listData.Count != missionGrid.gameObject.transform.childCount)
        {
            TeldatiaDebug.Log("UpdateTypeItem Count Error....list" + listData.Count + "childCount" + missionGrid.gameObject.transform.childCount);
        }
        
        for (var i = 0; i < listData.Count; i++)
        {
            Transform child = missionGrid.gameObject.transform.GetChild(i);
            var saveData = child.GetComponent<MainMissionObject>();

            if (saveData == null)
            {
                // A row without the component gets one added, so every row can show a mission.
                saveData = child.gameObject.AddComponent<MainMissionObject>();
            }
            
            saveData.ShowMission(listData[i]);
        }

        // Layout is reset only after all rows are bound, so the grid and scroll view match the new
        // row count.
        missionGrid.Reposition();
        missionScrollView.ResetPosition();
        yield return null;
    }
}
