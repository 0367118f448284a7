/// <summary>
/// Gem categories, where Other sits at -1, below the zero-based three.
/// </summary>
public enum GemNumericalType
{
    Other = -1,
    AtkGem = 0,
    DefGem = 1,
    SupGem = 2,
}
