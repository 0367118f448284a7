/// <summary>
/// The guild battle map's screen (prefab LeagueBattleView): a View whose root carries the league battle's parts,
/// BaseApp with its LeagueBattleModel and LeagueBattleControl, and the LeagueBattleView of its buttons.
/// </summary>
public class LeagueBattleViewTop : View
{
}
