/// <summary>
/// Holds a description plus the integers type, logic, conditionType and conditionValue.
/// </summary>
public class ThreeStarRuleData
{
	public long id;

	public string description;

	public int type;

	public int logic;

	public int conditionType;

	public int conditionValue;
}
