/*
 * Activity hint contract, with a hint flag that is initialised, set directly or updated from a
 * HintPacketBc broadcast.
 */
using Packet;

public interface IActivityService
{
    bool IsActivityStateInit { get; }

    bool ActivityHint { get; }

    void InitActivityHint();

    void SetActivityHint(bool type);

    void CheckHintPacket(HintPacketBc packet);
}
