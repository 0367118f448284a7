/// <summary>
/// Marks the link module.
/// </summary>
public interface ILinkModule
{
}
