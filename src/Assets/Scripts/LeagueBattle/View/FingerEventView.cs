/*
 * Forwards its notifications to the app controller, which Start links; the drag handler takes no
 * action.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FingerEventView : BaseComponet
    {
        void Start()
        {
            this.addNotify(BaseApp.GetControl().OnNotification);
        }

        void OnDrag(DragGesture gesture)
        {
        }
    }
}
