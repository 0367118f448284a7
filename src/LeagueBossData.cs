/*
 * A league-level mission with its name and its buy and open values.
 */
using UnityEngine;

public class LeagueBossData
{
    public long id;
    public LeagueLevelData level;
    public MissionData missionID;
    public string missionName;
    public int missionBuy;
    public int missionOpen;
}
