/*
 * Drives a monster's overhead HP bar. Init binds the view, finds the fill sprite and follow
 * component under gbHp, sets the element icon and visibility, and fills the bar. Update then sets
 * the fill and Close hides the bar.
 */
using UnityEngine;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.ActorPackage;

namespace Assets.Scripts.Battle.View.BattleUI
{
	public class MonsterHpUI
	{
        public MonsterView monsterView;
        public GameObject gbHp;
        public UISprite hpUI;
        public HeadUIFollow headUI;

        /// <summary>
        /// gbHp must be assigned before this call because every lookup goes through it. The bar
        /// always starts full, whatever the data holds.
        /// </summary>
        public void Init(MonsterView view, MonsterData data, bool show)
        {
            monsterView = view;
            hpUI = gbHp.transform.Find("Hp/HpValue").GetComponent<UISprite>();
            headUI = gbHp.GetComponent<HeadUIFollow>();
            gbHp.transform.Find("Job").GetComponent<UISprite>().spriteName = data.elementType.iconSprite;
            gbHp.SetActive(show);
            hpUI.fillAmount = 1;
        }

        /// <summary>
        /// percent becomes the sprite fill directly, so callers pass a 0..1 fraction; 0.25 shows a
        /// quarter bar.
        /// </summary>
        public void Update(float percent)
        {
            hpUI.fillAmount = percent;
        }

        public void Close()
        {
            monsterView = null;
            gbHp.SetActive(false);
        }


	}
}
