using System.Collections;
using Assets.Scripts.LeagueBattle.Event;
using Packet;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle
{
    /// <summary>
    /// Test scene helper: its presence puts BaseApp in test mode. It logs in to server_ip through
    /// a TestNetworkModule and then tells its listeners (the model) that the scene can start.
    /// </summary>
    public class TestLogin : BaseComponet
    {
        public string server_ip;
        public int port = 8888;
        public string account;
        public TestNetworkModule networkModule;

        IEnumerator Start()
        {
            // Waits a frame so the model's Start has joined this object's listeners.
            yield return null;
            if (string.IsNullOrEmpty(server_ip))
            {
                notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.OK));
                yield break;
            }
            networkModule = gameObject.AddComponent<TestNetworkModule>();
            networkModule.init();
            networkModule.Connect(server_ip, port, ConnectFinish);
        }

        void ConnectFinish(bool connected)
        {
            if (!connected)
            {
                notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.Fail));
                return;
            }
            LoginPacket loginPacket = new LoginPacket();
            loginPacket.openId = account;
            loginPacket.token = "null";
            loginPacket.languages = Config.i18n.ToString();
            networkModule.AddPacketHandler<LoginPacketRes>(OnLoginPacketRes, 1);
            networkModule.SendPacket(loginPacket, true);
        }

        void OnLoginPacketRes(LoginPacketRes packet)
        {
            if (packet.errorCode == 0)
                notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.OK));
            else
                notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.Fail));
        }
    }
}
