using System.Collections;
using System.Linq;
using Packet;

/// <summary>
/// The newcomer missions' time window (RookieMissionOpenTimePacket): progress is the current
/// RookieMissionData id; opening it starts a window of its openHours from now, which
/// BeginnerMissionService keeps as the close time. The step's mission won before then completes it,
/// one won before the window opens as it opens.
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
    /// The step (its progress) whose mission was won before its close time, -1 before any.
    /// </summary>
    private int rookieMissionDone = -1;

    /// <summary>
    /// Opens the window of the current mission (again: the window already running), or of the next
    /// one once the current one has been opened; a step whose mission is won already completes then.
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
                MissionList record = data.mission == null ? null : GetMissionListRecord(data.mission.belong, false);
                if (record != null && record.progress > data.mission.progress)
                {
                    CompleteRookieMission(data.mission);
                }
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

    /// <summary>
    /// A won mission that is the current step's, before the step's close time, completes the
    /// step: its rewards come by mail, whose hint tells the client (ROOKIEMISSION) too.
    /// </summary>
    private void CompleteRookieMission(MissionData mission)
    {
        RookieMissionData data = TeldatiaModuleManager.dataModule.LoadSourceData<RookieMissionData>().FirstOrDefault(x => x.id == rookieMissionProgress);
        if (data == null || data.mission == null || data.mission.id != mission.id || rookieMissionDone == rookieMissionProgress
            || rookieMissionFinishTime == -1 || ServerNow >= rookieMissionFinishTime)
        {
            return;
        }
        rookieMissionDone = rookieMissionProgress;
        var rewards = new[] { data.item1, data.item2, data.item3, data.item4, data.item5 }
            .Zip(new[] { data.amount1, data.amount2, data.amount3, data.amount4, data.amount5 }, (item, amount) => new { item, amount })
            .Where(x => x.item != null && x.amount > 0)
            .Select(x => new MailAttachment { itemId = x.item.id, amount = x.amount });
        SendMail(MailSenderType.System, string.Empty, data.title, data.progressDescription, rewards.ToList());
    }
}
