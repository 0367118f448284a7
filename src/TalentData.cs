/// <summary>
/// One talent row, placed by the integers location, preLocation1 and preLocation2. Its stat values
/// are integers except atkSpeed and moveSpeed, which are floats. skillSPPlus, skillRatePlus,
/// duration, value, triggerChance and buffId are strings, each next to an integer field named with
/// LevelUpType. requirementLevel and powerLevel are strings too, so code that needs numbers from
/// any of these must parse them.
/// </summary>
public class TalentData
{
	public long id;

	public int location;

	public int preLocation1;

	public int preLocation2;

	public int locationType;

	public int talentClass;

	public int defaultOpen;

	public int talentType;

	public int charId;

	public int rank;

	public string requirementLevel;

	public string powerLevel;

	public string name;

	public string description;

	public string atlasName;

	public string spriteName;

	public int physicalAtk;

	public int magicAtk;

	public int physicalDef;

	public int magicDef;

	public int cri;

	public float atkSpeed;

	public int hit;

	public int dodge;

	public int hp;

	public int sp;

	public float moveSpeed;

	public int resistant;

	public int skillGroupOn;

	public int skillGroupSetting;

	public int skillSPPlusLevelUpType;

	public string skillSPPlus;

	public int skillRatePlusLevelUpType;

	public string skillRatePlus;

	public int rateEffectTarget;

	public int durationLevelUpType;

	public string duration;

	public int triggerCond;

	public int logic;

	public int valueLevelUpType;

	public string value;

	public int unit;

	public int triggerChanceLevelUpType;

	public string triggerChance;

	public int target;

	public int buffIdLevelUpType;

	public string buffId;
}
