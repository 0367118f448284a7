using System.Collections;
using UnityEngine;

/// <summary>
/// Top of the infinite battle screen: it builds the battle from the stock BattleView prefab by
/// swapping its view for the infinite one.
/// </summary>
public class InfiniteBattleViewTop : View
{
    [HideInInspector]
    public InfiniteBattleView infiniteBattleView;

    public override IEnumerator Initialize(object param)
    {
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("BattleView");
        yield return StartCoroutine(assetWork.Wait());

        GameObject battleViewObj = NGUITools.AddChild(gameObject, assetWork.Load<GameObject>("BattleView"));

        BattleView battleView = battleViewObj.GetComponent<BattleView>();
        infiniteBattleView = battleViewObj.AddComponent<InfiniteBattleView>();
        // Serialized UI references are copied before the stock view is destroyed.
        GUIModule.CopyField(battleView, infiniteBattleView);
        DestroyImmediate(battleView);
        infiniteBattleView.ReInstance();
        infiniteBattleView.infiniteBattleViewTop = this;

        ViewManager.ClearPrevViewIds();

        yield return StartCoroutine(infiniteBattleView.Initialize(param));
    }

    /// <summary>
    /// The team is edited in the infinite battle's lobby, so the battle is left for it.
    /// </summary>
    public void OnClickEditTeamButton()
    {
        Time.timeScale = 1f;
        TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
    }
}
