/*
 * Pre-fight panel for a boss that shows its level, name, race, element icon and star rank, plus
 * the WP attack cost. It shows either a fight or a no-fight button, depending on whether the grid
 * item can be attacked. Awake finds the 7 light and 7 dark star objects by path, which must happen
 * before any UpdateView. UpdateView also loads the boss model asynchronously and places it in the
 * panel on the UI layer; hiding the panel destroys that model. Fight and close clicks go to the
 * controller.
 */
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightMonsterReadyView : BaseComponet
    {
        const string BOSS_ANIM_NAME = "Idle";

        public UILabel labelLv;
        public UILabel labelName;
        public UILabel labelTypeName;
        public UISprite spriteElementIcon;

        /// <summary>
        /// Index i holds the star named StarImg_(i+1), found in Awake, so those child paths must
        /// exist under this transform.
        /// </summary>
        UnityEngine.GameObject[] gbLightStarts;
        UnityEngine.GameObject[] gbDarkStarts;

        public UIButton buttonFight;
        public UIButton buttonNoFight;
        public UILabel labelWp;
        public UIButton buttonClose;
        UnityEngine.GameObject bossModel;
        public UnityEngine.GameObject gbBack1;
        public UnityEngine.GameObject gbBack2;
        public UIPanel panel;

        public FightMonsterReadyView()
        {
        }

        public void Awake()
        {
            gbLightStarts = new UnityEngine.GameObject[7];
            gbDarkStarts = new UnityEngine.GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                gbLightStarts[i] = transform.Find("Panel/Info/BossStars/StarImg_" + (i + 1)).gameObject;
                gbDarkStarts[i] = transform.Find("Panel/Info/BossStars/StarDeep/StarImg_" + (i + 1)).gameObject;
            }
        }

        private void Start()
        {
            this.addNotify(BaseApp.GetControl().OnNotification);

            buttonFight.onClick.Add(new EventDelegate(ButtonFight_OnClick));
            buttonClose.onClick.Add(new EventDelegate(ButtonClose_OnClick));
        }

        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
            if (!show
                && bossModel != null)
            {
                UnityEngine.Object.DestroyImmediate(bossModel);
            }
        }

        public void UpdateView(MonsterData bossData, Script.LeagueBattle.Model.GridItemModel gModel)
        {
            // One flag drives both buttons and both backgrounds, so exactly one of each pair is
            // active.
            var isWp = gModel.IsCanAtk();
            labelName.text = bossData.name;
            labelLv.text = bossData.level + string.Empty;
            buttonFight.gameObject.SetActive(isWp);
            buttonNoFight.gameObject.SetActive(!isWp);
            gbBack1.SetActive(isWp);
            gbBack2.SetActive(!isWp);
            labelWp.text = gModel.GetAtkCost() + string.Empty;
            for (int i = 0; i < 7; i++)
            {
                // rank is the count of lit stars: rank 3 lights indices 0 to 2 and darkens 3 to 6,
                // and any rank of 7 or more lights all seven.
                if (bossData.rank > i)
                {
                    gbLightStarts[i].SetActive(true);
                    gbDarkStarts[i].SetActive(false);
                }
                else
                {
                    gbLightStarts[i].SetActive(false);
                    gbDarkStarts[i].SetActive(true);
                }
            }
            TeldatiaModuleManager.guiModule.ChangeSprite(spriteElementIcon, bossData.elementType.iconAtlas, bossData.elementType.iconSprite);
            labelTypeName.text = bossData.race.raceName;
            // The callback runs later, once the asset coroutine finishes; a null prefab leaves no
            // model in the panel.
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(bossData.model, (prefab) =>
            {
                if (prefab == null)
                {
                    return;
                }
                bossModel = CreateUtils.CreateByPrefab(prefab, panel.transform, true);
                bossModel.transform.localPosition = new UnityEngine.Vector3(0f, -95f, -75f);
                bossModel.transform.localEulerAngles = new UnityEngine.Vector3(0f, -180f, 0f);
                bossModel.transform.localScale = new UnityEngine.Vector3(50f, 50f, 50f);
                // The layer is set on the root, its children and its grandchildren only; deeper
                // objects keep their own layer.
                bossModel.layer = UnityEngine.LayerMask.NameToLayer("2D UI");
                for (int i = 0; i < bossModel.transform.childCount; i++)
                {
                    var go = bossModel.transform.GetChild(i).gameObject;
                    go.layer = UnityEngine.LayerMask.NameToLayer("2D UI");
                    for (int j = 0; j < go.transform.childCount; j++)
                    {
                        go.transform.GetChild(j).gameObject.layer = UnityEngine.LayerMask.NameToLayer("2D UI");
                    }
                }
                //Idle再生
                var anim = bossModel.GetComponent<UnityEngine.Animator>();
                if (anim != null)
                {
                    anim.Play(BOSS_ANIM_NAME);
                }
                //エフェクト無効化
                var particles = bossModel.GetComponentsInChildren<UnityEngine.ParticleSystem>();
                // Particle systems are turned off by deactivating their GameObjects, which also
                // hides anything else on those objects.
                if (particles != null)
                {
                    foreach (var particle in particles)
                    {
                        particle.gameObject.SetActive(false);
                    }
                }
            }));

        }

        #region Button

        public void ButtonFight_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Fight));
        }

        public void ButtonClose_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Close));
        }

        #endregion
    }
}
