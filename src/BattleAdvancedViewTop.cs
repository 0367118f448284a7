/*
 * Loads the standard BattleView prefab and turns it into the advanced tutorial battle. It swaps
 * the BattleController for a BattleAdvancedController and copies the BattleView's fields into a
 * new BattleAdvancedView, then removes the originals. Finally it links the new view back to this
 * top view and runs its Initialize with the same parameter. The ControlType preference is forced
 * to 1 before loading.
 */
using Assets.Scripts.Battle.Controller;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BattleAdvancedViewTop : View {
    [HideInInspector]
    public BattleAdvancedView battleAdvancedView;

    [Tooltip("戰鬥教學頁面")]
    public BattleAdvancedTeach Teaching;

    [Tooltip("戰鬥教學暫停頁面")]
    public GameObject SkipTeachingWindow;
    public UIButton SkipTeachingWindowQuitBtn;
    public UIButton SkipTeachingWindowwBackBtn;

	//先繼承View試:
	public override IEnumerator Initialize(object param) {
        //以防萬一
        PlayerPrefs.SetInt("ControlType", 1);

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.list.Add("BattleView");
        yield return StartCoroutine(work.Wait());

        // The prefab is instantiated as an NGUI child of this view.
        GameObject battleViewObj = NGUITools.AddChild(gameObject, work.Load<GameObject>("BattleView"));
        BattleController battleController = battleViewObj.GetComponent<BattleController>();
        BattleAdvancedController battleAdvancedController = battleViewObj.AddComponent<BattleAdvancedController>();
        DestroyImmediate(battleController);
        battleAdvancedController.ReInstance();
        
        BattleView battleView = battleViewObj.GetComponent<BattleView>();
        // The new view is added before the original is destroyed, so CopyField can still read from
        // the original.
        battleAdvancedView = battleViewObj.AddComponent<BattleAdvancedView>();
        FieldInfo[] fieldInfosParent = battleView.GetType().GetFields();

        

        GUIModule.CopyField(battleView, battleAdvancedView);
        DestroyImmediate(battleView);

        // Runs after the original view is removed; ReInstance only claims the static instance if
        // it is empty.
        battleAdvancedView.ReInstance();
        
        // Initialize depends on this link to reach the skip window and its buttons.
        battleAdvancedView.battleAdvancedViewTop = this;

        ViewManager.ClearPrevViewIds();

        yield return StartCoroutine( battleAdvancedView.Initialize(param));
	}

    
}
