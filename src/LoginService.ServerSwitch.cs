/// <summary>
/// The rest of LoginService: the cross-server switch.
/// </summary>
public partial class LoginService
{
    /// <summary>
    /// Asks the game server where the system's battle server is, keeps the address, then switches the
    /// connection to it; SwitchServerFinishedCallback gets the switch result (0 on success).
    /// </summary>
    private void GetSystemIdEnumIpAndPort(SystemIdEnum systemId)
    {
        NetworkModule network = TeldatiaModuleManager.networkModule as NetworkModule;
        network.GetBattleServerInfo((string ip, int port) =>
        {
            otherServerIp = ip;
            otherServerPort = port;
            network.SwitchServer(ip, port, SwitchServerFinishedCallback);
        });
    }
}
