/*
 * Receives an animation event and plays a sound effect by id through the audio module.
 */
using UnityEngine;

public class IAudioEvent : MonoBehaviour
{
    void OnPlaySound(string id)
    {
        IAudioModule audioModule = TeldatiaModuleManager.audioMoule;
        audioModule.PlaySE(id);     
    }
}
