/// <summary>
/// The services of the data module that callers reach through the interface.
/// </summary>
public interface IDataModule
{
    ITalentService talentService { get; }
}
