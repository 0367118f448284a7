/// <summary>
/// One suit row for a group and equipCount. It holds two BuffData references, the integer trigger
/// fields triggerCond, logic, value, unit, triggerChance and target, integer stat values and a
/// buffDescription string.
/// </summary>
public class SuitData
{
	public int group;

	public string name;

	public int equipCount;

	public BuffData suitBuff1;

	public BuffData suitBuff2;

	public int triggerCond;

	public int logic;

	public int value;

	public int unit;

	public int triggerChance;

	public int target;

	public int physicalAtk;

	public int magicAtk;

	public int physicalDef;

	public int magicDef;

	public int cri;

	public int atkSpeed;

	public int hit;

	public int dodge;

	public int hp;

	public int spMax;

	public int moveSpeed;

	public int resistant;

	public string buffDescription;
}
