/*
 * Keeps one TCP connection to a game server, using background threads. Connect checks the address,
 * builds the socket in CreateSocketClient and starts Connect2Server on a new thread. On success,
 * Connect2Server starts a read thread looping in Polling4Read, which takes each packet from the
 * subclass's ReadFromStream and hands it to Dispatch. SendPacket writes through WriteToStream on
 * the caller's thread, and Disconnect clears the shared socket and reader, which also ends the
 * read loop.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Com.Teldatia.Network
{
    public abstract class AbstractNetwork
    {
        /// <summary>
        /// With 1, a failed connect is tried once, then the thread pauses 2000 ms before reporting
        /// CONNECT_FAILED.
        /// </summary>
        private const int RETRY_CONNECT = 1;
        private const int RETRY_CONNECT_INTERVAL = 2000;

        protected INetworkWriter writer;
        protected INetworkReader reader;

        private TcpClient tcpClient = null;
        private Thread readThread;

        public System.Action<MsgCode> LogEvent { get; set; }

        private string ip = string.Empty;
        private int port = -1;

        /// <summary>
        /// Disconnect sets tcpClient to null, which makes this false and so ends Polling4Read's
        /// loop.
        /// </summary>
        public bool IsConnected { get { return tcpClient != null && tcpClient.Client.Connected; } }

        protected abstract int WriteToStream(INetworkWriter writer, object packet);

        protected abstract int ReadFromStream(INetworkReader reader, out object packet);

        protected AbstractNetwork()
        {
        }

        protected virtual void Connect2Server()
        {
            int retryConnectCnt = 0;

            while (retryConnectCnt < RETRY_CONNECT && !IsConnected)
            {   //重試計數小於1次且尚未連線成功
                try
                {
                    tcpClient.Connect(ip, port);
                    NetworkStream stream = tcpClient.GetStream();
                    writer = CreateWriter(stream);
                    reader = CreateReader(stream);
                }
                catch (Exception)
                {
                    retryConnectCnt++;
                    SendLogEvent(MsgCode.CONNECTION_RETRY);
                    Thread.Sleep(RETRY_CONNECT_INTERVAL);
                }
            }

            if (IsConnected)
            {   //連線成功啟用thread
                SendLogEvent(MsgCode.CONNECT_FINISH);

                try
                {
                    // The read thread starts only after writer and reader exist, since
                    // Polling4Read uses reader at once.
                    readThread = new Thread(Polling4Read);
                    readThread.Start();
                }
                catch (Exception)
                {
                    SendLogEvent(MsgCode.THREAD_CREATE_FEILED);
                }
            }
            else
            {
                // Clearing the failed socket lets a later Connect build a new one instead of only
                // logging CONNECTING.
                Disconnect();
                SendLogEvent(MsgCode.CONNECT_FAILED);
            }
        }

        private void Polling4Read()
        {
            while (IsConnected)
            {
                try
                {
                    object packet = new object();
                    ReadFromStream(reader, out packet);
                    if (packet == null)
                    {
                        // A frame that yields no packet object is reported and skipped, and
                        // reading goes on with the next frame.
                        SendLogEvent(MsgCode.PACKET_NOT_DEFINE);
                        continue;
                    }

                    Dispatch(packet);
                }
                catch (Exception)
                {
                    // Disconnect closes the reader, which makes a blocked read throw; IsClosed is
                    // already true then, so that expected failure is neither reported nor handled
                    // as a second disconnect.
                    if (!reader.IsClosed)
                    {
                        Disconnect();
                        SendLogEvent(MsgCode.STREAM_READ_ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// 連線到TCP Thread
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        public void Connect(string ip, int port)
        {
            if (!IsConnected)
            {
                if (ip.Length == 0)
                {
                    SendLogEvent(MsgCode.IP_FORMAT_ERROR);
                    return;
                }

                if (port < 0)
                {
                    SendLogEvent(MsgCode.PORT_ERROR);
                    return;
                }

                // A socket that exists but is not yet connected means an earlier call's attempt is
                // still running, so this call only reports CONNECTING.
                if (tcpClient != null)
                {
                    SendLogEvent(MsgCode.CONNECTING);
                }
                else
                {
                    // These fields must be set first, because CreateSocketClient reads them
                    // instead of taking parameters.
                    this.ip = ip;
                    this.port = port;

                    CreateSocketClient();

                    try
                    {
                        new Thread(Connect2Server).Start();
                    }
                    catch (Exception)
                    {
                        SendLogEvent(MsgCode.THREAD_CREATE_FEILED);
                    }
                }
            }
            else
            {
                SendLogEvent(MsgCode.CONNECTION_REPEAT);
            }
        }

        public void Disconnect()
        {
            // The reader is closed before the socket so Polling4Read already sees IsClosed when
            // its pending read fails.
            if (reader != null) reader.Close();

            if (tcpClient != null)
            {
                tcpClient.Close();
                tcpClient = null;
            }

            // The read thread is not joined or aborted; it leaves its loop once IsConnected turns
            // false.
            if (readThread != null) readThread = null;
        }

        public void SendPacket(object packet)
        {
            try
            {
                WriteToStream(writer, packet);
            }
            catch (Exception)
            {
                Disconnect();
                SendLogEvent(MsgCode.STREAM_WRITE_ERROR);
            }
        }

        protected virtual INetworkReader CreateReader(NetworkStream stream)
        {
            return new NetworkReader(stream);
        }

        protected virtual INetworkWriter CreateWriter(NetworkStream stream)
        {
            return new NetworkWriter(stream);
        }

        protected virtual void Dispatch(object packet)
        {
        }

        private void SendLogEvent(MsgCode msgCode)
        {
            // LogEvent is not invoked directly; the call is wrapped in a coroutine and started
            // through TeldatiaThread.
            TeldatiaThread.Start(SendLogEventRoutine(msgCode));
        }

        private IEnumerator SendLogEventRoutine(MsgCode msgCode)
        {
            if (LogEvent != null) LogEvent(msgCode);

            yield break;
        }

        public void CreateSocketClient()
        {
            string strServerIpAddress = ip;
            string strServerPort = port.ToString();
            string strIpAddress = string.Empty;
            AddressFamily addrFamily = AddressFamily.InterNetwork;

            // When getIPType yields a non-empty address string it replaces ip for the later
            // connect, and the address family it yields chooses the TcpClient's socket type.
            GetIPv6Bindings.getIPType(strServerIpAddress, strServerPort, ref strIpAddress, ref addrFamily);
            if (string.IsNullOrEmpty(strIpAddress) == false)
            {
                ip = strIpAddress;
            }

            tcpClient = new TcpClient(addrFamily);
            TeldatiaDebug.Log("Socket AddressFamily :" + addrFamily.ToString() + "ServerIp:" + strServerIpAddress);
        }
    }
}
