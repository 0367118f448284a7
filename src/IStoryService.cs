/*
 * Holds a settable MissionData and fetches a story's StoryData array by ID through a callback.
 */
using Packet;

public interface IStoryService
{
    MissionData MissionData { get; set; }
    void GetStory(long storyId, System.Action<StoryData[]> callback);
}
