/// <summary>
/// Per player level: required experience, AP and friend caps, partner experience, talent points and
/// level bonus groups.
/// </summary>
public class PlayerLevelData
{
    public int level;

    public int playerExp;

    public int maxAP;

    public int maxFriend;

    public int partnerExp;

    public int getTalentPoint;

    public LevelBonusGroupData[] levelBonusGroup;
}
