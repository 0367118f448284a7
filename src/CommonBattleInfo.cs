/*
 * Bundles a battle type with an untyped parameter; the constructor leaves team unset for callers
 * to fill.
 */
using UnityEngine;
using Packet;

public class CommonBattleInfo
{
    public Partner[] team;
    public CommonBattleType commonBattleType;
    public object param;
    public CommonBattleInfo(CommonBattleType _commonBattleType, object _param)
    {
        this.commonBattleType = _commonBattleType;
        this.param = _param;
    }
}
