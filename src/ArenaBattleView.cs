/*
 * Arena battle UI entry point. Initialize stores the battle info in the model, then creates a
 * StageManager object and waits for its BattleLoading. It then hides unused battle UI, binds HP/SP
 * bars to the heroes of both teams and icons to the attackers, closes the loading animation and
 * starts ReadyRoutine without waiting for it. During the battle it marks attacker icons dead and,
 * through arenaResultView, shows the time alarm, victory or defeat. OnDestroy clears the static
 * instance, restores time scale and destroys the stage manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Battle.Controller.ActorPackage;
using Packet;
using Assets.Scripts.Battle.Event;

public class ArenaBattleView : BattleView
{
    public ArenaBattleStageManager stageManager;

    [HideInInspector]
    public ArenaBattleResult arenaResultView;

    private List<ArenaHeroIcon> HeroIconList = new List<ArenaHeroIcon>();
    private List<GameObject> BottomHpSpList = new List<GameObject>();

    /// <summary>
    /// Claims the static instance only when none is set.
    /// </summary>
    public void ReInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public override IEnumerator Initialize(object param)
    {
        CommonBattleInfo commonBattleInfo = (CommonBattleInfo)param;
        GetBattleModel().SetData(commonBattleInfo);
        
        yield return StartCoroutine(BattleInitializer());

        // arenaResultView is hidden from the Inspector and never set in this class, so it must be
        // assigned before Initialize reaches this line.
        arenaResultView.InitArenaSpeed();

        //Disable unused GUI
        SetClickedUIActived(false);
        SetupBottomHpSp();
        ShowHeroIconStatus();
        CloseJoystick();

        LoadingAnimation.Close();

        // ReadyRoutine is started but not awaited, so Initialize ends while the battle runs.
        StartCoroutine(stageManager.ReadyRoutine());

        yield return null;
    }

    public IEnumerator BattleInitializer()
    {
        GameObject stageGb = new GameObject("StageManager");
        stageManager = stageGb.AddComponent<ArenaBattleStageManager>();
        yield return (StartCoroutine(stageManager.BattleLoading()));
        CameraManager.instance.gameObject.transform.localPosition = Vector3.zero;
    }

    void OnDestroy()
    {
        instance = null;
        // Undoes any BattleSpeedUp change, which would otherwise outlive this view.
        Time.timeScale = 1f;
        if (stageManager != null)
        {
            //ad id: 2476
            //　技能打沒血的時候魂字會留著 ，移除時會出現錯誤訊息
            GameObject.DestroyImmediate(stageManager.gameObject);
        }
    }

    public override void SetClickedUIActived(bool active)
    {
        // Null UI references are skipped instead of throwing.
        System.Action<GameObject, bool> _setActive = delegate(GameObject target, bool _out)
        {
            if (target != null)
                target.SetActive(_out);
        };

        _setActive(pauseUI.pauseButton, false);
        _setActive(actorUI.heroIcon, false);
        _setActive(actorUI.heroBottomHpSp, false);
        _setActive(skillUI.ultSkillBtnTop, false);
        _setActive(stageUI.changeModeBtnTop, false);
        _setActive(stageUI.timeAlarm.gameObject, false);
        _setActive(skillUI.soulTop, false);
    }

    private void SetupBottomHpSp()
    {
        var attackHeros = (ActorManager.instance as ArenaBattleActorManager).Attackers;
        var defendHeros = (ActorManager.instance as ArenaBattleActorManager).Defenders;

        List<Hero> heroList = new List<Hero>();
        heroList.AddRange(attackHeros);
        heroList.AddRange(defendHeros);

        // Bar i is paired with hero i, counting attackers first and then defenders. A null hero
        // hides its bar, and heroList needs at least as many entries as there are bars.
        for (int i = 0; i < BottomHpSpList.Count; ++i)
        {
            if (heroList[i] == null)
            {
                BottomHpSpList[i].SetActive(false);
                continue;
            }
            BottomHpSpList[i].SetActive(true);

            GUIModule.SetUIFollowTarget(BottomHpSpList[i], heroList[i].GetActorView().GetBuffRootHead());
            HpSpBarFollowTarget hfp = BottomHpSpList[i].GetComponent<HpSpBarFollowTarget>();
            hfp.FollowTarget = heroList[i];
        }
    }

    private void ShowHeroIconStatus()
    {
        // The three icons take attacker slots 0 to 2, so Attackers needs at least three entries; a
        // null slot is passed to SetupHero as is.
        var icons = new ArenaHeroIcon[3] { arenaResultView.HeroIcon01, arenaResultView.HeroIcon02, arenaResultView.HeroIcon03 };
        var attackers = (ActorManager.instance as ArenaBattleActorManager).Attackers;
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].SetupHero(attackers[i]);
            icons[i].ActiveSkillButton(true);
        }
        HeroIconList.AddRange(icons);
    }

    void CloseJoystick()
    {
    }

    public void SetHeroDieUI(Hero DieHero)
    {
        //0219 竞技场新UI 改变
        if (DieHero.group == 1)
        {
            for (int i = 0; i < HeroIconList.Count; ++i)
            {
                if (HeroIconList[i].GetIconHero() == DieHero)
                {
                    HeroIconList[i].SetDead();
                }
            }
        }
    }

    public void ShowActiveGameover()
    {
        arenaResultView.ShowLoseMessage();
    }

    public void ShowActiveVictory()
    {
        arenaResultView.ShowVictoryMessage();
    }

    public void ShowTimeAlarm(bool ishow)
    {
        // Shown when the VS sequence ends and hidden again during reporting.
        arenaResultView.TimeAlarm.gameObject.SetActive(ishow);
    }
}
