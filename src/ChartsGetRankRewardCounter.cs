/*
 * A countdown for one charts activity. When the base counter calls TimeUp, it runs the rank-reward
 * claim coroutine on the given MonoBehaviour, or does nothing if that host is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChartsGetRankRewardCounter : BaseCounter {
    private Packet.ChartsActivityDetail chartsActivityDetail;
    private MonoBehaviour coroutine;

    public ChartsGetRankRewardCounter(Packet.ChartsActivityDetail _chartsActivityDetail, MonoBehaviour _coroutine, TimeSpan targetTime) : base(targetTime) {
        chartsActivityDetail = _chartsActivityDetail;
        coroutine = _coroutine;
    }

    public override IEnumerator TimeUp() {
        if (coroutine == null) {
            yield break;
        }
        yield return coroutine.StartCoroutine(TeldatiaModuleManager.dataModule.chartsService.ChartsTimeupGetRankReward(coroutine, chartsActivityDetail));
    }
}
