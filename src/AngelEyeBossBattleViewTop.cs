/*
 * Builds the angel-eye boss battle from the shared BattleView prefab. After the prefab is loaded
 * and added as a child, its generic controller and view components are swapped for the angel-eye
 * ones. The new view's Initialize is then awaited with the same param.
 */
using Packet;
using System.Collections;
using Assets.Scripts.Battle.Controller;

public class AngelEyeBossBattleViewTop : View {
    public AngelEyeBossBattleView angelEyeBossBattleView;

    public override IEnumerator Initialize(object param) {
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("BattleView");
        yield return this.StartCoroutine(assetWork.Wait());
        UnityEngine.GameObject battleViewObj = NGUITools.AddChild(this.gameObject, assetWork.Load<UnityEngine.GameObject>("BattleView"));

        BattleController battleController = battleViewObj.GetComponent<BattleController>();
        AngelEyeBossBattleController  InfiniteBattleController = battleViewObj.AddComponent<AngelEyeBossBattleController>();
        DestroyImmediate(battleController);
        InfiniteBattleController.ReInstance();

        BattleView battleView   = battleViewObj.GetComponent<BattleView>();
        angelEyeBossBattleView   = battleViewObj.AddComponent<AngelEyeBossBattleView>();
        // The stock view's fields are copied onto the new view before the stock view is destroyed,
        // so references set on the prefab carry over. ReInstance then registers the new view.
        GUIModule.CopyField(battleView, angelEyeBossBattleView);
        DestroyImmediate(battleView);
        angelEyeBossBattleView.ReInstance();
        yield return this.StartCoroutine(this.angelEyeBossBattleView.Initialize(param));
    }
}
