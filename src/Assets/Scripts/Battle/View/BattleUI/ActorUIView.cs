/*
 * Builds and refreshes the heroes' battle HUD: the row of hero icons, HP bars that follow
 * monsters' and heroes' heads, the red low-HP warning, the SP-full glow and the archer's sight.
 * Start waits for the ActorManager singleton and subscribes to it. When the manager sends
 * InitTeam, Init fills the icons and subscribes to every prepared hero's model. From then on the
 * models' CD, HP, SP, shield and friend-CD notifications reach OnNotification, which routes each
 * one to the matching icon update. HUD objects created here are parented under the "Panel" child
 * found in Awake, so SetShow can hide or show them all at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.View.Gesture;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;


namespace Assets.Scripts.Battle.View.BattleUI 
{
   public class ActorUIView : BaseComponet
    {
        [Tooltip("角色腳下物件")]
        public GameObject heroBottomHpSp = null;
        [Tooltip("角色腳下SP滿發光效果")]
        public GameObject bottomSpActive = null;
        [Tooltip("怪物血條上層")]
        public GameObject monsterHpTop = null;
        [Tooltip("角色紅眼提示")]
        public GameObject heroWarning = null;
        [Tooltip("腳下SP滿發亮效果")]
        public GameObject ballSpActive = null;
        [Tooltip("弓箭手瞄準鏡")]
        public GameObject sight = null;

        /// <summary>
        /// Indexed by the same position as the hero array passed to UpdateHeroIcon, so it needs at
        /// least as many entries as that array.
        /// </summary>
        public HeroIcon[] icons;
        public HeroIcon friendIcon;
        public GameObject heroIcon;

        private List<MonsterHpUI> monsterHpList;
        private GameObject panel;

        void Awake()
        {
            // Created HP objects go under this child, and SetShow toggles it as a whole.
            panel = transform.Find("Panel").gameObject;
            monsterHpList = new List<MonsterHpUI>();
        }

        IEnumerator Start()
        {
            // ActorManager can come into being after this component, so this polls once per frame
            // until the singleton exists before subscribing.
            while (ActorManager.instance == null)
                yield return null;
            ActorManager.instance.addNotify(OnNotification);
        }

        public void SetShow(bool show)
        {
            if (panel == null)
                return;
            panel.SetActive(show);
        }

        /// <summary>
        /// Runs on InitTeam. It fills the icons first, then subscribes to each non-null prepared
        /// hero's model so later HP, SP and CD events reach this view; empty slots are skipped.
        /// </summary>
        private void Init(ActorManager actorManager)
        {
            this.UpdateHeroIcon(actorManager.prepHeros);

            foreach (Hero hero in actorManager.prepHeros)
            {
                if (hero != null)
                {
                    hero.GetModel().addNotify(OnNotification);
                }
            }

        }

        public MonsterHpUI CreateMonsterHp(MonsterView monsterView)
        {
            // Unlike CreateHeroHpSp, which returns null when there is no panel, this falls back to
            // parenting under this object so a monster bar is still created.
            if (panel == null)
            {
                panel = gameObject;
            }
         
            MonsterHpUI monsterHp = new MonsterHpUI();
            monsterHp.gbHp = CreateUtils.CreateByPrefab(monsterHpTop, panel.transform);
            // The scale is reset to one so the bar keeps the prefab's unit size under its new
            // parent.
            monsterHp.gbHp.transform.localScale = Vector3.one;
            // The bar is attached to the monster's head buff root, so it tracks the monster on
            // screen.
            SetUIFollowTarget(monsterHp.gbHp, monsterView.GetBuffRootHead());
            return monsterHp;
        }

        public GameObject CreateHeroHpSp(HeroView heroView)
        {
            if (panel == null)
            {
                return null;
            }

            GameObject heroHpSp = CreateUtils.CreateByPrefab(heroBottomHpSp, panel.transform);
            heroHpSp.transform.localScale = Vector3.one;
            SetUIFollowTarget(heroHpSp, heroView.GetBuffRootHead());

            return heroHpSp;
        }

        /// <summary>
        /// Reuses the object's HeadUIFollow or adds one, and reassigns the main camera on every
        /// call, so CameraManager.instance must already exist.
        /// </summary>
        public void SetUIFollowTarget(GameObject iObject, Transform target)
        {
            HeadUIFollow uiFollow = iObject.GetComponent<HeadUIFollow>();
            if (uiFollow == null)
            {
                uiFollow = iObject.AddComponent<HeadUIFollow>();
            }
            uiFollow.gameCamera = CameraManager.instance.mainCamera;
            uiFollow.target = target;
        }

        /// <summary>
        /// Example: with heros [A, null, F], where F is a friend, icons[0] shows A, icons[1] is
        /// hidden, friendIcon shows F, and icons[2] is left as it was. friendIcon is hidden first,
        /// so it appears only when some hero is a friend.
        /// </summary>
        public void UpdateHeroIcon(Hero[] heros)
        {
            HeroIcon hero;
            friendIcon.gameObject.SetActive(false);
            for (int i = 0; i < heros.Length; i++)
            {
                if (heros[i] == null)
                {
                    icons[i].gameObject.SetActive(false);
                    continue;
                }
                if (heros[i].IsFriend())
                {
                    hero = friendIcon;
                }
                else
                {
                    hero = icons[i];
                }

                hero.UpdateHeroIcon(heros[i]);

                hero.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// FirstOrDefault returns null when no icon holds this model, and the update is then
        /// skipped.
        /// </summary>
        void UpdateHeroChangeCD(HeroModel hero, float value)
        {
            // Finds the icon whose bound hero owns the sending model.
            HeroIcon icon = icons.FirstOrDefault(x => x.hero != null && hero == x.hero.model);
            if (icon == null)
            {
                return;
            }
            // A dead hero's mask is forced to 0 whatever ratio was sent.
            if (icon.hero.IsDie())
            {
                value = 0f;
            }
            icon.UpdateCdMask(value);
        }

        void UpdateFriendUltCD(HeroModel hero, float value)
        {
            // A dead friend's mask is forced to full (1). UpdateCdMask then hides the friend's
            // ult, because the fill is not 0. friendIcon must already have a hero bound.
            if (friendIcon.hero.IsDie())
            {
                value = 1f;
            }
            friendIcon.UpdateCdMask(value);
        }

        public void ShowHeroWarning(bool show)
        {
            if (heroWarning == null)
            {
                return;
            }
            // SetActive is called only when the current state differs from the one requested.
            if (heroWarning.activeSelf == (!show))
            {
                heroWarning.SetActive(show);                
            }
        }

        /// <summary>
        /// Both glow objects are switched together, so both must be assigned.
        /// </summary>
        public void ShowBottomSpActive(bool show)
        {
            bottomSpActive.SetActive(show);
            ballSpActive.SetActive(show);
        }

        /// <summary>
        /// Hiding ignores target. Showing with a null target only activates the sight and leaves
        /// its follow binding unchanged.
        /// </summary>
        public void SetSightFollowTarget(bool show, Transform target = null)
        {
            sight.SetActive(show);
            if (show)
            {
                if (target == null)
                {
                    return;
                }

                GUIModule.SetUIFollowTarget(sight, target);
            }
        }

        /// <summary>
        /// Every icon receives every model. HeroIcon.UpdateHpSp ignores models that do not belong
        /// to its own hero, so only the matching icon changes.
        /// </summary>
        void UpdateHeroHpSp(HeroModel model)
        {
            foreach (var icon in icons)
            {
                icon.UpdateHpSp(model);
            }

            if (friendIcon != null)
            {
                friendIcon.UpdateHpSp(model);
            }
           

        }

        /// <summary>
        /// Only regular icons whose hero matches are updated; the friend icon is not part of this
        /// loop.
        /// </summary>
        void UpdateHeroShield(HeroModel model)
        {
            foreach (var icon in icons)
            {
                if (icon.hero == model.hero )
                {
                    icon.UpdateShield(model);
                }
            }
        }

        /// <summary>
        /// The action is identified by comparing the event's string form with the enum member
        /// names. For CD events, payload index 1 holds the ratio as a float.
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();

            if (sender is HeroModel)
            {
                HeroModel model = sender as HeroModel;
                if (action == MvEventArgs.Action.ChangeCDTime.ToString())
                {
                    float cdRatio = (float)((MvEventArgs)e).model[1];
                    UpdateHeroChangeCD(model,cdRatio);
                }
                else if (action == MvEventArgs.Action.HpCahnge.ToString())
                {
                    UpdateHeroHpSp(model);
                    // The warning is judged from whichever hero's HP changed last. At 0.25 or
                    // below it shows, so 0.25 shows and 0.26 hides.
                    ShowHeroWarning(model.GetPercentHP() <= 0.25f);
                }
                else if (action == MvEventArgs.Action.SpChange.ToString())
                {
                    UpdateHeroHpSp(model);
                }
                else if (action == MvEventArgs.Action.ShieldChange.ToString())
                {
                    UpdateHeroShield(model);
                }
                else if (action == MvEventArgs.Action.FriendCDTime.ToString())
                {
                    float cdRatio = (float)((MvEventArgs)e).model[1];
                    UpdateFriendUltCD(model, cdRatio);
                }

            }
            else if (sender is ActorManager)
            {
                // InitTeam is the only ActorManager action handled here.
                if (action == MvEventArgs.Action.InitTeam.ToString())
                {
                    Init(sender as ActorManager);
                }
            }
        }
    }
}
