/*
 * Emitter that spawns pooled FlyItems. Fire binds the owner, stats, target and start point and
 * activates the emitter. Each physics step FixedUpdate then fires shots, all count at once or one
 * per delay interval. After count shots the emitter either waits loopTime and starts a new round
 * or deactivates itself. Subclasses change each shot through GetStartPos, GetTargetPos, GetSpeed
 * or FireFlyItem.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class ShootItem : MonoBehaviour
    {
        /// <summary>
        /// 發射的子彈數量
        /// </summary>
        public int count = 1;

        /// <summary>
        /// 每次發射的時間間隔,0則是在同一時間全部射出
        /// </summary>
        public float delay = 0;

        /// <summary>
        /// 整個發射循環的延時,0則不會重複發射
        /// </summary>
        public float loopTime;

        /// <summary>
        /// Shots fired in the current round; ShootItemSector reads it to spread shots.
        /// </summary>
        protected int shootCount;

        public float speed = 1;

        [HideInInspector]
        public Actor actor;

        private GameObject attackTarget;

        /// <summary>
        /// 發射的子彈
        /// </summary>
        public FlyItem flyItem;

        protected Vector3 startPos;

        /// <summary>
        /// Pool key: the name of the flyItem prefab, set in Awake.
        /// </summary>
        protected string assetId;

        /// <summary>
        /// Parent for spawned shots. It keeps the value from an earlier Fire when a later Fire
        /// passes null.
        /// </summary>
        protected Transform fireParent;

        private float time;

        /// <summary>
        /// Seconds waited since the round finished.
        /// </summary>
        private float tempLoopTime;

        public AttStateValue attStateValue;

        public ShootItem()
        {
        }

        private void Awake()
        {
            attStateValue = new AttStateValue();
            if (flyItem == null || flyItem.gameObject == null)
            {
                TeldatiaDebug.LogError(name + " 有問題");
            }

            // Pre-creates count pooled copies of the projectile, enough for a full round.
            FlyItemManager.Instance.CreateEffect(BaseView.ControlType.GameObject, flyItem.gameObject, count);
            assetId = flyItem.name;
        }

        public void SetFireParent(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            fireParent = parent;
            transform.parent = parent;
        }

        /// <summary>
        /// Resets the shot count and both timers so that every Fire starts a fresh round; the stats
        /// are copied into this emitter's own instance.
        /// </summary>
        public void Fire(Actor actor, AttStateValue stateValue, GameObject attackTarget, Vector3 startPos, Transform fireParent = null, List<FlyItem> list = null)
        {
            this.actor = actor;
            this.attackTarget = attackTarget;
            this.startPos = startPos;
            shootCount = 0;
            time = 0;
            tempLoopTime = 0;
            this.attStateValue.Copy(stateValue);
            SetFireParent(fireParent);
            gameObject.SetActive(true);
        }

        public virtual Vector3 GetStartPos()
        {
            return startPos;
        }

        public virtual Vector3? GetTargetPos()
        {
            if (attackTarget != null)
            {
                return attackTarget.transform.position;
            }
            return null;
        }

        public void FixedUpdate()
        {
            // An emitter without an owner stays idle.
            if (actor == null)
            {
                return;
            }

            if (shootCount >= count)
            {
                // With loopTime above 0, a new round starts once more than loopTime seconds have
                // passed; at 0 or below, the emitter deactivates after one round.
                if (loopTime > 0)
                {
                    tempLoopTime += Time.deltaTime;
                    if (tempLoopTime > loopTime)
                    {
                        tempLoopTime = 0;
                        shootCount = 0;
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
                return;
            }

            // A delay of 0 fires the whole round in a single step.
            if (delay == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    FireFlyItem(GetStartPos(), GetTargetPos(), attackTarget);
                    shootCount++;
                }
            }
            else
            {
                // The delay is checked before time is added, so the first shot waits until more
                // than delay seconds have built up. Subtracting the delay keeps the remainder, so
                // later shots stay on the interval.
                if (time > delay)
                {
                    time -= delay;
                    FireFlyItem(GetStartPos(), GetTargetPos(), attackTarget);
                    shootCount++;
                }
                time += Time.deltaTime;
            }
        }

        public virtual void FireFlyItem(Vector3 startPos, Vector3? targetPos, GameObject attackTarget)
        {
            // The shot is set up in the callback on the pooled object, which receives the owner,
            // stats, target and GetSpeed.
            FlyItemManager.Instance.PlayEffect(assetId, startPos, fireParent, null, (gb) =>
            {
                var flyItem = gb.GetComponent<FlyItem>();

                flyItem.Fire(actor, attStateValue, startPos, attackTarget, targetPos, GetSpeed());
            });
        }

        public virtual float GetSpeed()
        {
            return speed;
        }
    }
}
