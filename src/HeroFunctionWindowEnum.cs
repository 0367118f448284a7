/// <summary>
/// Window the partner's treasure view opens at once (second value of its parameter list).
/// </summary>
public enum HeroFunctionWindowEnum
{
    treasure_info = 0,
    treasure_refine = 1,
}
