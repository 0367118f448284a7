/// <summary>
/// Marks the social sign-in module (Google Play Games, Facebook, Game Center).
/// </summary>
public interface ISocialModule
{
}
