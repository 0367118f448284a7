/*
 * Holds the activity hint. InitActivityHint asks the server for the player's activity list and
 * turns the hint on if any detail is finished but not yet received. Pushed hint packets can also
 * turn it on, and SetActivityHint sets it directly.
 */
using System.Linq;
using Packet;
public class ActivityService : ServiceBase, IActivityService
{
    private enum DetailType
    {
        /// <summary>
        /// 任務未完成
        /// </summary>
        Unfinished = 0,
        /// <summary>
        /// 任務可領取
        /// </summary>
        FinishNotReceive = 1,
        /// <summary>
        /// 任務已領取
        /// </summary>
        Received = 2,
    }

    public bool IsActivityStateInit { get; set; }

    /// <summary>
    /// 活動紅點
    /// </summary>
    public bool ActivityHint { get; private set; }

    public void InitActivityHint()
    {
        IsActivityStateInit = false;
        System.Action<GetActivityListPacketRes> onResponse = delegate (GetActivityListPacketRes res)
        {
            IsActivityStateInit = true;
            var data = res.playerActivityData;
            int count = 0;

            // Every detail of every activity is scanned. For example, two activities with one
            // claimable detail each give a count of 2, and the hint goes on.
            foreach (var activity in data)
            {
                foreach(var detail in activity.detail)
                {
                    if (detail.type == (int)DetailType.FinishNotReceive)
                        count++;
                }
            }
            //首次登入檢查所有活動是否有完成但是還沒領過的 有的話會有紅點
            ActivityHint = count > 0 ? true : false;           
        };

        var packet = new GetActivityListPacket();
        // The serial id comes from the stored "LocalSerialId" value, or 0 if none is stored.
        packet.serialId = TeldatiaModuleManager.playerPrefsModule.GetInt("LocalSerialId", 0, true);
        var _INetworkModule = TeldatiaModuleManager.networkModule;
        _INetworkModule.AddPacketHandler<GetActivityListPacketRes>(onResponse, 1);
        _INetworkModule.SendPacket(packet, false);
    }

    public void SetActivityHint(bool type)
    {
        ActivityHint = type;
    }

    public void CheckHintPacket(HintPacketBc packet)
    {
        if (packet.hints.Where(x => x.systemId == (long)SystemIdEnum.ACTIVITY).Count() > 0)
            ActivityHint = true;
    }
}
