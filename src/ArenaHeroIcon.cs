/*
 * Shows one hero in the arena battle bar: SetupHero stores the hero and draws its portrait and
 * skill buttons, or hides the icon when no hero is given. A click focuses the camera on that hero,
 * and SetDead stops clicks and swaps in the portrait variant with "Die" appended to its name.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

public class ArenaHeroIcon : MonoBehaviour
{
    #region 屬性

    [Tooltip("角色頭像")]
    public UITexture heroHeadTex;
    [Tooltip("必殺技按鈕")]
    public UltButtonActive[] skillButton;

    /// <summary>棋子模型</summary>
    Hero thisHero;

    #endregion

    #region 方法
    void Start()
    {
        
    }

    public void ActiveSkillButton(bool state) 
    {
        for (int i = 0; i < skillButton.Length; i++)
        {
            skillButton[i].gameObject.SetActive(state);
        }
    }

    public void OnClickArenaHeroIcon()
    {
        CameraManager.instance.EnableMoving(thisHero);
    }
    #endregion

    #region 共用

    public void SetupHero(Hero hero)
    {
        thisHero = hero;
        UpdateHeroIcon();
    }

    public void UpdateHeroIcon()
    {
        if (thisHero == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        GUIModule.SetTexture(heroHeadTex, thisHero.GetBattleIcon());

        for (int i = 0; i < skillButton.Length; i++)
        {
            // Button i shows the hero's skill at the same index, so the model needs at least as
            // many skill entries as there are buttons.
            skillButton[i].UpdateSkillButton(thisHero, thisHero.model.skillDatas[i]);
            skillButton[i].Init(ActorManager.instance);
        }

    }

    public void SetDead()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = false;
        }
        // Needs a hero set by SetupHero first, since thisHero is read without a null check.
        GUIModule.SetTexture(heroHeadTex, thisHero.GetBattleIcon() + "Die");
    }

    public Hero GetIconHero()
    {
        return thisHero;
    }
    #endregion

}
