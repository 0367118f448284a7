using System.Collections;
using Packet;

/// <summary>
/// The achievement lists. The server keeps no achievement progress: as GetAchievementStatePacket
/// answers every state 0, a list holds no achievement reached or claimed yet.
/// </summary>
public partial class VirtualServer : INetwork
{
    IEnumerator OnGetAchievementListPacket(GetAchievementListPacket packet)
    {
        var resPacket = new GetAchievementListPacketRes()
        {
            todayEnterTimes = 1
        };
        yield return new UnityEngine.WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
