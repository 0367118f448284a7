/*
 * Reads primitive values from a network stream through a BinaryReader, turning 16-, 32- and 64-bit
 * integers from big-endian network order to host order unless the constructor turns that off, and
 * keeps a running byte count. AbstractNetwork checks IsClosed to tell a deliberate Disconnect from
 * a failed read.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace Com.Teldatia.Network
{
    public class NetworkReader : INetworkReader
    {
        private BinaryReader reader;
        /// <summary>
        /// Running total for GetSize; each method adds the size it asked for, so Read and ReadBytes
        /// add count even when fewer bytes come back.
        /// </summary>
        private long size;
        private bool networkToHostOrder;

        public bool IsClosed { get; private set; }

        public NetworkReader(NetworkStream stream, bool networkToHostOrder = true)
        {
            this.reader = new BinaryReader(stream);
            this.networkToHostOrder = networkToHostOrder;
        }

        public void Close()
        {
            // Set before the stream closes so a read blocked on another thread, failing because of
            // this close, already sees IsClosed as true.
            IsClosed = true;
            this.reader.Close();
        }

        public int Read(byte[] buffer, int index, int count)
        {
            int rst = reader.Read(buffer, index, count);
            size += sizeof(byte) * count;
            return rst;
        }

        public bool ReadBoolean()
        {
            // Only the byte 1 reads as true; 0 and every other value read as false.
            bool rst = reader.ReadByte() == 1;
            size += sizeof(byte);
            return rst;
        }

        public byte ReadByte()
        {
            byte rst = reader.ReadByte();
            size += sizeof(byte);
            return rst;
        }

        public byte[] ReadBytes(int count)
        {
            byte[] rst = reader.ReadBytes(count);
            size += sizeof(byte) * count;
            return rst;
        }

        public double ReadDouble()
        {
            // Double and Single values are never byte-swapped; they keep BinaryReader's
            // little-endian layout whatever networkToHostOrder says.
            double rst = reader.ReadDouble();
            size += sizeof(double);
            return rst;
        }

        public short ReadInt16()
        {
            short rst = networkToHostOrder ? IPAddress.NetworkToHostOrder(reader.ReadInt16()) : reader.ReadInt16();
            size += sizeof(Int16);
            return rst;
        }

        public int ReadInt32()
        {
            int rst = networkToHostOrder ? IPAddress.NetworkToHostOrder(reader.ReadInt32()) : reader.ReadInt32();
            size += sizeof(Int32);
            return rst;
        }

        public long ReadInt64()
        {
            long rst = networkToHostOrder ? IPAddress.NetworkToHostOrder(reader.ReadInt64()) : reader.ReadInt64();
            size += sizeof(Int64);
            return rst;
        }

        public sbyte ReadSByte()
        {
            sbyte rst = reader.ReadSByte();
            size += sizeof(sbyte);
            return rst;
        }

        public float ReadSingle()
        {
            float rst = reader.ReadSingle();
            size += sizeof(float);
            return rst;
        }

        public long GetSize()
        {
            return this.size;
        }

        public BinaryReader GetBinaryReader()
        {
            return this.reader;
        }
    }
}
