/*
 * Shakes the camera by the `shake` amount each time the animator leaves the state this behaviour
 * is attached to.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.AniState
{
    public class CameraShake : StateMachineBehaviour
    {
        public int shake = 0;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The shake fires on exit, not on enter, so it lands at the end of the animation
            // state.
            CameraManager.instance.Shake(shake);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
        }

    }

}
