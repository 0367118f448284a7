/*
 * Elite monster that adds an EliteView component as its view and counts as broken when its model's
 * shield is broken.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    public class Elite : Monster
    {

        public override void CreateView()
        {
            tempActorView = gameObject.AddComponent<Assets.Scripts.Battle.View.ActorPackage.EliteView>();
        }   
        public override bool IsBreak()
        {
            return model.shieldValue.IsBreak();

        }
    }
}
