/*
 * Draws one hero slot in the battle HUD. The slot shows the head texture, HP and SP fills, the
 * shield gauge, the job icon, the dead look and the CD mask. A friend slot uses the plain icon and
 * a friend-ult indicator. UpdateHeroIcon binds the hero and refreshes everything. The later update
 * methods act only on that bound hero. Clicking a regular slot notifies BattleController to switch
 * to its hero.
 */
using UnityEngine;
using Assets.Scripts.Battle.Event;

public class HeroIcon : Assets.Scripts.Battle.BaseComponet
{
    public int index;
    public Assets.Scripts.Battle.Controller.ActorPackage.Hero hero;
    public UITexture heroHeadTex;
    public UISprite heroHp;
    public UISprite heroSp;
    public Assets.Scripts.Battle.View.BattleUI.ShieldUIView shieldUI;

    public UISprite heroJobIcon;

    public GameObject heroDie;
    public UILabel textName;

    public GameObject[] star;
    public bool isFriend;
    public UISprite cdMark;
    public GameObject friendUlt;

    public void UpdateHeroIcon(Assets.Scripts.Battle.Controller.ActorPackage.Hero hero)
    {
        this.hero = hero;

        // The name label is set only for a non-empty name; otherwise it is left as it was.
        if (hero.playerName != null && hero.playerName != string.Empty && textName != null)
        {
            textName.text = hero.playerName;
            textName.gameObject.SetActive(true);
        }

        this.UpdateHpSp(hero.GetModel());

        if (shieldUI != null)
        {
            shieldUI.UpdateView(hero.GetModel().shieldValue.GetPercent());
        }

        if (hero.IsDie())
        {
            SetDieIcon();
        }
        else
        {
            heroDie.SetActive(false);
            if (isFriend)
            {
                // Friend slots use the hero's icon and the others its battle icon. The dead
                // versions append "Die" to the same names.
                GUIModule.SetTexture(heroHeadTex, hero.GetIcon());
            }
            else
            {
                GUIModule.SetTexture(heroHeadTex, hero.GetBattleIcon());
            }
           
            heroJobIcon.spriteName = hero.GetPartnerData().jobIconSprite;
        }

    }

    private void Start()
    {
        addNotify(Assets.Scripts.Battle.Controller.BattleController.instance.OnNotification);
    }

    public void UpdateShield(Assets.Scripts.Battle.Model.HeroModel model)
    {
        if (shieldUI == null)
        {
            return;
        }
        shieldUI.UpdateView(model.shieldValue.GetPercent());
    }

    public void UpdateHpSp(Assets.Scripts.Battle.Model.HeroModel model)
    {
        // Updates are broadcast to every icon, so this check keeps each icon to its own hero's
        // model.
        if (hero == null || hero.GetModel() != model)
        {
            return;
        }

        heroHp.fillAmount = model.GetPercentHP();
        heroSp.fillAmount = model.GetPercentSP();

        // Only friend slots switch to the dead look here when HP reaches 0.
        if (heroHp.fillAmount == 0 && hero.IsFriend())
        {
            SetDieIcon();
        }

    }

    public void SetDieIcon()
    {
        heroDie.SetActive(true);
        if (isFriend)
        {
            GUIModule.SetTexture(heroHeadTex, hero.GetIcon() + "Die");
        }
        else
        {
            GUIModule.SetTexture(heroHeadTex, hero.GetBattleIcon() + "Die");
        }
        heroJobIcon.spriteName = hero.GetPartnerData().jobType.deadIcon;
        if (isFriend)
        {
            ShowFriendUltActive(false);
        }

    }

    public void UpdateCdMask(float value)
    {
        if (cdMark == null)
        {
            return;
        }
        // Example: a fill of 0.3 shows the mask. For a friend, a fill of 0 hides the mask and
        // shows the ult.
        cdMark.gameObject.SetActive(true);
        cdMark.fillAmount = value;
        if (isFriend)
        {
            ShowFriendUltActive(cdMark.fillAmount == 0);
        }


    }

    public void ShowFriendUltActive(bool ishow)
    {
        if (friendUlt == null)
        {
            return;
        }
        friendUlt.SetActive(ishow);
        cdMark.gameObject.SetActive(!ishow);
    }

    /// <summary>
    /// Every click plays the sound, but only regular slots ask to change hero.
    /// </summary>
    private void OnClick()
    {
        TeldatiaModuleManager.audioMoule.PlaySE("se_char_change");

        if (!isFriend)
            notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.ChangeHero, hero));
    }

    /// <summary>
    /// Lets a tutorial drive the same path as a real click.
    /// </summary>
    public void TutorialChangeHero()
    {
        OnClick();
    }

    public void OnClickFriendUltSkill()
    {
        notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.FriendUlt));
    }
}
