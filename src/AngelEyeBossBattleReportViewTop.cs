/*
 * Loads the shared BattleReportView prefab as a child, then swaps its BattleReportView component
 * for an AngelEyeBossBattleReportView. GUIModule.CopyField carries the field values across before
 * the original component is destroyed. The new view is initialized with the same parameter, which
 * it casts to the boss result packet.
 */
using System.Collections;
using UnityEngine;
using Packet;

public class AngelEyeBossBattleReportViewTop : View
{
    public AngelEyeBossBattleReportView angelEyeBossBattleReportView;

    public override IEnumerator Initialize(object param)
    {
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("BattleReportView");
        yield return StartCoroutine(assetWork.Wait());
        GameObject battleReportViewObj = NGUITools.AddChild(this.gameObject, assetWork.Load<GameObject>("BattleReportView"));
        BattleReportView battleReportView = battleReportViewObj.GetComponent<BattleReportView>();

        angelEyeBossBattleReportView = battleReportViewObj.AddComponent<AngelEyeBossBattleReportView>();
        GUIModule.CopyField(battleReportView, angelEyeBossBattleReportView);
        Destroy(battleReportView);
        yield return StartCoroutine(angelEyeBossBattleReportView.Initialize(param));
    }
}
