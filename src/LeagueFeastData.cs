/*
 * A named feast for a league level, with five recover amounts and an open value.
 */
using UnityEngine;

public class LeagueFeastData
{
    public long id;
    public LeagueLevelData level;
    public string feastName;
    public int apRecover;
    public int bpRecover;
    public int ipRecover;
    public int cpRecover;
    public int lpRecover;
    public int feastOpen;
}
