/*
 * Lazily created singleton that holds the pools for fly and shoot items. An access with no
 * instance builds a new GameObject, Awake makes the newest manager current, and OnDestroy clears
 * it so that a later access builds another.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemManager : BaseView
    {
        private static FlyItemManager instance;

        public static FlyItemManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject gb = new GameObject("FlyItemManager");
                    instance = gb.AddComponent<FlyItemManager>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        public void OnDestroy()
        {
            instance = null;
        }
    }
}
