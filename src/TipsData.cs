/// <summary>
/// Holds a group, an IntervalData reference in date, a loadingType, image names and tip text.
/// </summary>
public class TipsData
{
	public int id;

	public int group;

	public IntervalData date;

	public int loadingType;

	public string partnerCg;

	public string tipCg;

	public string tipsDesc;
}
