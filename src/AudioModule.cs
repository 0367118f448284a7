/*
 * All sound goes through two AudioSources that CreatePlayers makes on first need, so every public
 * call first makes sure they exist. Clips named by asset id are loaded by coroutines on
 * TeldatiaThread and played when loading ends; a failed or empty load plays nothing. Initialize
 * also preloads three interface clips for other code to read.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays background music on one looping AudioSource and sound effects on another, with clips loaded
/// by asset id through the asset module. The mute switches are kept in PlayerPrefs
/// (Constants.Key.BGM_MUTE / SE_MUTE) so they hold across runs.
/// </summary>
public class AudioModule : TeldatiaModule, IAudioModule
{
    private AudioSource bgmPlayer;
    private AudioSource sePlayer;

    private AudioClip _se_ui_01;
    private AudioClip _se_ui_02;
    private AudioClip _se_ui_03;

    public AudioClip se_ui_01 { get { return _se_ui_01; } }
    public AudioClip se_ui_02 { get { return _se_ui_02; } }
    public AudioClip se_ui_03 { get { return _se_ui_03; } }

    public override IEnumerator Initialize()
    {
        CreatePlayers();

        IAssetModule assetModule = TeldatiaModuleManager.assetModule;
        if (assetModule != null)
        {
            yield return StartCoroutine(assetModule.LoadAsset<AudioClip>("se_ui_01", x => _se_ui_01 = x));
            yield return StartCoroutine(assetModule.LoadAsset<AudioClip>("se_ui_02", x => _se_ui_02 = x));
            yield return StartCoroutine(assetModule.LoadAsset<AudioClip>("se_ui_03", x => _se_ui_03 = x));
        }
    }

    private void CreatePlayers()
    {
        // The players are made only once and later calls return here. Mute states are therefore
        // read from PlayerPrefs only at creation, and after that the switch methods keep them in
        // step.
        if (bgmPlayer != null)
        {
            return;
        }

        bgmPlayer = new GameObject("BGM").AddComponent<AudioSource>();
        bgmPlayer.transform.parent = transform;
        bgmPlayer.playOnAwake = false;
        // Music loops by default; each PlayBGM call sets this again.
        bgmPlayer.loop = true;
        bgmPlayer.mute = IsBGMMute();

        sePlayer = new GameObject("SE").AddComponent<AudioSource>();
        sePlayer.transform.parent = transform;
        sePlayer.playOnAwake = false;
        sePlayer.mute = IsSEMute();
    }

    public void PlayBGM(AudioClip clip, bool playOneShot = false)
    {
        CreatePlayers();
        if (clip == null)
        {
            return;
        }

        // The same music already playing is left running instead of starting over.
        if (bgmPlayer.clip == clip && bgmPlayer.isPlaying)
        {
            // Only the loop flag follows the new call. For example, the same clip requested with
            // playOneShot true keeps playing but stops at its end.
            bgmPlayer.loop = !playOneShot;
            return;
        }

        bgmPlayer.Stop();
        bgmPlayer.clip = clip;
        bgmPlayer.loop = !playOneShot;
        bgmPlayer.Play();
    }

    public void PlayBGM(string assetID, bool playOneShot = false)
    {
        // Returns at once, and the music changes only after the clip finishes loading. If two
        // calls come close together, whichever load ends last plays.
        TeldatiaThread.Start(PlayBGMRoutine(assetID, playOneShot));
    }

    public IEnumerator PlayBGMRoutine(string assetID, bool playOneShot = false)
    {
        AudioClip clip = null;
        yield return TeldatiaThread.inst.StartCoroutine(LoadClip(assetID, x => clip = x));
        PlayBGM(clip, playOneShot);
    }

    public void PauseBGM()
    {
        CreatePlayers();
        bgmPlayer.Pause();
    }

    public void StopBGM()
    {
        CreatePlayers();
        bgmPlayer.Stop();
    }

    public void PlayBGM()
    {
        CreatePlayers();
        // Starts the held clip only when one was set and it is not already playing.
        if (bgmPlayer.clip != null && !bgmPlayer.isPlaying)
        {
            bgmPlayer.Play();
        }
    }

    public void PlaySE(AudioClip clip)
    {
        CreatePlayers();
        if (clip == null)
        {
            return;
        }
        sePlayer.PlayOneShot(clip);
    }

    public void PlaySE(string assetID)
    {
        // The load's callback is PlaySE itself, so a null result from LoadClip is dropped there.
        TeldatiaThread.Start(LoadClip(assetID, PlaySE));
    }

    public void SetVolume(float volume)
    {
        // Sets the global listener volume, which scales music and effects together, unlike
        // SetBGMVolume.
        AudioListener.volume = volume;
    }

    public void SetBGMVolume(float volume)
    {
        CreatePlayers();
        bgmPlayer.volume = volume;
    }

    public bool IsBGMMute()
    {
        // A stored 1 means muted. A missing key reads as 0, so sound is on until the player
        // switches it off.
        return PlayerPrefs.GetInt(Constants.Key.BGM_MUTE, 0) == 1;
    }

    public bool IsSEMute()
    {
        return PlayerPrefs.GetInt(Constants.Key.SE_MUTE, 0) == 1;
    }

    public void SetPitch(float pitch)
    {
        CreatePlayers();
        bgmPlayer.pitch = pitch;
        sePlayer.pitch = pitch;
    }

    public void StopSE()
    {
        CreatePlayers();
        sePlayer.Stop();
    }

    public AudioSource GetSEPlayer()
    {
        CreatePlayers();
        return sePlayer;
    }

    public void SwitchBGMMute()
    {
        CreatePlayers();
        // Toggles from the stored value and saves it at once so it survives a restart, then
        // applies it to the player.
        bool mute = !IsBGMMute();
        PlayerPrefs.SetInt(Constants.Key.BGM_MUTE, mute ? 1 : 0);
        PlayerPrefs.Save();
        bgmPlayer.mute = mute;
    }

    public void SwitchSEMute()
    {
        CreatePlayers();
        bool mute = !IsSEMute();
        PlayerPrefs.SetInt(Constants.Key.SE_MUTE, mute ? 1 : 0);
        PlayerPrefs.Save();
        sePlayer.mute = mute;
    }

    private IEnumerator LoadClip(string assetID, System.Action<AudioClip> endFunc)
    {
        IAssetModule assetModule = TeldatiaModuleManager.assetModule;
        if (assetModule == null || string.IsNullOrEmpty(assetID))
        {
            // The callback is called with null rather than skipped, so callers always get an
            // answer.
            endFunc(null);
            yield break;
        }
        yield return TeldatiaThread.inst.StartCoroutine(assetModule.LoadAsset<AudioClip>(assetID, endFunc));
    }
}
