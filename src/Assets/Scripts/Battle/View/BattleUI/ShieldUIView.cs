/*
 * Shows a shield gauge as three stacked fill sprites that always share the same fill. Only green
 * is visible when the value held or rose since the last call, and only red when it fell; yellow is
 * always hidden here.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI
{
	public class ShieldUIView : MonoBehaviour
	{
        public UISprite spriteGreen;
        public UISprite spriteYellow;
        public UISprite spriteRed;
        /// <summary>
        /// Last fill seen, starting at 1. A first call with 1 shows green; a first call with 0.8
        /// shows red.
        /// </summary>
        private float currentFillAmount = 1f;
        public void UpdateView(float fillAmount)
        {
            if (fillAmount >= currentFillAmount)
            {
                spriteGreen.gameObject.SetActive(true);
                spriteYellow.gameObject.SetActive(false);
                spriteRed.gameObject.SetActive(false);
            }
            else
            {
                spriteGreen.gameObject.SetActive(false);
                spriteYellow.gameObject.SetActive(false);
                spriteRed.gameObject.SetActive(true);
            }
            currentFillAmount = fillAmount;

            spriteGreen.fillAmount = fillAmount;
            spriteYellow.fillAmount = fillAmount;
            spriteRed.fillAmount = fillAmount;
        }
	}
}
