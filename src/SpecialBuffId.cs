/// <summary>
/// Names ten reserved buff ids, 9990 through 9999, so code can refer to them by constant.
/// </summary>
public class SpecialBuffId
{
	public const int HolyWaterBuff = 9999;
	public const int DirtyWaterBuff = 9998;
	public const int EvilStateBuff = 9997;
	public const int RemoveInvincibleBuff = 9996;
	public const int InvincibleBuff = 9995;
	public const int ConfusionBuff = 9994;
	public const int RankPointAddBuff = 9993;
	public const int InfiniteEvilStateBuff = 9992;
	public const int FeverTimeBuff = 9991;
	public const int ChangeHeroInvincibleBuff = 9990;
}
