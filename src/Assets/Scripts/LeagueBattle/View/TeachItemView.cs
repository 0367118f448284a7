/*
 * Passes drag and press input on this item to teachView.SetPage, so both gestures trigger the same
 * page update on the linked view.
 */
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    public class TeachItemView : BaseComponet
    {
        public TeachView teachView;
        void OnDrag(Vector2 delta)
        {
            this.teachView.SetPage();
        }

        void OnPress()
        {
            this.teachView.SetPage();
        }
    }
}
