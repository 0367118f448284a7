/*
 * Plays story audio from each StoryData row on three channels: background music, scene sound
 * effects and the character voice. A field that StorySystem.IsFieldNull reports as empty, or the
 * stop mark "F", stops that channel; any other value is played by name. currentBg keeps an already
 * playing music track from restarting. The voice clip loads through a coroutine on
 * StorySystem.Inst, and its AudioSource is added to the character manager's object on first use
 * and reused after that.
 */
using UnityEngine;

public class StoryAudioManager
{
    private const string STOP_MARK = "F";
    private string currentBg;
    public AudioSource CharAudio { get; private set; }

    public StoryAudioManager()
    {
        currentBg = string.Empty;
        StorySystem.Log("StoryAudioManager()：建立StoryAudioManager結束！");
    }

    public void PlayBg(StoryData storyData)
    {
        if (StorySystem.IsFieldNull(storyData.music) || storyData.music.Equals(STOP_MARK))
        {
            TeldatiaModuleManager.audioMoule.StopBGM();
            currentBg = string.Empty;
        }
        else
        {
            // The same track keeps playing uninterrupted; currentBg is cleared on every stop, so
            // the same name plays again afterwards.
            if (currentBg.Equals(storyData.music)) return;
            TeldatiaModuleManager.audioMoule.PlayBGM(storyData.music);
            currentBg = storyData.music;
        }
    }

    public void PlayScene(StoryData storyData)
    {
        if (StorySystem.IsFieldNull(storyData.sceneSound) || storyData.sceneSound.Equals(STOP_MARK))
        {
            TeldatiaModuleManager.audioMoule.StopSE();
        }
        else
        {
            TeldatiaModuleManager.audioMoule.PlaySE(storyData.sceneSound);
        }
    }

    public void PlayChar(StoryData storyData)
    {
        if (StorySystem.IsFieldNull(storyData.charSound) || storyData.charSound.Equals(STOP_MARK))
        {
            if (CharAudio != null)
            {
                CharAudio.clip = null;
                CharAudio.Stop();
            }
        }
        else
        {
            // While sound effects are muted the voice is not even loaded, so a voice already
            // playing keeps its clip.
            if (SoundManager.Inst.IsSEMute())
            {
                return;
            }
            StorySystem.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<AudioClip>(storyData.charSound, (AudioClip clip) =>
            {
                // A clip that fails to load leaves the current voice and speaker unchanged.
                if (clip == null) return;
                if (CharAudio == null)
                {
                    CharAudio = StorySystem.Inst.StoryCharManager.gameObject.AddComponent<AudioSource>();
                }
                CharAudio.clip = clip;
                CharAudio.loop = false;
                CharAudio.Play();

                // The speaker is marked only once the voice actually starts.
                StorySystem.Inst.StoryCharManager.SetSpeaker();
            }));
        }
    }

    public void StopAllAudio()
    {
        TeldatiaModuleManager.audioMoule.StopBGM();
        currentBg = string.Empty;

        TeldatiaModuleManager.audioMoule.StopSE();

        if (CharAudio != null)
        {
            CharAudio.clip = null;
            CharAudio.Stop();
        }
    }
}
