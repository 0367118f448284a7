/*
 * Keeps one persistent sound object with two AudioSources: a looping one for background music and
 * one for overlapping effects. CreateInstance must run before Inst is used. Awake adds both
 * sources and restores the mute flags saved in PlayerPrefs. Effects are queued and played from
 * Update, while music is started from a clip or from a resource name, and both routes end in
 * BGMPlayer.Play. The effect source's mute and volume also drive NGUI's sound volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    public static SoundManager Inst { get; private set; }

    public AudioSource BGMPlayer { get; private set; }
    public AudioSource SEPlayer { get; private set; }
    public AudioClip CurrentBGMClip { get; private set; }
    /// <summary>
    /// Filled by PlaySE and drained by Update at most one clip per frame; null entries are dropped
    /// when dequeued.
    /// </summary>
    private Queue<AudioClip> SEQueue;
    /// <summary>
    /// Last name given to PlayBGMFromResources; StopBGM clears it so that name can be loaded and
    /// played again.
    /// </summary>
    string bgmName = string.Empty;

    public static void CreateInstance () {
        if (Inst == null) {
            GameObject obj = new GameObject(typeof(SoundManager).Name);
            Inst = obj.AddComponent<SoundManager>();
        }
    }

    void Awake () {
        DontDestroyOnLoad (this);
        SEQueue = new Queue<AudioClip> ();
        BGMPlayer = gameObject.AddComponent<AudioSource> ();
        BGMPlayer.loop = true;
        SEPlayer = gameObject.AddComponent<AudioSource> ();

        // A stored 1 means muted; a missing key reads as 0, unmuted.
        BGMPlayer.mute = PlayerPrefs.GetInt ("bgm_mute", 0).Equals (1);
        SEPlayer.mute = PlayerPrefs.GetInt ("se_mute", 0).Equals (1);
        NGUITools.soundVolume = SEPlayer.mute ? 0.0f : SEPlayer.volume;
    }

    void Update () {
        // Three PlaySE calls in one frame play over the next three frames, not together.
        if (SEQueue.Count != 0) {
            AudioClip clip = SEQueue.Dequeue();
            if (clip != null) {
                SEPlayer.PlayOneShot (clip);
            }
        }
    }

    // BGMを再生(同じBGMが再生中なら何もしない)
    public void PlayBGM(AudioClip clip, bool iPlayOneShot = false) {
        if (BGMPlayer == null) {
            return;
        }
        // Asking for the clip that is already playing leaves it running instead of restarting it.
        if (clip == CurrentBGMClip && BGMPlayer.isPlaying) {
            return;
        }

        CurrentBGMClip = clip;
        // With iPlayOneShot set, the clip plays once instead of looping.
        BGMPlayer.loop = !iPlayOneShot;
        BGMPlayer.clip = clip;

        PlayBGM ();
    }

    public void PlayBGM() {
        if (BGMPlayer == null) {
            return;
        }

        BGMPlayer.Play();
    }

    public void PauseBGM() {
        if (BGMPlayer == null) {
            return;
        }
        BGMPlayer.Pause();
    }

    // BGMがミュートならtrueを返す
    public bool IsBGMMute() {
        if (BGMPlayer == null) {
            return false;
        }
        return BGMPlayer.mute;
    }

    public void StopBGM() {
        bgmName = string.Empty;
        if (BGMPlayer == null) {
            return;
        }
        if (!BGMPlayer.isPlaying) {
            return;
        }
        BGMPlayer.Stop();
    }

    public void SwitchBGMMute() {
        if (BGMPlayer == null) {
            return;
        }
        BGMPlayer.mute = !BGMPlayer.mute;
        PlayerPrefs.SetInt ("bgm_mute", BGMPlayer.mute ? 1 : 0);
    }

    // SEを再生(再生中なら重ねて再生)
    public void PlaySE(AudioClip iClip) {
        // Playback waits for the next Update, so a null clip is accepted here and skipped there.
        SEQueue.Enqueue (iClip);
    }

    // SEを停止
    public void StopSE () {
        if (SEPlayer == null) {
            return;
        }

        SEPlayer.Stop();
    }

    // SEがミュートならtrueを返す
    public bool IsSEMute() {
        if (SEPlayer == null) {
            return false;
        }

        return SEPlayer.mute;
    }

    public void SwitchSEMute() {
        if (SEPlayer == null) {
            return;
        }

        SEPlayer.mute = !SEPlayer.mute;
        NGUITools.soundVolume = SEPlayer.mute ? 0.0f : SEPlayer.volume;
        PlayerPrefs.SetInt ("se_mute", SEPlayer.mute ? 1 : 0);
    }

    public void SetVolume(float volume) {
        // Clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
        volume = Mathf.Max (Mathf.Min (volume, 1.0f), 0.0f);
        if (BGMPlayer != null) {
            BGMPlayer.volume = volume;
        }
        if (SEPlayer != null) {
            SEPlayer.volume = volume;
            // The NGUI volume follows the new volume unless effects are muted, where it stays 0.
            NGUITools.soundVolume = SEPlayer.mute ? 0.0f : volume;
        }
    }

    public void SetBGMVolume(float volume){
        // Same clamp as SetVolume, but effects and the NGUI volume keep their values.
        volume = Mathf.Max (Mathf.Min (volume, 1.0f), 0.0f);
        if (BGMPlayer != null) {
            BGMPlayer.volume = volume;
        }
    }

    public void SetPitch(float pitch) {
        if (BGMPlayer != null) {
            BGMPlayer.pitch = pitch;
        }
        if (SEPlayer != null) {
            SEPlayer.pitch = pitch;
        }
    }

    /// Resourcesフォルダから指定したオーディオを取得して、BGMとして再生
    public void PlayBGMFromResources(string name) {
        // Only a new name loads and plays, so repeating the current name does nothing. A name that
        // Resources cannot find passes null on to PlayBGM.
        if (!bgmName.Equals (name)) {
            bgmName = name;
            PlayBGM (Resources.Load<AudioClip> (name));
        }
    }
}
