/// <summary>
/// Lifecycle contract of Initialize, Start, Stop and OnDestroy, all parameterless and void.
/// </summary>
public interface IServiceBase
{
    void Initialize();

    void OnDestroy();

    void Start();

    void Stop();
}
