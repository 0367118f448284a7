/// <summary>
/// For a group and rank, holds integer trigger fields, a description, and a BuffData reference in
/// buffId.
/// </summary>
public class TreasureBuffGroupData
{
	public long group;

	public int rank;

	public string description;

	public int triggerCond;

	public int logic;

	public int value;

	public int unit;

	public int triggerChance;

	public int target;

	public BuffData buffId;
}
