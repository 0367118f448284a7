/*
 * A level range with a purify drop table, link-count rewards, two monster sprite names and a bingo
 * name.
 */
using UnityEngine;

public class InfinitePurifyData
{
    public int id;
    public int minLv;
    public int maxLv;
    public DropData purifyReward;
    public InfiniteBigonLinkRewardData[] begonLinkReward;
    public string darkMonsterSpriteName;
    public string whiteMonsterSpriteName;
    public string bingoName;
}
