using System.Collections;
using UnityEngine;

/// <summary>
/// The guild fight against another guild's team (prefab LeaguePVPBattleViewTop): the twin of LeaguePVEBattleViewTop,
/// it loads the common BattleView prefab under itself and starts that BattleView with the battle's info.
/// </summary>
public class LeaguePVPBattleViewTop : View {
	public override IEnumerator Initialize(object param) {
		AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
		assetWork.list.Add("BattleView");
		yield return StartCoroutine(assetWork.Wait());
		GameObject battleViewObj = NGUITools.AddChild(gameObject, assetWork.Load<GameObject>("BattleView"));
		yield return StartCoroutine(battleViewObj.GetComponent<BattleView>().Initialize(param));
	}
}
