/*
 * Shows the hit counter. Each call activates the hit object, restarts its Hit animation and
 * renders the value as sprite digits from hitAtlas.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI 
{
   public class HitUIView : BaseComponet
    {
        /// <summary>
        /// UpdateCombo clears combo once more than this many seconds have piled up in
        /// comboTempTime.
        /// </summary>
        private const float ComboTime = 2f;
        private const string HIT_ANIM_NAME = "Base Layer.Hit";
        private float comboTempTime = 0;
        private int combo = 0;

        [Tooltip("HIt數字要用的Atlas")]
        public UIAtlas hitAtlas;
        [Tooltip("HIT物件")]
        public GameObject hit;
        [Tooltip("HIT數字")]
        public GameObject hitNumber;

        public void SetActiveHit(bool active)
        {
            hit.SetActive(active);
        }

        private void UpdateCombo()
        {
            if (this.comboTempTime > ComboTime)
            {
                this.comboTempTime = 0;
                this.combo = 0;
            }
            else
            {
                this.comboTempTime += Time.deltaTime;
            }
        }

        public void DisplayHitText(int value)
        {
            SetActiveHit(true);
            // Playing the state by name restarts the animation on every hit.
            hit.GetComponent<Animator>().Play(HIT_ANIM_NAME);
            // The digits use sprites prefixed ImgNumberC_ from hitAtlas, laid out with a right
            // pivot.
            hitNumber.GetComponent<PictureSymbolTool>().SetByValue("ImgNumberC_",value, new Vector2(56, 62), hitAtlas, UIWidget.Pivot.Right, 45f);
        }
    }
}
