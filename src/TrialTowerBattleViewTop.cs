/*
 * Loads the shared "BattleView" prefab as a child of this object and turns it into a Trial Tower
 * battle view. It swaps two components: the prefab's BattleController becomes a
 * TrialTowerController, and its BattleView becomes a TrialTowerBattleView whose public fields are
 * copied from the old one. It then links the new view back to this object and awaits the new
 * view's Initialize with the same parameter. The serialized fields hold the Trial Tower-only UI
 * that the battle view reaches through trialTowerBattleViewTop.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class TrialTowerBattleViewTop : View
{
    public TrialTowerBattleView trialTowerBattleView;

    [Tooltip("倒數計時")]
    public GameObject timeStatus;
    [Tooltip("開戰特效")]
    public GameObject vSEffect;

    [Tooltip("時間物件")]
    public Alarm trialTowerTimeAlarm;
    [Tooltip("敵方角色icon上層")]
    public GameObject revalIconTop;
    [Tooltip("敵方角色icon")]
    public HeroIcon[] revalIcons;

    [Tooltip("試煉之塔勝利")]
    public GameObject trialTowerVictory;
    [Tooltip("試煉之塔失敗")]
    public GameObject trialTowerLose;

    [Tooltip("試煉之塔暫停頁面")]
    public GameObject pauseWindow;

    public UIButton pauseButton;
    public UIButton pauseWindowQuitBtn;
    public UIButton pauseWindowBackBtn;

    public override IEnumerator Initialize(object param)
    {
        //所有有用到的圖片資源都要呼叫此句
        AssetWork _assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        _assetWork.list.Add("BattleView");
        yield return StartCoroutine(_assetWork.Wait());
        //移除BattleController
        GameObject battleViewObj = NGUITools.AddChild(gameObject, _assetWork.Load<GameObject>("BattleView"));
        Assets.Scripts.Battle.Controller.BattleController battleController = battleViewObj.GetComponent<Assets.Scripts.Battle.Controller.BattleController>();
        TrialTowerController trialTowerController = battleViewObj.AddComponent<TrialTowerController>();
        // DestroyImmediate removes the old controller at once rather than at the end of the frame,
        // before ReInstance tries to claim the static instance.
        DestroyImmediate(battleController);
        trialTowerController.ReInstance();

        //加入TrialTowerBattleView
        BattleView battleView = battleViewObj.GetComponent<BattleView>();
        trialTowerBattleView = battleViewObj.AddComponent<TrialTowerBattleView>();
        FieldInfo[] fields = battleView.GetType().GetFields();
        GUIModule.CopyField(battleView, trialTowerBattleView);
        DestroyImmediate(battleView);
        trialTowerBattleView.ReInstance();
        // This back-link must be set before Initialize, which wires buttons on
        // trialTowerBattleViewTop.
        trialTowerBattleView.trialTowerBattleViewTop = this;

        yield return StartCoroutine(trialTowerBattleView.Initialize(param));
    }
}
