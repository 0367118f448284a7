/*
 * Keeps a health and skill bar under a battle actor in step with that actor's HP and SP
 * percentages each frame. The bar hides itself once the target is gone or its HP reaches zero.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

/// <summary>
/// 追蹤人物的Hp、Sp Bar
/// </summary>
public class HpSpBarFollowTarget : MonoBehaviour 
{
    /// <summary>
    /// 追蹤目標角色
    /// </summary>
    public Actor FollowTarget;

    [Tooltip("角色腳下Hp")]
    public UISprite bottomHp;

    [Tooltip("角色腳下Sp")]
    public UISprite bottomSp;

    [Tooltip("屬性")]
    public UISprite bottomType;

    void Start() 
    {
        
    }

    void Update() 
    {
        if ( FollowTarget == null )
        {
            // Once the object is inactive, Update no longer runs, so the bar stays hidden until
            // something else reactivates it.
            gameObject.SetActive(false);
            return;
        }

        if ( FollowTarget.GetHP() <= 0 )
        {
            gameObject.SetActive(false);
            return;
        }

        if (bottomHp != null)
        {
            bottomHp.fillAmount = FollowTarget.model.GetPercentHP();    
        }
        
        if (bottomSp != null)
        {
            bottomSp.fillAmount = FollowTarget.model.GetPercentSP();
        }
    }
}
