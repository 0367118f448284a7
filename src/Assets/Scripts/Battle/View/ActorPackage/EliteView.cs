using System.Collections;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// View of an elite monster: its HP shows on the boss info bar instead of over its head, and
    /// its death plays the elite death show before the loot drops.
    /// </summary>
    public class EliteView : MonsterView
    {
        public override void Start()
        {
            base.Start();
            if (BattleView.instance != null && BattleView.instance.bossUI != null)
            {
                actor.model.addNotify(BattleView.instance.bossUI.OnNotification);
            }
        }

        public override void CreateHpUI(MonsterData data)
        {
        }

        public override IEnumerator ShowDead(MonsterModel mm)
        {
            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_boss_die");
            EliteDeadShow deadShow = GetComponent<EliteDeadShow>();
            if (deadShow == null)
            {
                deadShow = gameObject.AddComponent<EliteDeadShow>();
            }
            yield return StartCoroutine(deadShow.StartDeadShow());
            DropLoot(mm);
        }
    }
}
