/*
 * Holds the mission list attached to the fetters story button.
 */
using UnityEngine;

public class AlbumStoryBtn : MonoBehaviour
{
    public MissionListData missionListData;
}
