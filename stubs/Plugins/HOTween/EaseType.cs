// Stand-in for HOTween (Holoville.HOTween): the ease curves that src passes to TweenParms.Ease.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInQuart,
		EaseOutBack
	}
}
