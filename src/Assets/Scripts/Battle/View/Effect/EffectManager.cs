/*
 * Loads and holds the battle-wide effects once the asset module is ready: the move markers, the
 * fever-birth effect, and the shield break and recover prefabs. It then asks the base view to
 * pre-create the hit, death and birth effects. Instance returns the object registered in Awake, or
 * builds a new GameObject to hold one, and OnDestroy clears that slot. The Play methods either
 * show a hidden instance directly or hand an asset id to PlayEffectWithRecycle, so they work only
 * after InitEffectRoutine has filled the fields they read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Battle.View.Effect
{
    public class EffectManager : BaseView
    {
        /// <summary>
        /// Number of instances requested for the hit, death and first birth effects; the elite
        /// birth effect is pre-created only once.
        /// </summary>
        private const int CreateCount = 10;
        private const string MoveArrowRoot = "MoveArrowRoot";
        private const string MovePoint = "Point_001";
        public const string DefaultHit = "Hit_001";
        private const string MonsterDead = "Effect_Dead_005";
        private const string MonsterBorn01 = "Effect_Born_006";
        private const string MonsterBorn02 = "Effect_Born_007";
        private const string FeverBorn = "Effect_born_009";
        private const string BreakBuff = "DeBuff_002_s";

        private static EffectManager instance;
        public static EffectManager Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed manager as null, so a new
                // one is built after the old one is gone; AddComponent runs Awake at once, which
                // sets instance as well.
                if (instance == null)
                {
                    GameObject gb = new GameObject("EffectManager");
                    instance = gb.AddComponent<EffectManager>();
                }

                return instance;
            }
        }

        // 移動點
        public GameObject moveArrowPoint, movePoint, feverBorn, feverTarget;
        public GameObject breakBuff;
        public GameObject[] breakEffect;
        public GameObject[] breakRecoverEffect;
        private string[] BreakEffect = new string[] { "Effect_ShieldBreak_s", "Effect_ShieldBreak_k", "Effect_ShieldBreak_b" };
        private string[] BreakRecoverEffect = new string[] { "Effect_ShieldRecover_s", "Effect_ShieldRecover_k", "Effect_ShieldRecover_b" };

        private void Awake()
        {
            instance = this;
            // Unlike the other fields, this is created synchronously, so feverTarget exists under
            // the manager before any asset has loaded.
            feverTarget = new GameObject();
            feverTarget.name = "FeverTarget";
            feverTarget.transform.parent = transform;
            StartCoroutine(InitEffectRoutine());
        }

        void OnDestroy()
        {
            // Clearing the slot makes the next Instance access create a fresh manager instead of
            // returning a destroyed one.
            instance = null;
        }

        public IEnumerator InitEffectRoutine()
        {
            // Polls once per frame until both the asset module and its table exist, since the
            // loads below resolve names through them.
            while (TeldatiaModuleManager.assetModule == null || TeldatiaModuleManager.assetModule.AssetTable == null)
            {
                yield return null;
            }

            // Each load is awaited in turn, so the fields fill one after another and the
            // pre-creation steps at the end start only after every prefab is in.
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(MoveArrowRoot, delegate(GameObject prefab)
            {
                moveArrowPoint = CreateUtils.CreateByPrefab(prefab, transform);
                moveArrowPoint.SetActive(false);
            }));

            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(MovePoint, delegate(GameObject prefab)
            {
                movePoint = CreateUtils.CreateByPrefab(prefab, transform);
                movePoint.SetActive(false);
            }));

            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(FeverBorn, delegate(GameObject prefab)
            {
                feverBorn = CreateUtils.CreateByPrefab(prefab, transform);
                feverBorn.SetActive(false);
            }));

            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(BreakBuff, delegate(GameObject prefab)
            {
                // Unlike the markers above, the buff is kept as the loaded prefab and not
                // instantiated.
                breakBuff = prefab;
            }));

            // Three entries, one per shield size; PlayBreakEffect and PlayBreakRecoverEffect index
            // these arrays with size, so size must be 0, 1 or 2.
            breakEffect = new GameObject[BreakEffect.Length];
            for (int i = 0; i < BreakEffect.Length; i++)
            {
                yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(BreakEffect[i], delegate(GameObject prefab)
                {
                    breakEffect[i] = prefab;
                }));
            }

            breakRecoverEffect = new GameObject[BreakRecoverEffect.Length];
            for (int i = 0; i < BreakRecoverEffect.Length; i++)
            {
                yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(BreakRecoverEffect[i], delegate(GameObject prefab)
                {
                    breakRecoverEffect[i] = prefab;
                }));
            }


            yield return StartCoroutine(CreateEffect(ControlType.Animator, DefaultHit, CreateCount));
            yield return StartCoroutine(CreateEffect(ControlType.Animator, MonsterDead, CreateCount));
            yield return StartCoroutine(CreateEffect(ControlType.Animator, MonsterBorn01, CreateCount));
            yield return StartCoroutine(CreateEffect(ControlType.Animator, MonsterBorn02, 1));
        }



        public void PlayFeverBormAt(Vector3 pos)
        {
            // Moves and shows the effect; nothing here hides it again.
            feverBorn.transform.position = pos;
            feverBorn.SetActive(true);
        }

        public void PlayMovePointAt(Vector3 pos)
        {
            if (!movePoint.activeSelf)
            {
                movePoint.SetActive(true);
            }
            // Keeps the given x and z but pins y to 33, so the marker stands at one fixed height
            // whatever height pos has.
            movePoint.transform.position = new Vector3(pos.x, 33, pos.z);
        }

        public void ShowMovePoint(bool show)
        {
            movePoint.gameObject.SetActive(show);
        }

        public void PlayHit(string hitAssetId, Transform target)
        {
            PlayEffectWithRecycle(hitAssetId, target.position, target);
        }

        public void PlayMonsterDeadAt(Vector3 pos)
        {
            PlayEffectWithRecycle(MonsterDead, pos);
        }

        public void PlayMonsterBornAt(Transform parent, int monsterClass)
        {
            string monsterBornID = null;
            // Normal, teaching and trash monsters share the first birth effect and elite monsters
            // use the second; any other class leaves the id null, and it is passed on as null.
            if (monsterClass == Constants.MonsterClass.NormalMonster || monsterClass == Constants.MonsterClass.TeachingMonster || monsterClass == Constants.MonsterClass.TrashMonster)
            {
                monsterBornID = MonsterBorn01;
            }
            else if (monsterClass == Constants.MonsterClass.EliteMonster)
            {
                monsterBornID = MonsterBorn02;
            }

            // No world position is given, so the callback centres the effect on the parent.
            PlayEffectWithRecycle(monsterBornID, null, parent,delegate(GameObject gb)
            {
                gb.transform.localPosition = Vector3.zero;
            });
        }

        public void PlayBreakEffect(Transform parent, int size)
        {
            // The loaded prefab's name serves as the asset id for the recycled effect, which is
            // then centred on the parent.
            PlayEffectWithRecycle(breakEffect[size].name, null, parent, delegate(GameObject gb)
            {
                gb.transform.localPosition = Vector3.zero;
            });
        }

        public void PlayBreakRecoverEffect(Transform parent, int size)
        {
            PlayEffectWithRecycle(breakRecoverEffect[size].name, null, parent, delegate(GameObject gb)
            {
                gb.transform.localPosition = Vector3.zero;
            });
        }
    }
}
