namespace Packet
{
    /// <summary>
    /// Error codes that replies carry in their int errorCode field. Constants, so that a switch on
    /// errorCode can name them in its case labels.
    /// </summary>
    public static class ErrorCodes
    {
        public const int Ok = 0;
    }
}
