/*
 * Drives the tutorial overlay for the advanced battle. Each frame while a BattleView exists, it
 * pins every active soul effect overlay to the skill UI's soul top. ShowPage reveals one step
 * object by index. The two hero-change methods set the current hero's run flag from the control
 * type, then trigger the tutorial swap on the second or third hero icon. Instance is set in Awake,
 * so the last component to wake is the one other code reaches.
 */
using UnityEngine;
using Packet;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class BattleAdvancedTeach : MonoBehaviour
{
    [HideInInspector]
    public BattleAdvancedStageManager stageManager;

    //顯示步驟 伊耶、帕帕露、芙拉特
    public GameObject[] TutorialStepObject;

    public GameObject[] SoulEffectUIs;
    public GameObject[] SoulBarUIs;
    public static BattleAdvancedTeach Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    private void Update()
    {
        // Positioning is skipped until a BattleView exists, because it reads
        // BattleView.instance.skillUI.
        if (BattleView.instance != null)
        {
            this.SetSoulEffectUI();
        }
    }
    void SetSoulEffectUI()
    {
        foreach(var SoulEffectUI in SoulEffectUIs)
        {
            // Inactive overlays keep their old position; only visible ones follow the soul top.
            if (SoulEffectUI.activeSelf)
            {
                SoulEffectUI.transform.position = BattleView.instance.skillUI.soulTop.gameObject.transform.position;
            }
        }
    }
    void SetSoulBarUI()
    {
        foreach(var SoulBarUI in SoulBarUIs)
        {
            if(SoulBarUI.activeSelf)
            {
                SoulBarUI.transform.position = BattleView.instance.skillUI.soulBar.barTop.gameObject.transform.position;
            }
        }
    }
    //顯示步驟
    public void ShowPage(int Step)
    {
        // Step is a direct index into TutorialStepObject, so it must be from 0 to Length - 1.
        // Pages shown earlier are not hidden here.
        TutorialStepObject[Step].SetActive(true);
    }
    public void ChangeSecondHero()
    {
        Hero hero = ActorManager.instance.GetUseHero();
        // isRun is set true for every control type except Joystick, and false for Joystick. This
        // happens before the swap is triggered.
        if (OutSideData.ControlType != (int)OutSideData.ControllerType.Joystick)
        {
            hero.aiControll.isRun = true;
            
        }
        else
        {
            hero.aiControll.isRun = false;
           
        }
        // Index 1 is the second hero icon; ChangeThirdHero uses index 2 the same way.
        HeroIcon heroIcon = BattleView.instance.actorUI.icons[1];
        if (heroIcon != null)
        {
            heroIcon.TutorialChangeHero();
        }


    }
    public void ChangeThirdHero()
    {
        Hero hero = ActorManager.instance.GetUseHero();

        if (OutSideData.ControlType != (int)OutSideData.ControllerType.Joystick)
        {
            hero.aiControll.isRun = true;

        }
        else
        {
            hero.aiControll.isRun = false;
        }
        HeroIcon heroIcon = BattleView.instance.actorUI.icons[2];
        if (heroIcon != null)
        {
            heroIcon.TutorialChangeHero();

           

        }

    }
}
