/// <summary>
/// Gives each service its DataModule reference and empty lifecycle hooks that subclasses may
/// override.
/// </summary>
public abstract class ServiceBase
{
	public DataModule dataModule
	{
		get;
		set;
	}

	public virtual void Initialize()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Stop()
	{
	}

	public virtual void OnLoginSelectServer()
	{
	}

	public virtual void OnReorganizeFinished()
	{
	}
}
