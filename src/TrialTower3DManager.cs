/*
 * Runs the 3D trial-tower floor view: it loads the top or middle map scene, places defender models
 * on current-floor or upper-floor slots, spawns a reward statue, and plays death presentations for
 * defeated defenders. Start wires every slot with a CreatePartnerModelAll and a UISaveData.
 * UpdateFloorInfo and UpdateFloorUpInfo store each defender's data on its slot and queue its id in
 * partnerModelIds. Each finished model passes through CheckDeadThenShow, which dequeues the id.
 * AllPartnerModelCreateFinished waits for that queue, a statue animator and any running death
 * shows, then sets the statue's animation state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Packet;
using System;
using Assets.Scripts.Battle.Model;

public class TrialTower3DManager : MonoBehaviour
{
    /// <summary>
    /// TrialTower3DManager 實體
    /// </summary>
    static public TrialTower3DManager trial3dManager;
    /// <summary>
    /// 對手站立位置
    /// </summary>
    [Tooltip("對手站立位置")]
    public GameObject[] EnemyPosition;
    /// <summary>
    /// 對手上方標籤
    /// </summary>
    [Tooltip("對手上方標籤")]
    public GameObject[] EnemyPosition_up;
    /// <summary>
    /// 對手下方標籤
    /// </summary>
    [Tooltip("對手下方標籤")]
    public GameObject[] EnemyPosition_down;
    /// <summary>
    /// 上層對手站立位置
    /// </summary>
    [Tooltip("上層對手站立位置")]
    public GameObject[] EnemyPositionUpFloor;
    /// <summary>
    /// 上層對手上方標籤
    /// </summary>
    [Tooltip("上層對手上方標籤")]
    public GameObject[] EnemyPositionUpFloor_up;
    /// <summary>
    /// 上層對手下方標籤
    /// </summary>
    [Tooltip("上層對手下方標籤")]
    public GameObject[] EnemyPositionUpFloor_down;
    /// <summary>
    /// 3D樓層位置
    /// </summary>
    [Tooltip("3D樓層位置")]
    public GameObject FloorPosition;
    /// <summary>
    /// 上層3D樓層位置
    /// </summary>
    [Tooltip("上層3D樓層位置")]
    public GameObject FloorUpPosition;
    /// <summary>
    /// 獎勵雕像位置
    /// </summary>
    [Tooltip("獎勵雕像位置")]
    public GameObject CupPosition;
    /// <summary>
    /// 上層獎勵雕像位置
    /// </summary>
    [Tooltip("上層獎勵雕像位置")]
    public GameObject CupUpPosition;
    /// <summary>
    /// 鏡頭Animator設定
    /// </summary>
    [Tooltip("鏡頭Animator設定")]
    public Animator CameraAnimator;
    /// <summary>
    /// 3D鏡頭
    /// </summary>
    [Tooltip("3D鏡頭")]
    public Camera ThreeDCamers;

    /// <summary>
    /// Refreshed from the service by CreateFloor, UpdateFloorInfo and UpdateFloorUpInfo; the team
    /// builders read its defenders array.
    /// </summary>
    private TrialTowerService.FloorEnemyInfo floorInfo;

    private List<UISaveData> partnerIdSaveDataList = new List<UISaveData>();

    private List<UISaveData> PartnerIdSaveDataUpList = new List<UISaveData>();

    /// <summary>
    /// Ids whose DeadShow coroutine is still running; AllPartnerModelCreateFinished waits until it
    /// is empty.
    /// </summary>
    private List<long> waitDeadShowList = new List<long>();

    /// <summary>
    /// Ids of models still being created; each is removed in CheckDeadThenShow, and
    /// WaitForPartnerModelCreated waits until the list is empty.
    /// </summary>
    private List<long> partnerModelIds = new List<long>();

    private ITrialTowerService trialService;

    /// <summary>
    /// Slot objects of defenders that were already dead on arrival; they are hidden only once the
    /// reward can be claimed.
    /// </summary>
    private List<GameObject> alreadyDeadParents = new List<GameObject>();

    private GameObject RewardObject;

    private Animator CupAnimator;

    private Animator CupUpAnimator;

    private bool IsGoUp;

    /// <summary>
    /// Set when a new death show starts; it makes AllPartnerModelCreateFinished wait on
    /// waitDeadShowList, then it is cleared.
    /// </summary>
    private bool hasDeadShow;

    /// <summary>
    /// The instance and service are set before the slots are wired, so later calls can rely on
    /// both.
    /// </summary>
    void Start()
    {
        trial3dManager = this;
        trialService = TeldatiaModuleManager.dataModule.trialService;
        SetupEnemyPosition();
    }

    void Update() { }

    /// <summary>
    /// 創造樓層
    /// </summary>
    public IEnumerator CreateFloor()
    {
        // Polls one frame at a time so CreateFloor may be started before Start has assigned the
        // service.
        while (trialService == null)
        {
            yield return null;
        }
        floorInfo = trialService.FloorInfo;
        // The top map loads when the current floor or the next one is the top, so the floor just
        // below the top already uses it.
        if (trialService.IsTopFloorNow() || trialService.IsNextFloorTop())
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene("TrialTowerMap_Top"));
        }
        else
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene("TrialTowerMap_Middle"));
        }
    }

    /// <summary>
    /// 更新一般敵人與獎勵
    /// </summary>
    public void UpdateFloorInfo()
    {
        floorInfo = trialService.FloorInfo;

        // On the top floor, defenders go to the upper-floor slots and the camera jumps straight to
        // its "Top" state.
        if (trialService.IsTopFloorNow())
        {
            UpdateUpTeam();
            CreateCupUp(false);
            CameraAnimator.Play("Top");
        }
        else
        {
            UpdateTeam();
            CreateCup(false);
        }
    }

    /// <summary>
    /// 更新上層敵人與獎勵
    /// </summary>
    public void UpdateFloorUpInfo()
    {
        IsGoUp = true;
        floorInfo = trialService.FloorInfo;
        UpdateUpTeam();
    }

    /// <summary>
    /// 建立雕像
    /// </summary>
    public void CreateCup(bool isTopMotion)
    {
        // isTopMotion picks the previous reward instead of the current one; the captured animator
        // is what WaitForPartnerModelCreated waits on.
        TrialTowerRewardData rewardData = null;
        if (isTopMotion)
        {
            rewardData = trialService.GetOldRewardData();
        }
        else
        {
            rewardData = trialService.GetRewardDataNow();
        }
        UpdateRewardPrefab(CupPosition, newCup =>
        {
            if (newCup == null) { return; }
            CupAnimator = newCup.GetComponent<Animator>();
        }, rewardData);
    }

    /// <summary>
    /// 建立上層雕像
    /// </summary>
    public void CreateCupUp(bool isTopMotion)
    {
        // The choice here is one step ahead of CreateCup: current reward for the top motion,
        // otherwise the next reward.
        TrialTowerRewardData rewardData = null;
        if (isTopMotion)
        {
            rewardData = trialService.GetRewardDataNow();
        }
        else
        {
            rewardData = trialService.GetNextRewardData();
        }
        // The upper statue is spawned only while no upper animator is held, so repeated calls do
        // not stack statues.
        if (CupUpAnimator == null)
        {
            UpdateRewardPrefab(CupUpPosition, newCup =>
            {
                if (newCup == null) { return; }
                CupUpAnimator = newCup.GetComponent<Animator>();
            }, rewardData);
        }
    }

    /// <summary>
    /// 建立敵方位置
    /// </summary>
    private void SetupEnemyPosition()
    {
        // Components are added only if the slot lacks them, so slots work whether or not the
        // prefab already carries them.
        for (int i = 0; i < EnemyPosition.Length; i++)
        {
            if (EnemyPosition[i] == null) { continue; }

            var createObj = EnemyPosition[i].GetComponent<CreatePartnerModelAll>();
            if (createObj == null)
            {
                createObj = EnemyPosition[i].AddComponent<CreatePartnerModelAll>();
            }
            createObj.onCreateFinished = OnCreatePartnerFinished;

            var idSaveData = EnemyPosition[i].GetComponent<UISaveData>();
            if (idSaveData == null)
            {
                idSaveData = EnemyPosition[i].AddComponent<UISaveData>();
            }


            partnerIdSaveDataList.Add(idSaveData);
        }

        for (int i = 0; i < EnemyPositionUpFloor.Length; i++)
        {

            if (EnemyPositionUpFloor[i] == null) { continue; }

            var createObj = EnemyPositionUpFloor[i].GetComponent<CreatePartnerModelAll>();
            if (createObj == null)
            {
                createObj = EnemyPositionUpFloor[i].AddComponent<CreatePartnerModelAll>();
            }
            // Upper slots start with the normal callback; UpdateUpTeam later switches them to
            // OnCreateUpPartnerFinished.
            createObj.onCreateFinished = OnCreatePartnerFinished;

            var idSaveData = EnemyPositionUpFloor[i].GetComponent<UISaveData>();
            if (idSaveData == null)
            {
                idSaveData = EnemyPositionUpFloor[i].AddComponent<UISaveData>();
            }

            PartnerIdSaveDataUpList.Add(idSaveData);
        }
    }

    /// <summary>
    /// 建立所有敵人
    /// </summary>
    public void UpdateTeam()
    {
        // Both early returns skip AllPartnerModelCreateFinished, so no statue state change comes
        // from this path.
        if (trialService.IsAllClear())  //如果全破清除
        {
            return;
        }
        if (trialService.IsSearchState())  //如果找的中狀態
        {
            return;
        }
        for (int i = 0; i < floorInfo.defenders.Length; i++)
        {
            // Defenders beyond the slot count are skipped before their id is queued, so they
            // cannot block the wait. With 5 defenders and 3 slots, indices 3 and 4 are ignored.
            if (partnerIdSaveDataList.Count <= i)
            {
                continue;
            }
            var partnerModel = floorInfo.defenders[i];
            if (partnerModel == null) { continue; }
            // The id is queued before the data is stored, so the wait counts it even if creation
            // reports back at once.
            partnerModelIds.Add(partnerModel.id);
            var creatObj = EnemyPosition[i].GetComponent<CreatePartnerModelAll>();
            creatObj.onCreateFinished = OnCreatePartnerFinished;
            var creatObjSave = new CreatePartnerModelAll.SingleCreatPartner() { partner = partnerModel, enemyTreasures = trialService.EnemyTreasures, enemyHolyTreasures = trialService.EnemyHolyTreasures };
            partnerIdSaveDataList[i].SetData(creatObjSave);
        }

        StartCoroutine(AllPartnerModelCreateFinished());
    }

    /// <summary>
    /// 建立所有上層敵人
    /// </summary>
    public void UpdateUpTeam()
    {
        // Only the all-clear case skips the defenders. The finishing coroutine still starts in
        // that case, and it then sets the upper statue to its cleared state.
        if (!trialService.IsAllClear())  //如果全破清除
        {
            for (int i = 0; i < floorInfo.defenders.Length; i++)
            {
                if (PartnerIdSaveDataUpList.Count <= i)
                {
                    continue;
                }
                var partnerModel = floorInfo.defenders[i];
                partnerModelIds.Add(partnerModel.id);
                var creatObj = EnemyPositionUpFloor[i].GetComponent<CreatePartnerModelAll>();
                creatObj.onCreateFinished = OnCreateUpPartnerFinished;
                var creatObjSave = new CreatePartnerModelAll.SingleCreatPartner() { partner = partnerModel, enemyTreasures = trialService.EnemyTreasures};
                PartnerIdSaveDataUpList[i].SetData(creatObjSave);
            }
        }
        StartCoroutine(AllPartnerModelCreateFinished());
    }

    /// <summary>
    /// 更新雕像或寶箱
    /// </summary>
    /// <param name="position"></param>
    public void UpdateRewardPrefab(GameObject position, Action<GameObject> createFinishedEvent = null, TrialTowerRewardData rewardData = null)
    {
        // Null falls back to the current reward data.
        if (rewardData == null)
        {
            rewardData = trialService.GetRewardDataNow();
        }
        // This default remains when rewardType is not 0, 1 or 2.
        string RewardPath = "EggRoot_001";
        switch (rewardData.rewardType)
        {
            case 0:
                RewardPath = "EggRoot_003";
                break;
            case 1:
                RewardPath = "EggRoot_002";
                break;
            case 2:
                RewardPath = "EggRoot_001";
                break;
        }
        // The callback is cleared after its first call, so it fires at most once per spawn.
        StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject(RewardPath, position.transform, newObj =>
        {
            if (createFinishedEvent != null)
            {
                createFinishedEvent(newObj);
                createFinishedEvent = null;
            }
        }));
    }

    /// <summary>
    /// Resets the model's local rotation, then runs the death check; its upper-floor twin differs
    /// only in which slots assign it.
    /// </summary>
    public void OnCreatePartnerFinished(GameObject partnerModel)
    {
        if (partnerModel == null)
        {
            return;
        }
        partnerModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        CheckDeadThenShow(partnerModel);
    }

    public void OnCreateUpPartnerFinished(GameObject partnerModel)
    {
        if (partnerModel == null)
        {
            return;
        }
        partnerModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        CheckDeadThenShow(partnerModel);
    }

    /// <summary>
    /// 檢查該夥伴是否死亡,如果死亡則Show該夥伴死亡表演
    /// </summary>
    /// <param name="partnerModel">The Partner's Model.</param>
    private void CheckDeadThenShow(GameObject partnerModel)
    {
        // A model is treated as dead only if the service's HP list holds its partner id with HP at
        // or below zero; no entry counts as alive.
        var defendTeamHp = trialService.DefendTeamHpList;
        // The model must be a child of a slot whose UISaveData holds a SingleCreatPartner, since
        // the partner is read from the parent.
        var partner = partnerModel.transform.parent.GetComponent<UISaveData>().GetData<CreatePartnerModelAll.SingleCreatPartner>().partner;
        var hp = defendTeamHp.FirstOrDefault(x => x.partnerId == partner.id);
        if (hp != null && hp.HP <= 0) //dead
        {
            if (trialService.IsNewDead(partner.id))
            {
                hasDeadShow = true;
                waitDeadShowList.Add(partner.id);
                StartCoroutine(DeadShow(partner.id, partnerModel));
            }
            else
            {
                alreadyDeadParents.Add(partnerModel.transform.parent.gameObject);
                // A normalized time of 100 puts a non-looping death clip at its end, so long-dead
                // defenders appear already fallen without replaying it.
                partnerModel.GetComponent<Animator>().Play(AnimStateName.Dead.ToString(), 0, 100f);
            }
            // The id is dequeued on every branch, so model creation counts as done while death
            // shows are tracked separately.
            partnerModelIds.Remove(partner.id);
        }
        else//alive
        {
            partnerModelIds.Remove(partner.id);
        }
    }

    /// <summary>
    /// 相機移動到塔頂
    /// </summary>
    public void CameraMoveToTop()
    {
        if (CameraAnimator != null)
        {
            CameraAnimator.Play("FloorMove");
        }
    }

    /// <summary>
    /// 相機設定到塔頂
    /// </summary>
    public void CameraSetToTop()
    {
        if (CameraAnimator != null)
        {
            CameraAnimator.Play("Top");
        }
    }

    /// <summary>
    /// 死亡Animiation
    /// </summary>
    /// <param name="id">夥伴id</param>
    /// <param name="partnerModel">partner model</param>
    /// <returns></returns>
    private IEnumerator DeadShow(long id, GameObject partnerModel)
    {
        // Timing is a 1 s pause, the sound and death clip, then 0.5 s before the slot effect may
        // replace the model. The id is removed last so waiters see the whole show.
        yield return new WaitForSeconds(1f);
        TeldatiaModuleManager.audioMoule.PlaySE("se_char_sprint_02");
        partnerModel.GetComponent<Animator>().Play(AnimStateName.Dead.ToString());
        yield return new WaitForSeconds(0.5f);
        if (trialService.IsCanGetReward())
        {
            // The effect object is looked up as a child of the model's slot and is shown only when
            // the reward can be claimed.
            var effect = partnerModel.transform.parent.FindChild("EffectRoot");
            if (effect == null)
            {
                TeldatiaDebug.LogWarning("Effect Root not exist");
            }
            else
            {
                effect.gameObject.SetActive(true);
            }
            partnerModel.SetActive(false);
        }
        waitDeadShowList.Remove(id);
    }

    /// <summary>
    /// wait all partner model create ok
    /// </summary>
    /// <returns></returns>
    public IEnumerator WaitForPartnerModelCreated()
    {
        // Steps on fixed updates. The second loop does not end until at least one statue animator
        // has been captured.
        while (partnerModelIds.Count > 0)
        {
            yield return new WaitForFixedUpdate();
        }
        while (CupAnimator == null && CupUpAnimator == null)
        {
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Order matters: models and statue first, then death shows, then hiding already-dead slots and
    /// the reward effect before the statue state changes.
    /// </summary>
    private IEnumerator AllPartnerModelCreateFinished()
    {
        yield return StartCoroutine(WaitForPartnerModelCreated());
        if (hasDeadShow)
        {
            while (waitDeadShowList.Count > 0)
            {
                yield return new WaitForFixedUpdate();
            }
            hasDeadShow = false;
        }
        if (trialService.IsCanGetReward())
        {
            foreach (var deadParent in alreadyDeadParents)
            {
                deadParent.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            TrialTowerView.Inst.ShowCanRewardEffect();
            if (trialService.IsTopFloorNow())
            {
                UpdateCupUpState();
            }
            else
            {
                UpdateCupState();
            }
        }
        else
        {
            // When no reward is claimable, only the all-clear case touches the statue, via the
            // upper statue.
            if (trialService.IsAllClear())
            {
                UpdateCupUpState();
            }
        }
    }

    /// <summary>
    /// The statue and the animator on its position object receive the same state so both stay in
    /// step.
    /// </summary>
    private void UpdateCupState()
    {
        if (CupAnimator == null)
        {
            return;
        }
        if (trialService.IsCanGetReward())
        {
            CupAnimator.Play("Ture");
            CupPosition.GetComponent<Animator>().Play("Ture");
        }
        else
        {
            CupAnimator.Play("Idle");
            CupPosition.GetComponent<Animator>().Play("Idle");
        }
    }

    /// <summary>
    /// "Ture" is played when a reward is claimable or the tower is all clear; otherwise "Idle".
    /// </summary>
    private void UpdateCupUpState()
    {
        if (CupUpAnimator == null)
        {
            return;
        }
        if (trialService.IsCanGetReward())
        {
            CupUpAnimator.Play("Ture");
            CupUpPosition.GetComponent<Animator>().Play("Ture");
        }
        else if (trialService.IsAllClear())
        {
            CupUpAnimator.Play("Ture");
            CupUpPosition.GetComponent<Animator>().Play("Ture");
        }
        else
        {
            CupUpAnimator.Play("Idle");
            CupUpPosition.GetComponent<Animator>().Play("Idle");
        }
    }

    /// <summary>
    /// Does nothing until the statue has spawned; then it plays the sound and "Get" on both
    /// animators.
    /// </summary>
    public void PlayCupGetReward()
    {
        if (CupAnimator == null)
        {
            return;
        }
        TeldatiaModuleManager.audioMoule.PlaySE("se_wing_03");
        CupAnimator.Play("Get");
        CupPosition.GetComponent<Animator>().Play("Get");
    }

    public void PlayCupUpGetReward()
    {
        if (CupUpAnimator == null)
        {
            return;
        }
        TeldatiaModuleManager.audioMoule.PlaySE("se_wing_03");
        CupUpAnimator.Play("Get");
        CupUpPosition.GetComponent<Animator>().Play("Get");
    }

    /// <summary>
    /// Unlike the state methods, only the statue's own animator is switched, not the one on its
    /// position object.
    /// </summary>
    public void PlayCupUpFinishTurn()
    {
        if (CupUpAnimator == null)
        {
            return;
        }
        CupUpAnimator.Play("Ture");
    }
}
