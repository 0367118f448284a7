/*
 * AttStateValue groups attack and defence multipliers, levels and a shield amount, with fields
 * copied from an AttState, reset to defaults or copied from another instance. AttackTarget tracks
 * one actor's current target and hate value. It tells the old target it was dropped, tells the new
 * one it was picked, and tells the owning component which target id is now held.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.ActorPackage.AniState;
using Assets.Scripts.Battle.Event;
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    /// <summary>
    /// 狀態值結構
    /// </summary>
    public class AttStateValue
    {
        public float pAtkRate = 1f;
        public float atkRate = 1f;
        public float defRate = 1f;
        /// <summary>
        /// 防禦等級
        /// </summary>
        public int defLevel = 0;
        /// <summary>
        /// 護盾值
        /// </summary>
        public int shieldValue = 0;
        /// <summary>
        /// 狀態代號
        /// </summary>
        public int stateId = 0;

        /// <summary>
        /// 暫存增益
        /// </summary>
        public float tempAtkRate;
        /// <summary>
        /// 暫存傷害倍率
        /// </summary>
        public float tempDamageRate;
        /// <summary>
        /// 暫存等級
        /// </summary>
        public int tempAtkLevel;


        public AttStateValue()
        {

        }

        /// <summary>
        /// SetAttState and Reset touch the same five fields; stateId and the temp fields keep their
        /// values.
        /// </summary>
        public void SetAttState(AttState state)
        {
            pAtkRate = state.patkRate;
            defLevel = state.atkLevel;
            atkRate = state.atkRate;
            defRate = state.defRate;
            shieldValue = state.shieldValue;
        }

        public void Reset()
        {
            pAtkRate = 1f;
            defLevel = 0;
            atkRate = 1f;
            defRate = 1f;
            shieldValue = 0;
        }

        /// <summary>
        /// Copy also takes stateId but leaves the temp fields alone.
        /// </summary>
        public void Copy(AttStateValue state)
        {
            pAtkRate = state.pAtkRate;
            defLevel = state.defLevel;
            atkRate = state.atkRate;
            defRate = state.defRate;
            shieldValue = state.shieldValue;
            stateId = state.stateId;
        }
    }

    public class AttackTarget
    {
        public Actor target;

        private int hateValue;

        public AttackTarget()
        {

        }

        /// <summary>
        /// Hate builds on the same target and restarts on another: 5 on A plus 3 on A is 8, then 3
        /// on B is 3; this method never changes target.
        /// </summary>
        public void AddHateValue(Actor target, int value)
        {
            if (this.target == target)
            {
                hateValue += value;
            }
            else
            {
                hateValue = value;
            }
        }

        public void RemoveAttackTarget()
        {
            if (target == null) return;

            target.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.RemoveAtkTarget));
            target = null;
            hateValue = 0;
        }

        public void SetAttackTarget(Actor target, BaseComponet component, int hateValue)
        {
            // Clearing first sets target to null and hate to 0, so AddHateValue always starts
            // fresh here and re-picking the same actor does not add to its hate.
            RemoveAttackTarget();
            this.AddHateValue(target, hateValue);
            this.target = target;

            // A null target leads to the component being sent int.MaxValue in place of a model id.
            if (target != null)
            {
                target.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.SetAtkTarget));
                // 通知Fsm
                component.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.SetAtkTarget, target.model.id));
            }
            else
            {
                //清除了身上的仇恨目標
                component.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.SetAtkTarget, int.MaxValue));
            }
        }
    }
}
