using System.Collections;
using System.Linq;
using Packet;

/// <summary>
/// The newcomer missions' time window (RookieMissionOpenTimePacket): progress is the current
/// RookieMissionData id; opening it starts a window of its openHours from now, which
/// BeginnerMissionService keeps as the close time.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The progress is not the account's current mission or the next one, or has no mission row.
    /// </summary>
    private const int ROOKIE_MISSION_ERROR_WRONG_PROGRESS = -1;

    private int rookieMissionProgress = 1;

    /// <summary>
    /// Server time the current mission's window ends, -1 while it is not opened.
    /// </summary>
    private long rookieMissionFinishTime = -1;

    /// <summary>
    /// Opens the window of the current mission (again: the window already running), or of the next
    /// one once the current one has been opened.
    /// </summary>
    private IEnumerator OnRookieMissionOpenTimePacket(RookieMissionOpenTimePacket packet)
    {
        RookieMissionOpenTimePacketRes resPacket = new RookieMissionOpenTimePacketRes();
        bool next = packet.progress == rookieMissionProgress + 1 && rookieMissionFinishTime != -1;
        RookieMissionData data = TeldatiaModuleManager.dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == packet.progress);
        if (data != null && (packet.progress == rookieMissionProgress || next))
        {
            if (next || rookieMissionFinishTime == -1)
            {
                rookieMissionProgress = packet.progress;
                rookieMissionFinishTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now.AddHours(data.openHours));
            }
        }
        else
        {
            resPacket.errorCode = ROOKIE_MISSION_ERROR_WRONG_PROGRESS;
        }
        resPacket.newProgress = rookieMissionProgress;
        resPacket.finishTime = rookieMissionFinishTime;

        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
