/*
 * Plays a hero's ultimate skill and, when the message asks for it, runs a cinematic around it. The
 * message array carries the skill index at 0 and the camera flag at 1. With the flag set, entry
 * pauses monsters, hides clickable UI, shows the skill name, lowers the music, switches the
 * terrain material and starts a coroutine on the ult view that drives the camera. OnExit undoes
 * the UI, music, material and camera-animator changes. The state returns to idle once a
 * SpecialSkill animation has played and Idle is current again.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.BattleUI;
using System.Collections;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class UltState : ActorFSMState
    {
        private Transition toIdle;
        private Hero hero;
        private UltUIView ultView;
        private SkillUIView skillUIView;

        /// <summary>
        /// Set when a SpecialSkill animation is seen, so Update does not leave on the Idle reported
        /// before the skill starts.
        /// </summary>
        private bool start;

        /// <summary>
        /// Records whether entry ran the cinematic, so OnExit reverts only what entry changed.
        /// </summary>
        private bool iscamera;

        public UltState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toIdle = new Transition(IdleState);
            this.hero = this.actor as Hero;
            this.ultView = BattleView.instance.ultUI;
            this.skillUIView = BattleView.instance.skillUI;
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            object[] param = message as object[];
            int ultId = (int)param[0];
            this.iscamera = (bool)param[1];
            this.start = false;
            // ultId indexes the actor's skillDatas and is also passed to PlayUltSkill.
            SkillData skill = this.actor.model.skillDatas[ultId];
            actorMove.StopMove();
            hero.PlayUltSkill(ultId);
            if (iscamera)
            {
                EffectManager.Instance.ShowMovePoint(false);
                BattleView.instance.SetClickedUIActived(false);
                if (StageManager.instance != null)
                {
                    StageManager.instance.PauseAllMonsters();
                }

                this.skillUIView.ShowSkillName(skill.name);
                TeldatiaModuleManager.audioMoule.SetBGMVolume(0.5f);
                // The coroutine runs on the ult view, so its timing does not depend on this state
                // and it keeps running after the state exits.
                this.ultView.StartCoroutine(WaitForEnd());
                SceneRoot.Inst.TurnOnTerrainMat();
            }
        }

        private IEnumerator WaitForEnd()
        {
            // The timeline runs one second on the temporary camera with buff UI, boss UI and hurt
            // text hidden. Then the old camera and the UI come back, and after another second
            // monsters resume, so they stay paused about two seconds from entry.
            this.ultView.ChangeToTempCamera(this.actor);
            Animator ani = CameraManager.instance.GetComponent<Animator>();
            ani.enabled = true;
            ani.Play("SpecialSkill");
            this.SetUIShow(false);
            yield return new WaitForSeconds(1.0f);
            this.SetUIShow(true);
            this.ultView.ChangeToOldCamera();
            yield return new WaitForSeconds(1.0f);

            if (StageManager.instance != null)
            {
                StageManager.instance.ResumeAllMonsters();
            }
        }

        private void SetUIShow(bool show)
        {
            // Looks up a child named BuffRoot under the actor and skips it if it is missing.
            Transform trans = this.actor.transform.Find("BuffRoot");
            if (trans != null)
            {
                trans.gameObject.SetActive(show);
            }
            BattleView.instance.bossUI.Show(show);
            HurtTextManager.Instance.SetChildActivty(show);
        }


        public override void OnExit()
        {
            if (iscamera)
            {
                Animator ani = CameraManager.instance.GetComponent<Animator>();
                ani.enabled = false;
                TeldatiaModuleManager.audioMoule.SetBGMVolume(1f);
                SceneRoot.Inst.TurnOffTerrainMat();
                this.skillUIView.CloseSkillName();
                BattleView.instance.SetClickedUIActived(true);
            }
            this.actor.lastUseSkillData = null;
        }

        public override void Update()
        {
            if (actorView.IsAnimatorName("SpecialSkill_01") || actorView.IsAnimatorName("SpecialSkill_02") || actorView.IsAnimatorName("SpecialSkill_03"))
            {
                start = true;
            }
            else if (actorView.IsAnimatorName("Idle") && this.start)
            {
                actor.fsm.PerformTransition(this.toIdle);
            }
        }

        public override bool CanChange(int id, object message)
        {
            // The check reads the actor's current state, the one being left, not id. Entry is
            // refused from the ult itself and from the change-in, change-out, hurt-fly, pause and
            // idle-no-do states.
            if (this.actor.fsm.currentState.stateID == (int)StateID.UltState || this.actor.fsm.currentState.stateID == (int)StateID.ChangeInState
                || this.actor.fsm.currentState.stateID == (int)StateID.ChangeOutState || this.actor.fsm.currentState.stateID == Hurt_FlyState
                || this.actor.fsm.currentState.stateID == (int)StateID.PauseState || this.actor.fsm.currentState.stateID == (int)StateID.IdleNoDoState)
            {
                return false;
            }
            return true;
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
        }
    }
}
