/*
 * Drives the boss HUD. It covers the info bar with the element icon, the HP fill, the shield
 * gauge, the entrance banner with the boss name, and a full-screen mask that fades across boss
 * scene transitions. Start hides the banner and the info bar. OnNotification maps a monster
 * model's HP and shield changes onto the fills. FadeOut darkens the mask to opaque, leaves it
 * active and then runs its callback. FadeIn returns the mask to transparent and deactivates it.
 */
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI 
{
   public class BossUIView : BaseComponet
    {
        public GameObject bossInfo;

        public UISprite bossHp;
        public UISprite bossType;
        public GameObject bossBorn;
        public UILabel bossName;
        public ShieldUIView spriteShield;

        [Tooltip("BOSS場景交換時的遮罩")]
        public UISprite bossSceneMask;
        /// <summary>
        /// The banner duration in seconds, handed back to the caller by BossEnter2DEffect.
        /// </summary>
        private float BossWarningTime = 1.9f;

        void Start()
        {
            bossBorn.SetActive(false);
            ShowBossInfoBar(false);
        }

        public void ShowBossInfoBar(bool bShow, Assets.Scripts.Battle.Controller.ActorPackage.Boss boss = null)
        {
            // The bar is toggled even when no type sprite is assigned; only the element icon step
            // is skipped.
            bossInfo.SetActive(bShow);

            if (bossType == null)
            {
                return;
            }

            if (boss == null)
            {
                bossType.gameObject.SetActive(false);
            }
            else
            {
                bossType.gameObject.SetActive(true);
                // The element icon comes from the boss's monster data.
                bossType.spriteName = boss.GetMonsterData().elementType.iconSprite;
            }
        }

        /// <summary>
        /// Expects a 0..1 ratio such as GetPercentHP returns, and writes it straight to the fill.
        /// </summary>
        public void UpdateBossHp(float value = -1)
        {
            if (bossHp != null)
            {
                bossHp.fillAmount = value;
            }
        }

        /// <summary>
        /// Returns how long the caller should wait: 1.9 seconds when the banner is shown, and 0
        /// when it is hidden or no banner object exists.
        /// </summary>
        public float BossEnter2DEffect(bool bShow, string name = null)
        {
            if (bossBorn == null)
            {
                return 0;
            }
            if (bShow)
            {
                bossName.text = name;
                bossBorn.SetActive(true);
                return BossWarningTime;
            }
            else
            {
                bossBorn.SetActive(false);
                return 0;
            }
        }

        public void FadeIn() 
        {
            // Goes from opaque (1) to transparent (0) and auto-deactivates the mask at the end.
            StartCoroutine(FadeBossSceneMask(1f, 0f, BattleParam.Inst.bossSceneMaskFadeInTime, true, null));
        }

        /// <summary>
        /// Boss遮罩漸暗
        /// </summary>
        /// <param name="callBack">遮罩變最暗後執行函式</param>
        public void FadeOut(Action callBack)
        {
            StartCoroutine(FadeBossSceneMask(0f, 1f, BattleParam.Inst.bossSceneMaskFadeOutTime, false, callBack));
        }

        /// <summary>
        /// Boss遮罩漸變動畫
        /// </summary>
        /// <param name="from">從甚麼數值開始變化</param>
        /// <param name="to">到甚麼數值變化</param>
        /// <param name="seconds">當前動畫秒數</param>
        /// <param name="isAutoDeactive">是否自動關閉</param>
        /// <param name="callback">動畫結束後執行函式</param>
        public IEnumerator FadeBossSceneMask(float from, float to, float seconds, bool isAutoDeactive, Action callback) 
        {
            BattleView battleView = BattleView.instance;
            UISprite mask = bossSceneMask;
            mask.gameObject.SetActive(true);

            // The alpha follows the fraction t/seconds each frame. For example, with seconds 0.5,
            // at t 0.25 the mask is halfway between from and to.
            for (float t = 0f; t <= seconds; t += Time.deltaTime)
            {
                var f = t / seconds;
                mask.alpha = Mathf.Lerp(from, to, f);
                yield return null;
            }
            
            // FadeIn passes true so the transparent mask goes away. FadeOut passes false so the
            // mask keeps covering the scene until FadeIn runs.
            if (isAutoDeactive) 
            {
                mask.gameObject.SetActive(false);
            }

            //執行callback
            if (callback != null)
                callback();
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string action = e.ToString();

            if (sender is MonsterModel)
            {
                MonsterModel model = sender as MonsterModel;
                if (action == MvEventArgs.Action.HpCahnge.ToString())
                {
                    UpdateBossHp(model.GetPercentHP());
                }
                else if (action == MvEventArgs.Action.ShieldChange.ToString())
                {
                    // The shield gauge receives the model's shield percentage.
                    spriteShield.UpdateView(model.shieldValue.GetPercent());
                }
            }
        }
    }
}
