/*
 * Keeps the current mission data and looks up story entries by id, passing them to an optional
 * callback.
 */
using System;
public class StoryService : ServiceBase, IStoryService {
    public StoryService() {
    }

    public MissionData MissionData { 
        get; 
        set; 
    }

    public void GetStory(long storyId, Action<StoryData[]> callback) {
        StoryData[] storyDatas = TeldatiaStoryBundle.FindStoryRoutine(storyId);
        if(callback != null) callback(storyDatas);
    }
}
