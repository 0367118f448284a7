/*
 * Runs an enemy battle actor: Awake creates its view through the overridable CreateView, adds a
 * MonsterModel, then defers to the base Awake. Its attack value is physical plus magic attack.
 * Set-target and remove-target notifications show or hide the lock indicator on its view, and
 * every other notification goes to the base handler.
 */
namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    using Assets.Scripts.Battle.Event;
    using Assets.Scripts.Battle.Model;
    using Assets.Scripts.Battle.View.ActorPackage;
    using System;

    public class Monster : Actor
    {
        public override void Awake()
        {
            this.CreateView();
            base.model = base.gameObject.AddComponent<MonsterModel>();
            base.Awake();
        }

        /// <summary>
        /// Subclasses can override this to attach a different view; GetMonsterView returns null if
        /// that view is not a MonsterView.
        /// </summary>
        public virtual void CreateView()
        {
            base.tempActorView = base.gameObject.AddComponent<MonsterView>();
        }

        public MonsterView GetMonsterView()
        {
            return (base.tempActorView as MonsterView);
        }

        public override float GetAtk()
        {
            return (base.model.attributes.physicalAtk.value + base.model.attributes.magicAtk.value);
        }

        public int GetBuffSize()
        {
            return this.GetModel().monsterData.buffSize;
        }

        public MonsterData GetMonsterData()
        {
            return this.GetModel().monsterData;
        }

        public MonsterModel GetModel()
        {
            return (MonsterModel) base.model;
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string action = e.ToString();
            // Actions are matched by comparing the event's string form with the enum names.
            if (action == NormalEventArgs.Action.SetAtkTarget.ToString())
            {
                this.GetMonsterView().SetLockRootActive(true);
            }
            else if (action == NormalEventArgs.Action.RemoveAtkTarget.ToString())
            {
                this.GetMonsterView().SetLockRootActive(false);
            }
            else
            {
                base.OnNotification(sender, e);
            }
        }
    }
}
