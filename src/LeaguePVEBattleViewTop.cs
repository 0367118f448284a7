/*
 * Loads the BattleView asset, adds it as a child and swaps its BattleView component for a
 * LeaguePVEBattleView. The fields are copied across, the original is destroyed immediately, and
 * the new view is registered, linked back to this top view and initialized with the same param.
 */
using System.Collections;
using UnityEngine;

public class LeaguePVEBattleViewTop : View {
    public LeaguePVEBattleView leaguePVEBattleView;
	public override IEnumerator Initialize(object param) {
		AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
		assetWork.list.Add("BattleView");
		yield return StartCoroutine(assetWork.Wait());
		GameObject battleViewObj = NGUITools.AddChild(gameObject, assetWork.Load<GameObject>("BattleView"));
		BattleView battleView = battleViewObj.GetComponent<BattleView>();
        leaguePVEBattleView = battleViewObj.AddComponent<LeaguePVEBattleView>();
        // The copy happens before the destruction so the new component keeps the prefab's
        // serialized references.
        GUIModule.CopyField(battleView, leaguePVEBattleView);
		DestroyImmediate(battleView);
        leaguePVEBattleView.ReInstance();
        leaguePVEBattleView.leaguePVEBattleViewTop = this;
        yield return StartCoroutine(leaguePVEBattleView.Initialize(param));
	}
}
