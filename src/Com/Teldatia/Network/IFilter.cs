namespace Com.Teldatia.Network
{
    /// <summary>
    /// Decides whether a Dispatcher hook takes a packet. Key names the hook for Dispatcher.Remove.
    /// </summary>
    public interface IFilter
    {
        string Key { get; }

        bool DoFilter(object obj);
    }
}
