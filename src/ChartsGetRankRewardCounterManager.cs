/*
 * Schedules rank-reward claims for charts activities. Start subscribes to onRefreshDetail and then
 * loads the activity list from the server. Activities that have already ended are claimed at once,
 * one after another. Each ongoing activity gets a counter registered with counterModule and kept
 * in counters. A refresh removes all counters and loads again, and destroying this object removes
 * the counters and unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChartsGetRankRewardCounterManager : MonoBehaviour {
    private List<ChartsGetRankRewardCounter> counters;
    private List<Packet.ChartsActivityDetail> chartsActivityDetailList;
    
	IEnumerator Start() {
        // The subscription is made before the first load, so a refresh raised during Init also
        // rebuilds the counters.
        TeldatiaModuleManager.dataModule.chartsService.onRefreshDetail += OnRefreshDetail;
        yield return StartCoroutine(Init());
    }

    private IEnumerator Init() {
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.chartsService.SendChartsGetActivityPacket());
        chartsActivityDetailList = TeldatiaModuleManager.dataModule.chartsService.GetChartsActivityDetail();
        yield return StartCoroutine(CheckTimeup());
    }

    private IEnumerator CheckTimeup() {
        if (chartsActivityDetailList == null || chartsActivityDetailList.Count <= 0) {
            yield break;
        }

        foreach (var chartsActivityDetail in chartsActivityDetailList) {
            var endTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(chartsActivityDetail.endTime);
            // Each ended activity is awaited in turn, so its claim finishes before the next one
            // starts.
            if (TeldatiaModuleManager.timeModule.Now > endTime) {
                yield return StartCoroutine(TeldatiaModuleManager.dataModule.chartsService.ChartsTimeupGetRankReward(this,chartsActivityDetail));
            } else {
                if (counters == null) {
                    counters = new List<ChartsGetRankRewardCounter>();
                }
                // The counter receives the local end time's tick count wrapped in a TimeSpan.
                var counter = new ChartsGetRankRewardCounter(chartsActivityDetail,this, new TimeSpan(endTime.Ticks));
                TeldatiaModuleManager.counterModule.AddCounter(counter);
                counters.Add(counter);
            }
        }
    }
    
	void OnDestroy() {
        RemoveCounters();
        TeldatiaModuleManager.dataModule.chartsService.onRefreshDetail -= OnRefreshDetail;      
	}

    private void RemoveCounters() {
        if (counters == null) {
            return;
        }
        
        foreach (var counter in counters) {
            TeldatiaModuleManager.counterModule.RemoveCounter(counter);
        }
        // The list is cleared and dropped, so the next CheckTimeup builds a new one.
        counters.Clear();
        counters = null;
    }

    private void OnRefreshDetail() {
        RemoveCounters();
        StartCoroutine(Init());
    }
}
