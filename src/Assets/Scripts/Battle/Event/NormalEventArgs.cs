/*
 * General actor notifications such as input, animation, AI and targeting signals, carried in a
 * model array whose first element is the Action. Like the other event-args classes, GetInstance
 * keeps one static object and overwrites its model on each call, so a stored reference shows
 * whatever the next call put there.
 */
using System;

namespace Assets.Scripts.Battle.Event
{
    /// <summary>
    /// 一般通知
    /// </summary>
    public class NormalEventArgs : EventArgs
    {
        /// <summary>
        /// Event目的
        /// </summary>
        public enum Action
        {
            ActorStart,
            Idle,
            Hurt,
            Roll,
            UseSkill,
            IdleNoDo,           // 不執行Idle動作
            RemoveIdleNoDo,     // 移除不執行Idle動作
            Pause,              //暫停
            Ice,                //暫停(凍結狀態)
            Resume,             //恢復
            ChangeIn,           //ChangeHeroIn
            ChangeOut,          //ChangeHeroOut
            Ult,                //大招
            FriendUlt,          //夥伴大招
            UltFinish,          //大招結束
            Cross,              //衝場
            TapTarget,          // 點到此角色

            FingerDown,         //指標放下
            DoubleDown,
            FingerUp,           //指標移開
            FeverStart,
            OnCollisionEnter,   //碰撞
            /// <summary>
            /// Sent to the previous target with no payload when AttackTarget clears it.
            /// </summary>
            RemoveAtkTarget,    //被清除攻擊目標

            WeaponOnTrigger,    //武器碰撞

            Die,                //死亡

            OnFingerDown,       //FingerTouch down
            OnFingerMove,       //FingerTouch move
            OnFingerUp,         //FingerTouch up
            ChangeControlType,  //切換操縱模式
            TouchFloor,         //碰撞地板
            DeadChange,         //死亡切面

            ChangeHero,         //切換角色
            UltShowEnd,         //免疫攻擊

            CrossTrigger,       //撞牆觸發

            ConfirmAlive,       //確認角色存活

            ShowExitGame,       //秀出離開遊戲提醒
            ConfirmExit,        //確定離開遊戲

            AiNothing,          //Ai什麼都不做
            AiAttack,           //Ai單純攻擊
            AiMonsterUseSkill,  //Ai怪物使用技能
            AiCircleMove,       //Ai繞圈
            AiRunOut,           //Ai跑到遠處
            AiRunDistance,      //Ai跑到遠處
            AiComboAttack,      //Ai連續攻擊
            AiUseThrow,         //Ai使用投擲物
            AiUseSpecial,      //Ai使用特殊技能
            AiMoveNow,          //Ai立即移動方向
            AiFollowTarget,     //Ai跟隨角色

            SetMoveTarget,
            /// <summary>
            /// The owning component is notified with the target's model id, or int.MaxValue once
            /// the hate target is cleared.
            /// </summary>
            SetAtkTarget,
            SetHitTarget,
            SetReLive,
            PlayAnimation,

            ThrowStart,
            Throwing,
            ThrowEnd,

            FlyItemOver,

            JoystickMove,
            JoystickMoveEnd,
        }

        public object[] model;

        private static NormalEventArgs instance;
        /// <summary>
        /// A second GetInstance call made while listeners of the first are still running replaces
        /// the model they are reading.
        /// </summary>
        public static NormalEventArgs GetInstance(params object[] model)
        {
            if (instance == null) instance = new NormalEventArgs();

            instance.model = model;

            return instance;
        }

        public override string ToString()
        {
            // A null model falls back to the type name from object.ToString.
            if (model == null) return base.ToString();

            return model[0].ToString();
        }
    }
}
