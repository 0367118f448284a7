/*
 * Builds the tutorial battle screen. It loads the BattleView prefab and replaces its
 * BattleController and BattleView components with tutorial subclasses. GUIModule.CopyField copies
 * the original view's field values into the tutorial view before the original is destroyed. The
 * tutorial view then claims the static instance, gets a back-reference to this object and runs
 * Initialize with the same param.
 */
using UnityEngine;
using System.Collections;

public class BattleTutorialViewTop : View
{
    [HideInInspector]
    public BattleTutorialView battleTutorialView;
    [Tooltip("戰鬥教學頁面")]
    public BattleTutorialTeach Teaching;
    [Tooltip("戰鬥教學暫停頁面")]
    public GameObject SkipTeachingWindow;
    public UIButton SkipTeachingWindowQuitBtn;
    public UIButton SkipTeachingWindowwBackBtn;
    public override IEnumerator Initialize(object param)
    {
        // The ControlType preference is set to 1 before the battle view is loaded.
        PlayerPrefs.SetInt("ControlType", 1);

        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("BattleView");
        yield return StartCoroutine(assetWork.Wait());

        var battleViewObj = NGUITools.AddChild(gameObject, assetWork.Load<GameObject>("BattleView"));

        var battleController = battleViewObj.GetComponent<Assets.Scripts.Battle.Controller.BattleController>();
        var battleTutorialController = battleViewObj.AddComponent<BattleTutorialController>();
        // The original controller is removed at once, before ReInstance runs on the tutorial
        // controller.
        Object.DestroyImmediate(battleController);

        battleTutorialController.ReInstance();

        var battleView = battleViewObj.GetComponent<BattleView>();
        this.battleTutorialView = battleViewObj.AddComponent<BattleTutorialView>();
        var viewfields = battleView.GetType().GetFields();
        GUIModule.CopyField(battleView, battleTutorialView);
        // Fields are copied before the original view is destroyed, so the tutorial view keeps its
        // UI references.
        Object.DestroyImmediate(battleView);

        battleTutorialView.ReInstance();

        battleTutorialView.battleTutorialViewTop = this;
        ViewManager.ClearPrevViewIds();

        yield return StartCoroutine(battleTutorialView.Initialize(param));
    }
}
