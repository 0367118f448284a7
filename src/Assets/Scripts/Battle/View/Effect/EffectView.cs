/*
 * Drives the attack, projectile, hit and skill effects of one battle actor. Start finds the owning
 * Actor and pre-creates attack effects in this view, hit, boom and skill effects in EffectManager,
 * and fly items in FlyItemManager. It also replaces the throw-ball and shoot-item prefab
 * references with instances. Play resolves an asset id by trying the first skill effect, then
 * shoot items, then fly items, and finally the view's own attack effects. LoadSkill and PlaySkill
 * handle the two later skill effects, whose instances arrive asynchronously. Every spawned object
 * that carries weapons gets the actor, skill data and attack values through InitWeaponSkillData.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using System.Linq;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.View.ActorPackage.Throw;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.Effect
{
    public class EffectView : BaseView
    {
        /// <summary>
        /// Selects which ThrowView subclass InitThrow adds; the tens digit groups the soldier,
        /// magic and archer kinds.
        /// </summary>
        public enum ThrowType
        {
            Solider1 = 10,
            Solider2 = 11,
            Solider3 = 12,
            Solider4 = 13,
            Solider5 = 14,
            Magic1 = 20,
            Magic2 = 21,
            Magic3 = 22,

            Archer1 = 30,
            Archer2 = 31,
        };

        public GameObject[] prefabAtk;
        public FlyItem[] flyItems;
        public ShootItem[] shootItems;
        public GameObject[] hitEffect;
        public GameObject[] boomEffect;
        public GameObject[] chargeEffect;
        public Transform[] buildRoots;
        public ThrowType throwType;
        public GameObject throwballTarget;
        public GameObject throwballSelf;
        public GameObject gbSkill1;
        private GameObject gbSkill2;
        private GameObject gbSkill3;

        public AudioClip atkSound;
        public AudioClip throwSound;
        public AudioClip hitSound;
        public AudioClip throwHitSound;
        public AudioClip critSound;

        private Actor actor;
        /// <summary>
        /// How many copies of each fly item and hit effect Start asks the managers to pre-create.
        /// </summary>
        private int preCreateCount = 2;
        /// <summary>
        /// Copied by InitThrow into the charged throw views (Solider4, Solider5, Archer2, Magic2);
        /// 2.4 unless set otherwise in the inspector.
        /// </summary>
        public float chargeTime = 2.4f;
        
        // Use this for initialization
        void Start()
        {
            // Searches upward from this object, so the view must sit under an Actor; the
            // throw-ball and boom steps below read actor.currentAttValue.
            actor = GetComponentInParent<Actor>();
            if (prefabAtk != null)
            {
                for (int i = 0; i < prefabAtk.Length; i++)
                {
                    // Attack effects go into this view's own store through the inherited
                    // CreateEffect, one copy each, and the last branch of Play draws them by name.
                    CreateEffect(ControlType.Animator, prefabAtk[i], 1);
                }
            }

            if (throwballTarget != null)
            {
                // The instance replaces the prefab reference and is parented to the fly-item
                // manager, so it does not follow the actor; throwballSelf below stays under this
                // view instead.
                throwballTarget = CreateUtils.CreateByPrefab(throwballTarget, FlyItemManager.Instance.transform);
                throwballTarget.gameObject.SetActive(false);
                InitWeaponSkillData(actor, throwballTarget, null, actor.currentAttValue);
            }

            if (throwballSelf != null)
            {
                throwballSelf = CreateUtils.CreateByPrefab(throwballSelf, transform);
                throwballSelf.gameObject.SetActive(false);
                InitWeaponSkillData(actor, throwballSelf, null, actor.currentAttValue);
            }

            if (flyItems != null)
            {
                for (int i = 0; i < flyItems.Length; i++)
                {
                    if (flyItems[i] == null)
                    {
                        continue;
                    }


                    // Fly items stay as prefab references in the array; FireFlyItem matches on
                    // their names and spawns copies from FlyItemManager.
                    FlyItemManager.Instance.CreateEffect(ControlType.GameObject, flyItems[i].gameObject, preCreateCount);
                }
            }

            if (shootItems != null)
            {
                for (int i = 0; i < shootItems.Length; i++)
                {
                    if (shootItems[i] == null)
                    {
                        continue;
                    }

                    // Each shoot item prefab is swapped for an instance under this view, so
                    // FireShootItem fires that same object every time.
                    GameObject gb = CreateUtils.CreateByPrefab(shootItems[i].gameObject, transform);
                    shootItems[i] = gb.GetComponent<ShootItem>();
                }
            }

            if (hitEffect != null)
            {
                for (int i = 0; i < hitEffect.Length; i++)
                {
                    EffectManager.Instance.CreateEffect(ControlType.Animator, hitEffect[i], preCreateCount);
                }
            }

            if (boomEffect != null)
            {
                for (int i = 0; i < boomEffect.Length; i++)
                {
                    // The callback binds the created boom copy's weapons to this actor before
                    // PlayBoomEffect ever shows it.
                    EffectManager.Instance.CreateEffect(ControlType.Animator, boomEffect[i], 1, delegate(GameObject gb, int index)
                    {
                        InitWeaponSkillData(actor, gb, null, actor.currentAttValue);
                    });
                }
            }

            if (gbSkill1 != null)
            {
                // Pre-created in EffectManager because Play shows gbSkill1 through
                // EffectManager.Instance, not through this view.
                EffectManager.Instance.CreateEffect(ControlType.Animator, gbSkill1, 1);
            }
        }

        /// <summary>
        /// Adds exactly one ThrowView subclass to gb; a value outside the ten named members adds
        /// nothing and returns null.
        /// </summary>
        public ThrowView InitThrow(GameObject gb)
        {
            if (throwType == ThrowType.Solider1)
            {
                return gb.AddComponent<SoliderThrowView>();
            }
            else if (throwType == ThrowType.Solider2)
            {
                return gb.AddComponent<SoliderThrowView2>();
            }
            else if (throwType == ThrowType.Solider3)
            {
                return gb.AddComponent<SoliderThrowView3>();
            }
            else if (throwType == ThrowType.Solider4)
            {
                SoliderThrowView4 view4 = gb.AddComponent<SoliderThrowView4>();
                view4.chargeTime = chargeTime;
                return view4;
            }
            else if (throwType == ThrowType.Solider5)
            {
                SoliderThrowView5 view5 = gb.AddComponent<SoliderThrowView5>();
                view5.chargeTime = chargeTime;
                return view5;
            }
            else if (throwType == ThrowType.Archer1)
            {
                return gb.AddComponent<ArcherThrowView>();
            }
            else if (throwType == ThrowType.Archer2)
            {
                ArcherThrowView2 view2 = gb.AddComponent<ArcherThrowView2>();
                view2.chargeTime = chargeTime;
                return view2;
            }
            else if (throwType == ThrowType.Magic1)
            {
                return gb.AddComponent<MagicThrowView>();
            }
            else if (throwType == ThrowType.Magic2)
            {
                MagicThrowView2 view2 = gb.AddComponent<MagicThrowView2>();
                view2.chargeTime = chargeTime;
                return view2;
            }
            else if (throwType == ThrowType.Magic3)
            {
                return gb.AddComponent<MagicThrowView3>();
            }

            return null;
        }

        /// <summary>
        /// Expects skillDatas to have at least three slots (0, 1, 2), any of which may be null;
        /// monsters return before any skill is loaded.
        /// </summary>
        public void LoadSkill(Actor actor)
        {
            if (actor.model.skillDatas == null)
            {
                return;
            }
            if (actor is Monster)
            {
                return;
            }

            if (actor.model.skillDatas[0] != null && gbSkill1 != null)
            {
                // Slot 0 loads nothing and only binds the weapons under the gbSkill1 object set on
                // this view.
                InitWeaponSkillData(actor, gbSkill1, actor.model.skillDatas[0], actor.currentAttValue);
            }

            if (actor.model.skillDatas[1] != null)
            {
                // The coroutine runs on EffectManager, so deactivating this view's object does not
                // stop the load; gbSkill2 stays null until the callback runs, and PlaySkill(2)
                // reads its name.
                EffectManager.Instance.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>(actor.model.skillDatas[1].skillAssets, delegate (GameObject perfab)
                {
                    CreateEffect(ControlType.Time, perfab, 1, delegate(GameObject gb, int index)
                    {
                        gbSkill2 = gb;
                    });
                }));
            }

            if (actor.model.skillDatas[2] != null)
            {
                EffectManager.Instance.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>(actor.model.skillDatas[2].skillAssets, delegate(GameObject perfab)
                {
                    CreateEffect(ControlType.Time, perfab, 1, delegate(GameObject gb, int index)
                    {
                        gbSkill3 = gb;
                    });
                }));
            }
        }

        public static void InitWeaponSkillData(Actor actor, GameObject gbSkill, SkillData data, AttStateValue attValue)
        {
            // The true argument includes inactive children. Only the first SetWeapons found is
            // used; null entries in its list are skipped, and each other weapon gets the same
            // actor, data and values.
            SetWeapons[] weapons = gbSkill.GetComponentsInChildren<SetWeapons>(true);
            if (weapons.Length > 0 && weapons[0].weapons != null)
            {
                foreach (Weapon weapon in weapons[0].weapons)
                {
                    if (weapon == null)
                    {
                        continue;
                    }

                    weapon.SetHolder(actor, data, attValue);
                }
            }
        }

        public void PlayAtkSound()
        {
            // Each sound method here does nothing when its clip is unassigned.
            if (atkSound != null)
            {
                TeldatiaModuleManager.audioMoule.PlaySE(atkSound);
            }
        }

        public void PlayThrowSound()
        {
            if (throwSound != null)
            {
                TeldatiaModuleManager.audioMoule.PlaySE(throwSound);
            }
        }

        public void PlayHitSound()
        {
            if (hitSound != null)
            {
                TeldatiaModuleManager.audioMoule.PlaySE(hitSound);
            }
        }

        public void PlayThrowHitSound()
        {
            if (throwHitSound != null)
            {
                TeldatiaModuleManager.audioMoule.PlaySE(throwHitSound);
            }
        }

        public void PlayCritSound()
        {
            if (critSound != null)
            {
                TeldatiaModuleManager.audioMoule.PlaySE(critSound);
            }
        }

        /// <summary>
        /// Index 1 is the crit and index 0 the normal hit; with a single hit effect a crit uses index 0.
        /// </summary>
        public string GetHitAssetId(bool isCrit)
        {
            string hitAssetId = null;
            // An empty hitEffect array yields null instead of an id.
            if (hitEffect.Length == 0)
            {
                return hitAssetId;
            }

            if (isCrit && hitEffect.Length > 1)
            {
                hitAssetId = hitEffect[1].name;
            }
            else
            {
                hitAssetId = hitEffect[0].name;
            }

            return hitAssetId;
        }

        public void PlayBoomEffect(int index, Vector3 pos)
        {
            // The boom prefab's name is its asset id in EffectManager; index must lie within
            // boomEffect.
            EffectManager.Instance.PlayEffectWithRecycle(boomEffect[index].name, pos);
        }

        public Transform PlayThrow(Actor actor)
        {
            // throwballTarget takes priority, throwballSelf is used only when there is no target
            // ball, and null is returned when neither exists.
            if (throwballTarget != null)
            {
                FlyItem flyItem = throwballTarget.GetComponent<FlyItem>();
                if (flyItem != null)
                {
                    flyItem.actor = actor;
                }

                ShootItem shootItem = throwballTarget.GetComponent<ShootItem>();
                if (shootItem != null)
                {
                    // Fires from the ball's current position at the actor's attack target, before
                    // the ball is shown.
                    shootItem.Fire(actor, actor.currentAttValue, actor.GetAttackTargetGameObject(), shootItem.transform.position);
                }

                if (!throwballTarget.activeSelf)
                {
                    throwballTarget.SetActive(true);
                }
                return throwballTarget.transform;
            }
            else if (throwballSelf != null)
            {
                FlyItem flyItem = throwballSelf.GetComponent<FlyItem>();
                if (flyItem != null)
                {
                    flyItem.actor = actor;
                }

                ShootItem shootItem = throwballSelf.GetComponent<ShootItem>();
                if (shootItem != null)
                {
                    shootItem.Fire(actor, actor.currentAttValue, actor.GetAttackTargetGameObject(), shootItem.transform.position);
                }

                if (!throwballSelf.activeSelf)
                {
                    throwballSelf.SetActive(true);
                }
                return throwballSelf.transform;
            }

            return null;
        }

        public void CloseThrow()
        {
            if (throwballTarget != null)
            {
                throwballTarget.SetActive(false);
            }

            if (throwballSelf != null)
            {
                throwballSelf.SetActive(false);
            }
        }

        private Transform GetBuildRoot(string name)
        {
            // Searches buildRoots by name first, then this view's direct children; a root that is
            // found is switched on, undoing OnDisable, which hides every child.
            Transform root = buildRoots.FirstOrDefault(x => x.name == name);
            if (root == null)
            {
                root = transform.FindChild(name);
            }
            if (root != null)
            {
                root.gameObject.SetActive(true);
            }
            return root;
        }

        public void Play(string[] assetIds, Actor actor, float speed = 1)
        {
            // assetIds holds the asset id, then the build root name, then an optional speed
            // factor, so it needs at least two entries; for example, a third entry of 1.5 with
            // speed 2 gives 1.5 × 2 = 3.
            Transform root = GetBuildRoot(assetIds[1]);

            if (assetIds.Length == 3)
            {
                speed = float.Parse(assetIds[2]) * speed;
            }

            Play(assetIds[0], actor, root, speed);
        }

        public void Play(string assetId, Actor actor, Transform parent = null, float speed = 1)
        {
            // Tries the first skill effect, a shoot item, a fly item, then this view's attack
            // effects; the first match returns, so an id shared by two kinds plays only the
            // earlier one.
            if (gbSkill1 != null && gbSkill1.name == assetId)
            {
                // The skill effect is placed at the actor's effect root with no parent, turned to
                // the actor's facing, then bound to the last skill used.
                EffectManager.Instance.PlayEffectWithRecycle(assetId, actor.GetEffectRoot().transform.position, null, null, delegate(GameObject gb)
                {
                    gb.transform.rotation = actor.transform.rotation;
                    InitWeaponSkillData(actor, gb, actor.lastUseSkillData, actor.currentAttValue);
                });
                return;
            }

            if (shootItems != null)
            {
                if (FireShootItem(actor, actor.GetEffectRoot().transform.position, assetId, parent))
                {
                    return;
                }
            }

            if (flyItems != null)
            {
                GameObject target = null;
                Actor targetActor = actor.GetAttackTarget();
                // target stays null when the actor has no attack target, and the fly item is fired
                // with that null target.
                if (targetActor != null)
                {
                    target = targetActor.gameObject;
                }

                Vector3 actorPos;
                // A build root passed as parent moves the launch point; otherwise the actor's
                // effect root is used.
                if (parent != null)
                {
                    actorPos = parent.position;
                }
                else
                {
                    actorPos = actor.GetEffectRoot().transform.position;
                }

                if (FireFlyItem(actor, actorPos, target, assetId))
                {
                    return;
                }
            }

            // Reached only when nothing above matched; parent may be null, and speed is passed on
            // to the recycled effect.
            if (prefabAtk != null)
            {
                PlayEffectWithRecycle(assetId, null, parent, null, delegate(GameObject gb)
                {
                    if (actor == null)
                    {
                        return;
                    }
                    InitWeaponSkillData(actor, gb, actor.lastUseSkillData, actor.currentAttValue);
                }, speed);
            }
        }

        public bool FireShootItem(Actor actor, Vector3 currentPos, string assetId, Transform parent = null)
        {
            // Fires the first non-null shoot item whose name equals assetId at the actor's attack
            // target and reports whether one matched.
            for (int i = 0; i < shootItems.Length; i++)
            {
                if (shootItems[i] == null)
                {
                    continue;
                }

                if (shootItems[i].name == assetId)
                {
                    shootItems[i].Fire(actor, actor.currentAttValue, actor.GetAttackTargetGameObject(), currentPos, parent, null);
                    return true;
                }
            }

            return false;
        }

        public bool FireFlyItem(Actor actor, Vector3 currentPos, GameObject target, string assetId)
        {
            for (int i = 0; i < flyItems.Length; i++)
            {
                if (flyItems[i] == null)
                {
                    continue;
                }

                if (flyItems[i].name == assetId)
                {
                    // Spawns a copy from FlyItemManager at currentPos and fires it from the
                    // callback, with the origin and target taken at call time.
                    FlyItemManager.Instance.PlayEffect(assetId, currentPos, null, null, delegate(GameObject gb)
                    {
                        FlyItem flyItem = gb.GetComponent<FlyItem>();
                        flyItem.Fire(actor, actor.currentAttValue, currentPos, target, null, -1);
                    });
                    return true;
                }
            }

            return false;
        }

        public void PlaySkill(int index)
        {
            // Index 2 is parented to the actor, so it moves with it; index 3 is parented to
            // EffectManager, so it stays put in the world. Any other index does nothing, and both
            // need LoadSkill's loads to have finished.
            if (index == 2)
            {
                PlayEffectWithTimeRecycle(gbSkill2.name, actor.GetEffectRoot().transform.position, 2, actor.transform, delegate(GameObject gb)
                {
                    InitWeaponSkillData(actor, gb, actor.lastUseSkillData, actor.currentAttValue);
                });
            }
            else if (index == 3)
            {
                EffectManager.Instance.PlayEffectWithTimeRecycle(gbSkill3.name, actor.GetEffectRoot().transform.position, 7, EffectManager.Instance.transform, delegate(GameObject gb)
                {
                    InitWeaponSkillData(actor, gb, actor.lastUseSkillData, actor.currentAttValue);
                });
            }
        }

        public void OnDisable()
        {
            // Hides every direct child, including throwballSelf and the shoot-item instances;
            // GetBuildRoot and PlayThrow switch on what they use again.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
