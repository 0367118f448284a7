/*
 * Opens the tutorial page that matches the stage manager's current stage and turns on a shared
 * mask; ClosePage records the stage just finished and hides the mask again. Awake stores the
 * component in the static Instance, so other components can call ClosePage on it. The stage
 * manager is found on first use by casting the global StageManager.instance, so that instance must
 * be a BattleTutorialStageManager before ShowPage or ClosePage runs.
 */
using UnityEngine;
using Packet;
using System.Linq;

public class BattleTutorialTeach : MonoBehaviour
{
    [Tooltip("1:移動")]
    public GameObject MovePage;
    [Tooltip("2:翻滾")]
    public GameObject RollPage;
    [Tooltip("3:攻擊")]
    public GameObject AttackPage;
    [Tooltip("4:拖曳")]
    public GameObject ThrownPage;
    public GameObject CrossPage;
    [Tooltip("5:切換弓系")]
    public GameObject ChangePage;   
    [Tooltip("7:切換法系")]
    public GameObject ChangeMagicPage;
    [Tooltip("9:必殺技")]
    public GameObject UltPage;
    [Tooltip("10:Boss")]
    public GameObject BossPage;
    public GameObject Mask;
    [Tooltip("普攻箭頭跟隨")]
    public GameObject AttackPageFollow;
    public static BattleTutorialTeach Instance { get; private set; }
    
    BattleTutorialStageManager _stageManager;
    /// <summary>
    /// Cached after the first successful lookup; the explicit cast throws if StageManager.instance
    /// is of another type.
    /// </summary>
    BattleTutorialStageManager stageManager
    {
        get
        {
            if (_stageManager == null)
            {
                _stageManager = (BattleTutorialStageManager)StageManager.instance;
            }
            return _stageManager;
        }
    }
    private void Awake()
    {
        Instance = this;
    }

    public void ShowPage()
    {
        // Only five stages open a page here; for any other stage just the mask is shown below.
        switch (stageManager.tutorialEvent.Now)
        {
            case BattleTutorialProcess.tutorialStage.MovePage:
                MovePage.SetActive(true);
                break;
                
            case BattleTutorialProcess.tutorialStage.RollPage:
                RollPage.SetActive(true);
                break;

            case BattleTutorialProcess.tutorialStage.AttackPage:
                AttackPage.SetActive(true);
                // The attack page's arrow is attached to the enemy closest to the hero.
                FollowMonster(AttackPageFollow);
                break;

            case BattleTutorialProcess.tutorialStage.UltPage:
                UltPage.SetActive(true);
                break;

            case BattleTutorialProcess.tutorialStage.BossPage:
                BossPage.SetActive(true);
                break;
        }
        Mask.SetActive(true);
    }

    /// <summary>
    /// The page object itself is not hidden here; BattleTutorialTeachClick hides it before calling
    /// this.
    /// </summary>
    public void ClosePage(BattleTutorialProcess.tutorialStage toPageFinish)
    {
        stageManager.tutorialEvent.Now = toPageFinish;
        Mask.SetActive(false);
    }

    //最接近主角的怪追蹤
    private void FollowMonster(GameObject follower)
    {
        if (follower == null) return;
        var thisHero = ActorManager.instance.GetUseHero();
        // Sorts the enemies from GetEnemyList(1) by distance to the hero in use and takes the
        // first, e.g. enemies at 3 and 5 units give the 3-unit one.
        var mon = ActorManager.instance.GetEnemyList(1).OrderBy(x => Vector3.Distance(x.transform.position, thisHero.transform.position)).FirstOrDefault();
        GUIModule.SetUIFollowTarget(follower, mon.transform);
    }
}
