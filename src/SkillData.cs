/// <summary>
/// Holds one skill row as public fields. nextSkill links to another SkillData, and buffDataID holds
/// a BuffData object rather than a number.
/// </summary>
public class SkillData
{
	public long id;

	public int group;

	public int level;

	public string name;

	public string animator;

	public string skillAssets;

	public SkillData nextSkill;

	public string description;

	public string effectIntro;

	public string skillIconAtlas;

	public string icon;

	public int attackType;

	public int percentValue;

	public int finalHitDamge;

	public int skillTarget;

	public int skillTrigger;

	public BuffData buffDataID;

	public int triggerBuffPr;

	public int target;

	public int spCost;

	public int hits;
}
