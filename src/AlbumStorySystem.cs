/*
 * Plays every story the album service lists, one after another, then loads the album view.
 * Initialize registers this instance as the shared StorySystem.Inst and starts playback. For each
 * story it unloads all assets, waits one frame, loads that story's resources, and waits for the
 * story to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlbumStorySystem : StorySystem
{
    public override IEnumerator Initialize(object param)
    {
        StorySystem.Inst = this;

        Play();

        yield break;
    }

    protected override IEnumerator OnStart(object param)
    {
        yield break;
    }

    public void Play()
    {
        var albumService = TeldatiaModuleManager.dataModule.albumService;

        StartCoroutine(PlayStories(albumService.stories));
    }

    public IEnumerator PlayStories(MissionData[] stories)
    {
        var assetModule = TeldatiaModuleManager.assetModule;

        foreach (var story in stories)
        {
            assetModule.UnloadAll();

            yield return null;

            yield return StartCoroutine(LoadResources(story));

            yield return StartCoroutine(PlayStory());
        }

        ViewManager.LoadView("AlbumView");
    }

    protected override IEnumerator PlayStory()
    {
        SetStatus(StoryStatus.InitText);

        // Polls once per frame; the loop ends only when some other code sets storyStatus to
        // StoryEnd, so a story that never ends holds the album here.
        while(storyStatus != StoryStatus.StoryEnd)
        {
            yield return null;
        }
    }
}
