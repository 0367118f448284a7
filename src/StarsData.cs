/// <summary>
/// Keyed by id with an allStars count. Holds integer stat values, from physicalAtk to resistant, as
/// public fields.
/// </summary>
public class StarsData
{
	public long id;

	public int allStars;

	public int physicalAtk;

	public int magicAtk;

	public int physicalDef;

	public int magicDef;

	public int cri;

	public int atkSpeed;

	public int hit;

	public int dodge;

	public int hp;

	public int sp;

	public int moveSpeed;

	public int resistant;
}
