using System.Collections;
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// The view of a monster: its HP bar over the head, the lock marker shown while it is
    /// targeted, its entrance and its death with the loot drop.
    /// </summary>
    public class MonsterView : ActorView
    {
        /// <summary>
        /// Seconds of the death animation before the loot drops and the monster leaves the stage.
        /// </summary>
        private const float DeadTime = 1f;

        protected MonsterHpUI hpUI;
        private Transform lockRoot;
        private ActorModel observedModel;

        public override void Start()
        {
            base.Start();
            SetLockRootActive(false);
        }

        /// <summary>
        /// The marker under the child named "LockRoot", if the monster has one.
        /// </summary>
        public void SetLockRootActive(bool active)
        {
            if (lockRoot == null)
                lockRoot = transform.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == "LockRoot");
            if (lockRoot != null)
                lockRoot.gameObject.SetActive(active);
        }

        public virtual void CreateHpUI(MonsterData data)
        {
            if (BattleView.instance == null || BattleView.instance.actorUI == null)
                return;
            if (hpUI == null)
                hpUI = BattleView.instance.actorUI.CreateMonsterHp(this);
            hpUI.Init(this, data, IsShowHpSp());
        }

        /// <summary>
        /// Brings the monster on stage at a random spot of the spawn area around bornPoint (at
        /// bornPoint when the stage has none), with its HP bar and entrance animation.
        /// </summary>
        public void BornMonster(Monster monster, Vector3 bornPoint)
        {
            Vector3 pos = bornPoint;
            StageManager stage = StageManager.instance;
            if (stage != null && stage.bornPositionArray != null && stage.bornPositionArray.Length > 0)
            {
                RectBornPosition area = stage.bornPositionArray
                    .OrderBy(x => Vector3.Distance(x.GetCenterPosition(), bornPoint))
                    .First();
                pos = area.GetRandomPosition();
                pos.y = bornPoint.y;
            }
            monster.transform.position = pos;
            monster.gameObject.SetActive(true);

            if (observedModel != monster.model)
            {
                if (observedModel != null)
                    observedModel.removeNotify(OnModelNotification);
                observedModel = monster.model;
                observedModel.addNotify(OnModelNotification);
            }
            CreateHpUI(monster.GetMonsterData());
            SetLockRootActive(false);
            if (HasState(AnimStateName.Born.ToString()))
                AnimatorPlay(AnimStateName.Born);
        }

        private void OnModelNotification(object sender, System.EventArgs e)
        {
            if (hpUI != null && hpUI.monsterView == this && e.ToString() == MvEventArgs.Action.HpCahnge.ToString())
            {
                hpUI.Update(Mathf.Clamp01(((ActorModel)sender).GetPercentHP()));
            }
        }

        /// <summary>
        /// Plays the death, drops the loot and takes the monster off the stage.
        /// </summary>
        public virtual IEnumerator ShowDead(MonsterModel mm)
        {
            if (hpUI != null)
                hpUI.Close();
            SetLockRootActive(false);
            AnimatorPlay(AnimStateName.Dead);
            yield return new WaitForSeconds(DeadTime);
            DropLoot(mm);
            gameObject.SetActive(false);
        }

        public void DropLoot(MonsterModel mm)
        {
            if (LootManager.instance != null)
                LootManager.instance.DropLoot(mm, transform.position);
        }
    }
}
