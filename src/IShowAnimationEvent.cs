/*
 * A variant of IAnimationEvent in which the summon, effect, invincibility, camera, loot and
 * time-scale events are empty methods. Its sound event plays only when IsMute is false, and it is
 * silent by default because IsMute starts as true.
 */
using UnityEngine;


using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.ActorPackage;


public class IShowAnimationEvent : IAnimationEvent
{
    public bool IsMute = true;

    void NotifyActiveGameObject(string name) { }
    void OnSummon(string name) { }

    void OnSummonFromAB(string assetId) { }

    void OnPlayFromAsset(string assetId) { }

    void OnSummonEffect(string assetId) { }

    void OnAddInvincible() { }

    void OnRemoveInvincible() { }

    void OnPlayFOVAnimation() { }
    void OnStartMainCamera() { }

    void OnDropLoots() { }

    void OnSetTimeScaleOne() { }

    void OnPlaySound(string id)
    {
        if (IsMute)
            return;

        IAudioModule audioModule = TeldatiaModuleManager.audioMoule;
        audioModule.PlaySE(id);
    }
}
