/*
 * Audio contract for background music and sound effects, each played from a clip or an asset ID,
 * with volume, pitch and a mute toggle for each channel.
 */
using System.Collections;
using UnityEngine;

public interface IAudioModule
{
    AudioClip se_ui_01 { get; }
    AudioClip se_ui_02 { get; }
    AudioClip se_ui_03 { get; }

    void PlayBGM(AudioClip clip, bool playOneShot = false);
    void PlayBGM(string assetID, bool playOneShot = false);
    /// <summary>
    /// Coroutine form of PlayBGM by asset ID, for callers that need to yield on it.
    /// </summary>
    IEnumerator PlayBGMRoutine(string assetID, bool playOneShot = false);
    void PauseBGM();
    void StopBGM();
    void PlayBGM();

    void PlaySE(AudioClip clip);
    void PlaySE(string assetID);

    void SetVolume(float volume);
    void SetBGMVolume(float volume);
    bool IsBGMMute();
    bool IsSEMute();
    void SetPitch(float pitch);

    void StopSE();

    AudioSource GetSEPlayer();

    void SwitchBGMMute();
    void SwitchSEMute();
}
