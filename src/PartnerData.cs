/// <summary>
/// One partner's configuration as public fields. It holds ids including a charId, display names,
/// and icon, model, camera, CG and Live2D asset names. Next come voice strings, initial and maximum
/// rank, and element, job, race-killer and style references with their killer add rates. It also
/// has a paraclete, a soul buff, three active skill groups, talents, crystal and slice items, an AI
/// string, three bonding groups, text fields and shield values. The twelve constants number ability
/// types 1 to 12: physical and magic attack, physical and magic defence, crit, attack speed, hit,
/// dodge, HP, SP max, move speed and resistant. PartnerRankData has one integer field for each of
/// them.
/// </summary>
public class PartnerData
{
    public long id;

    public FeatureScaleData partnerBaseGroup;

    public long charId;

    public string name;

    public string jobName;

    public string iconAtlas;

    public string icon;

    public string battleIconAtlas;

    public string battleIcon;

    public string model;

    public string battleModel;

    public string cameraAssetId;

    public string cgAssetId;

    public string live2dAssetId;

    public string cgAtlasName;

    public string cg;

    public string jobIconSprite;

    public Live2dActData[] live2dActGroup;

    public string voiceThrown;

    public string voiceCrit;

    public int initialRank;

    public int rankMax;

    public int kachaLight;

    public ElementData elementType;

    public JobData jobType;

    public RaceData raceKiller;

    public int raceKillerAddRate;

    public StyleData style;

    public StyleData styleKiller;

    public int styleKillerAddRate;

    public int changeCoolDown;

    public ParacleteData paraclete;

    public BuffData soulBuffID;

    public SkillData[] activeSkillGroup1;

    public SkillData[] activeSkillGroup2;

    public SkillData[] activeSkillGroup3;

    public TalentData[] talent;

    public TalentData[] talentType;

    public ItemData partnerCrystal;

    public ItemData sliceItem;

    public string ai;

    public BondingData[] bondingGroup1;

    public BondingData[] bondingGroup2;

    public BondingData[] bondingGroup3;

    public string chessRange;

    public string intro;

    public string position;

    public string characterVoice;

    public string infoDetail;

    public int shieldValue;

    public int shieldRecoverValue;

    public float shieldRecoverSpeed;

    /// <summary>
    /// Ability types as PartnerService.GetPartnerAbilityTypeName takes them, in the order of the
    /// ability columns.
    /// </summary>
    public const int PHYSICAL_ATK = 1;
    public const int MAGIC_ATK = 2;
    public const int PHYSICAL_DEF = 3;
    public const int MAGIC_DEF = 4;
    public const int CRI = 5;
    public const int ATK_SPEED = 6;
    public const int HIT = 7;
    public const int DODGE = 8;
    public const int HP = 9;
    public const int SP_MAX = 10;
    public const int MOVE_SPEED = 11;
    public const int RESISTANT = 12;
}
