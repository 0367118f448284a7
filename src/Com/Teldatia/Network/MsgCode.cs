namespace Com.Teldatia.Network
{
    /// <summary>
    /// Connection and stream events that AbstractNetwork reports through LogEvent.
    /// </summary>
    public enum MsgCode
    {
        CONNECTING,
        CONNECT_FINISH,
        CONNECT_FAILED,
        CONNECTION_RETRY,
        CONNECTION_REPEAT,
        IP_FORMAT_ERROR,
        PORT_ERROR,
        PACKET_NOT_DEFINE,
        STREAM_READ_ERROR,
        STREAM_WRITE_ERROR,
        THREAD_CREATE_FEILED
    }
}
