/*
 * Pooled projectile behaviour. A shooter or another projectile calls Fire, which binds the owner
 * and copied attack stats through Init, resolves a target position, places and orients the item,
 * and resets its counters in InitTemp. Each physics step FixedUpdate calls Move, which subclasses
 * replace, and then CheckOver, which spawns repeating hit effects and ends the item when IsOver
 * reports its lifetime or travel distance used up. Trigger contacts that match collisionTargets
 * also end it through Over, which spawns hit effects, returns the object to FlyItemManager and
 * raises flyItemOver.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItem : BaseComponet
    {
        public const int MaxLifeSecond = 30;
        public const int CreateCount = 5;

        /// <summary>
        /// Read by GetStartPos: Self keeps the position passed to Fire, while Target moves the item
        /// onto the resolved target position, so the flight begins at its destination.
        /// </summary>
        public enum StartType
        {
            Self,
            Target
        }

        //飛行或跟蹤速度
        public float speed = 10;

        public StartType startType;

        //創造命中特效時間
        public float hitEffectCreateTime = -1;

        //生命期限
        public float second = 1;

        //移動最大距離
        public float moveDistance = -1;

        //傷害的間隔（便互砍）
        public float atkInterval = -1;

        /// <summary>
        /// Owner of the shot, set by Init. Its group decides Enemy and Team hits, its forward is
        /// the fallback aim, and its lastUseSkillData feeds weapons and hit effects.
        /// </summary>
        [HideInInspector]
        public Actor actor;

        /// <summary>
        /// 碰撞目標
        /// </summary>
        public enum CollisionTarget
        {
            /// <summary>
            /// Stops the scan in OnTriggerEnter, so any entries after it are ignored and the
            /// default array never ends the item on contact.
            /// </summary>
            None,
            All,//所有對象
            /// <summary>
            /// Matches any collider that carries an Actor, whatever its group.
            /// </summary>
            Player,//碰撞與玩家
            Self,//碰撞對象是自己
            Enemy, //碰撞對象為敵對集團
            Team, //碰撞對象是同伴集團
            /// <summary>
            /// Matches colliders on the MapBuilding, MapWall or Floor layers.
            /// </summary>
            MapBuilding,//碰撞于地形建筑
        }

        public CollisionTarget[] collisionTargets = new CollisionTarget[] { CollisionTarget.None };

        //顯示用的特效
        public GameObject ball;

        //命中對像特效
        public GameObject hitEffect;

        /// <summary>
        /// Taken from the pool by name and fired from this item's position each time hit effects
        /// are created.
        /// </summary>
        public FlyItem hitFlyItem;

        public ShootItem hitShootItem;

        /// <summary>
        /// When false, both the flight direction and the facing set in Fire are flattened to the
        /// horizontal plane.
        /// </summary>
        public bool IsYMove;

        public bool seconRandom;

        public float secondMax = 0;

        /// <summary>
        /// Taken from the first SetWeapons component under this object and kept for later fires.
        /// </summary>
        protected Weapon[] weapons;

        ShootItem shootItem;

        protected bool IsTargetPos;

        protected Vector3 targetPos;

        protected Vector3 startPos;

        protected Vector3 moveDirection;
        
        /// <summary>
        /// float.MinValue marks the configured lifetime as not yet cached. Once cached, it stays
        /// the lower bound of the random lifetime even though second is overwritten on each fire.
        /// </summary>
        private float minSecond = float.MinValue;

        /// <summary>
        /// Seconds since the last Fire, advanced by IsOver and compared with second.
        /// </summary>
        protected float tempSecond;

        /// <summary>
        /// Seconds accumulated toward the next repeating hit effect.
        /// </summary>
        protected float tempSecond2;

        protected float tempRotate;

        /// <summary>
        /// Straight distance from start to target at Fire, measured in 3D even when IsYMove is
        /// false.
        /// </summary>
        protected float targetDistance;

        /// <summary>
        /// Distance travelled since Fire, summed from speed times frame time in each Move.
        /// </summary>
        protected float runDistance;

        TrailRenderer trial;

        protected GameObject target;

        /// <summary>
        /// Layer indices looked up once in Awake and compared in OnTriggerEnter.
        /// </summary>
        int mapBuilding;

        int floor;

        int mapWall;

        /// <summary>
        /// ps会被隐藏掉，所以要抓一个暂存的
        /// </summary>
        ParticleSystem tempps;

        /// <summary>
        /// Set after the first search, so GetPS never searches again even if no ParticleSystem was
        /// found.
        /// </summary>
        bool firstps = false;

        /// <summary>
        /// Created in the constructor so that Init copies the shooter's stats into this item's own
        /// instance.
        /// </summary>
        public AttStateValue attStateValue;

        /// <summary>
        /// Invoked at the end of every Init; IsConnectObject reports whether one is attached.
        /// </summary>
        [HideInInspector]
        public Action flyItemFire;

        public Action flyItemOver;

        public FlyItem()
        {
            attStateValue = new AttStateValue();
        }

        /// <summary>
        /// Replaces the ball prefab reference with an instance parented here. It also pre-creates
        /// one pooled copy each of the hit effect, hit fly item and hit shoot item, so the first
        /// hit can reuse them.
        /// </summary>
        private void Awake()
        {
            if (ball != null)
            {
                ball = CreateUtils.CreateByPrefab(ball, transform);
            }

            if (hitEffect != null)
            {
                EffectManager.Instance.CreateEffect(BaseView.ControlType.Animator, hitEffect, 1);
            }
            if (hitFlyItem != null)
            {
                FlyItemManager.Instance.CreateEffect(BaseView.ControlType.GameObject, hitFlyItem.gameObject, 1);
            }
            if (hitShootItem != null)
            {
                FlyItemManager.Instance.CreateEffect(BaseView.ControlType.GameObject, hitShootItem.gameObject, 1);
            }

            trial = gameObject.GetComponentInChildren<TrailRenderer>();

            mapBuilding = LayerMask.NameToLayer("MapBuilding");
            mapWall = LayerMask.NameToLayer("MapWall");
            floor= LayerMask.NameToLayer("Floor");
        }

        public ParticleSystem GetPS()
        {
            if (tempps == null && firstps == false)
            {
                tempps = gameObject.GetComponentInChildren<ParticleSystem>();
                firstps = true;
            }
            return tempps;
        }

        /// <summary>
        /// Restarting the particle system at time zero, children included, clears leftover
        /// particles so a reused pooled item starts empty.
        /// </summary>
        public void OnDisable()
        {
            var ps = GetPS();
            if (ps != null)
            {
                ps.Simulate(0, true, true);
            }
        }

        /// <summary>
        /// Order matters. Init sets actor before SetTargetPos may fall back to the actor's forward,
        /// and the target position must exist before GetStartPos reads it for StartType.Target. A
        /// speed of -1 keeps the current speed; any other value replaces it and stays on the pooled
        /// instance.
        /// </summary>
        public virtual void Fire(Actor actor, AttStateValue attValue, Vector3 currentPos, GameObject target, Vector3? tp = null, float speed=-1)
        {
            if (speed != -1)
            {
                this.speed = speed;
            }
            // A lifetime of -1 becomes 30 seconds and stays on the instance, so only other
            // negative values switch off the time limit in IsOver.
            if(second == -1)
            {
                second = 30;
            }
            Init(actor, attValue);
            this.target = target;
            SetTargetPos(tp);

            transform.position = currentPos;
            startPos = GetStartPos();
            transform.position = startPos;
            // Because y is cleared after normalizing, the horizontal step shrinks: aiming 3 across
            // and 4 up gives (0.6, 0, 0), so the item moves at 0.6 of speed.
            moveDirection = (targetPos - transform.position).normalized;
            if (!IsYMove)
            {
                moveDirection.y = 0;
            }

            targetDistance = Vector3.Distance(transform.position, targetPos);

            //朝向目標
            if (IsYMove)
            {
                transform.LookAt(targetPos);
            }
            else
            {
                Vector3 vt = targetPos - transform.position;
                vt.y = 0;
                transform.rotation = Quaternion.LookRotation(vt);
            }
            if (seconRandom)
            {
                if (minSecond == float.MinValue)
                {
                    minSecond = second;
                }
                second = UnityEngine.Random.Range(minSecond, secondMax);
            }

            // Runs last so that subclasses such as FlyItemBz build their paths from the startPos
            // and targetPos set above.
            InitTemp();
        }

        /// <summary>
        /// An explicit position wins, then the target object's current position, then a point 10
        /// units along the owner's forward from the object's current position. The last case needs
        /// actor set.
        /// </summary>
        public void SetTargetPos(Vector3? tp)
        {
            if(tp!=null )
            {
                IsTargetPos = true;
                targetPos = tp.Value;
            }
            else if (target != null)
            {
                targetPos = target.transform.position;
            }
            else
            {
                targetPos = transform.position + actor.transform.forward * 10f;
            }
        }

        /// <summary>
        /// InitWeapon reads actor and attStateValue, so both must be assigned before it runs;
        /// flyItemFire is raised only after weapons are armed.
        /// </summary>
        public void Init(Actor actor, AttStateValue attState)
        {
            this.actor = actor;
            gameObject.SetActive(true);
            attStateValue.Copy(attState);
            InitWeapon();
            if (flyItemFire != null)
            {
                flyItemFire();
            }
        }

        private void InitWeapon()
        {
            // The search runs only while weapons is null. Without any SetWeapons component the
            // method returns here before the child shooter fires, and the search repeats on the
            // next Init.
            if (weapons == null)
            {
                var set = transform.GetComponentsInChildren<SetWeapons>(true);
                shootItem = transform.GetComponentInChildren<ShootItem>();

                //找武器
                if (set == null || set.Length == 0)
                {
                    return;
                }
                else
                {
                    weapons = set[0].weapons;
                    if (weapons == null)
                    {
                        TeldatiaDebug.LogError("FlyItem " + name + "沒有weapon");
                        return;
                    }
                }
            }

            if (weapons != null)
            {
                foreach (var weapon in weapons)
                {
                    if (weapon == null)
                    {
                        continue;
                    }
                    // Each listed weapon gets its collider enabled and is bound to the owner, its
                    // last used skill and the copied stats; null entries are skipped.
                    weapon.SetColider(true);
                    weapon.SetHolder(actor, actor.lastUseSkillData, attStateValue);
                }
            }

            if (shootItem != null)
            {
                // The child shooter starts from this object's position at this moment and aims at
                // the owner's attack target.
                shootItem.Fire(actor, attStateValue, actor.GetAttackTargetGameObject(), transform.position);
            }
        }

        public Vector3 GetStartPos()
        {
            if (startType == StartType.Self)
            {
                return transform.position;
            }
            else if (startType == StartType.Target)
            {
                return targetPos;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// The item moves first and is checked after, so its final step still moves before it is
        /// recycled.
        /// </summary>
        public virtual void FixedUpdate()
        {
            Move();
            CheckOver();
        }

        public virtual void Move()
        {
            LineMove();
        }

        public void CheckOver()
        {
            //創建命中特效
            if (hitEffectCreateTime > -1)
            {
                // A hitEffectCreateTime of -1 or below disables this branch. Time is checked
                // before it is added: with 0.5 and 0.2 s steps, the effect fires on the fourth
                // step, when 0.6 has built up, leaving 0.1 before that step's time is added.
                if (tempSecond2 > hitEffectCreateTime)
                {
                    CreateHitEffect();
                    tempSecond2 -= hitEffectCreateTime;
                }
                tempSecond2 += Time.deltaTime;
            }

            if (IsOver())
            {
                Over();
            }
        }

        /// <summary>
        /// Spawns each configured follow-up at the current position. The hit effect is bound to the
        /// owner's last skill and stats only while actor is set.
        /// </summary>
        public void CreateHitEffect(GameObject newTarget=null)
        {
            if(hitFlyItem != null)
            {
                PlayHitFlyItemOrShootItem(0, hitFlyItem.name);
            }

            if (hitShootItem != null)
            {
                PlayHitFlyItemOrShootItem(1, hitShootItem.name);
            }

            if (hitEffect != null)
            {
                EffectManager.Instance.PlayEffectWithRecycle(hitEffect.name, transform.position, null, null, (gb) =>
                {
                    if (actor == null)
                    {
                        return;
                    }
                    EffectView.InitWeaponSkillData(actor, gb, actor.lastUseSkillData, attStateValue);
                });
            }
        }

        /// <summary>
        /// Type 0 selects a FlyItem and type 1 a ShootItem. An idle pooled instance is used if
        /// there is one; otherwise 5 are created and the callback runs for each, but PlayHit acts
        /// only on index 0, so one fires and the rest stay pooled.
        /// </summary>
        private void PlayHitFlyItemOrShootItem(int type ,string name)
        {
            var gb = FlyItemManager.Instance.GetCanUseGb(name);
            if (gb == null)
            {
                FlyItemManager.Instance.CreateEffect(BaseView.ControlType.GameObject, name, 5, (x, i) =>
                {
                    PlayHit(type, x, i);
                });
            }
            else
            {
                PlayHit(type, gb);
            }
        }

        private void PlayHit(int type, GameObject gb, int index =0)
        {
            if(index != 0)
            {
                return;
            }

            gb.SetActive(true);

            if(type == 0)
            {
                var fi = gb.GetComponent<FlyItem>();
                
                // Fires from this item's position at its own target or, failing that, at the
                // owner's attack target.
                fi.Fire(actor, attStateValue, transform.position, GetNewTarget());
            }else if(type == 1)
            {
                var si = gb.GetComponent<ShootItem>();
                // The shooter aims at this item's target, which may be null.
                si.Fire(actor, attStateValue, target, transform.position);
            }
        }

        public GameObject GetNewTarget()
        {
            if (target != null)
            {
                return target;
            }
            else if (actor.GetAttackTarget() != null)
            {
                return actor.GetAttackTarget().gameObject;
            }
            return null;
        }

        /// <summary>
        /// 連接來源主發射物，在發射時利用OnFire解除連結
        /// </summary>
        /// <returns></returns>
        private bool IsConnectObject()
        {
            return flyItemFire != null;
        }

        public virtual void InitTemp()
        {
            tempSecond = 0;
            tempSecond2 = 0;
            runDistance = 0;
            tempRotate = 0;
            IsTargetPos = false;
        }

        /// <summary>
        /// Hit effects are spawned before recycling so that they still use this item's position and
        /// owner. This method is reached from CheckOver, from trigger contacts and from FlyItemDef
        /// acting on other items.
        /// </summary>
        public void Over(GameObject target = null)
        {
            CreateHitEffect(target);
            FlyItemManager.Instance.Recycle(gameObject);
            if (flyItemOver != null)
            {
                flyItemOver();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Any positive atkInterval makes the item ignore all trigger contacts.
            if (atkInterval > 0)
            {
                return;
            }

            if (collisionTargets != null)
            {
                foreach (var item in collisionTargets)
                {
                    if (item == CollisionTarget.None)
                    {
                        break;
                    }

                    //碰撞到地面建筑離開
                    if (item == CollisionTarget.All || item == CollisionTarget.MapBuilding)
                    {
                        // Map layers end the item even when the collider carries no Actor.
                        if (other.gameObject.layer == mapBuilding ||
                            other.gameObject.layer == mapWall
                            || other.gameObject.layer == floor
                            )
                        {
                            Over();
                            break;
                        }
                    }

                    if (CheckCollsionTarget(item, other.GetComponent<Actor>()))
                    {
                        Over();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for any Actor on All or Player, for the owner on Self, for a different
        /// group on Enemy and for the same group on Team. Colliders without an Actor, and the None
        /// and MapBuilding entries, never match.
        /// </summary>
        private bool CheckCollsionTarget(CollisionTarget item, Actor targetActor)
        {
            if (targetActor == null)
            {
                return false;
            }

            if (item == CollisionTarget.All || item == CollisionTarget.Player)
            {
                if (targetActor != null)
                {
                    return true;
                }
            }

            if (item == CollisionTarget.All || item == CollisionTarget.Self)
            {
                if (targetActor == actor)
                {
                    return true;
                }
            }

            if (item == CollisionTarget.All || item == CollisionTarget.Enemy)
            {
                if (actor.group != targetActor.group)
                {
                    return true;
                }
            }

            if (item == CollisionTarget.All || item == CollisionTarget.Team)
            {
                if (actor.group == targetActor.group)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances tempSecond on every call, so CheckOver calls it once per step and overrides
        /// reach it through base.IsOver. A negative moveDistance disables the distance limit;
        /// otherwise the item ends once runDistance passes moveDistance.
        /// </summary>
        public virtual bool IsOver()
        {
            if (second >= 0)
            {
                tempSecond += Time.deltaTime;
                if (tempSecond >= second)
                {
                    return true;
                }
            }

            if (moveDistance >= 0)
            {
                if (runDistance > moveDistance)
                {
                    return true;
                }
            }
            return false;
        }

        protected void LineMove()
        {
            // At speed 0 the item stays in place and can still end by lifetime.
            if (speed == 0)
            {
                return;
            }

            if (IsTargetPos)
            {
                if (runDistance > targetDistance)
                {
                    return;
                }
            }

            // At speed 10 and a 0.02 s step, the item moves 0.2 units along moveDirection and
            // runDistance grows by 0.2.
            var moveForce = speed * Time.deltaTime;
            runDistance += moveForce;
            var v = moveDirection * moveForce;
            transform.Translate(v, Space.World);
        }
    }
}
