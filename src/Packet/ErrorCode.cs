namespace Packet
{
    /// <summary>
    /// The errorCode of a reply packet. Packets carry it as an int; this struct names the codes
    /// that the client tests and converts to and from int, so a reply's code can be compared,
    /// cast or switched on by these names. 0 is success under each of the names callers use.
    /// </summary>
    public struct ErrorCode
    {
        public const int Success = 0;
        public const int SUCCESS = 0;
        public const int NO_ERROR = 0;
        public const int Ok = 0;
        public const int OK = 0;

        /// <summary>The login server was rolled back; the client wipes its mail cache.</summary>
        public const int ServerBacktracking = -10001;

        /// <summary>The account is banned; the client disconnects.</summary>
        public const int BannedPlayer = -10002;

        public const int Partner_NoHaveTreasureSId = -100601;
        public const int Partner_SameTreasureExclusive = -100602;

        public const int REFERRER_CODE_NOT_EXIST = NetworkErrorCode.REFERRER_CODE_NOT_EXIST;
        public const int INVITED_MYSELF_MY_OWN = NetworkErrorCode.INVITED_MYSELF_MY_OWN;

        private readonly int value;

        public ErrorCode(int value)
        {
            this.value = value;
        }

        public static implicit operator int(ErrorCode code)
        {
            return code.value;
        }

        public static implicit operator ErrorCode(int value)
        {
            return new ErrorCode(value);
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
