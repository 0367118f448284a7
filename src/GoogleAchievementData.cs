/*
 * An achievement id string for each of two platforms, with a score.
 */
using UnityEngine;

public class GoogleAchievementData
{
    public long id;
    public string googleId;
    public string iosId;
    public int score;
}
