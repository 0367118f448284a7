/*
 * Beginner mission contract: a settable close time, progress, time and completion checks, an init
 * packet handler and a hint broadcast handler.
 */
using System;
using Packet;

using UnityEngine;



public interface IBeginnerMissionService
{
    long BeginnerMissionCloseTime
    {
        get;
        set;
    }
    int BeginnerMissionprogress { get; }

    bool getTimeOutPace();

    DateTime getBeginnerMissionOverTime();

    /// <summary>
    /// The result comes back as an int through the callback, not as a return value.
    /// </summary>
    void SendRookieMissionOpenTimePacket(int i_progress, Action<int> i_getBeginnerMissionCallback);

    RookieMissionData getRookieMissionDataCount(int i_MissionID);

    void OnInitializePacket(RookieMissionInitPacket initPacket);

    int getBeginnerMissionprogress();

    bool getMissionIsComplete();

    void CheckHintPacket(HintPacketBc packet);

    bool CheckMissionCondition();

    bool CheckMissionFinish();
    
    bool CheckMissionFinishInTime();

    activityBannerStatus CheckButtenStatus();

    void UpdataData();

    int[] BeginMissionCount();
}
