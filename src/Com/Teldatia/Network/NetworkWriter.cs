/*
 * Writes primitive values to a network stream through a BinaryWriter, mirroring NetworkReader:
 * 16-, 32- and 64-bit integers go out in big-endian network order by default, and a running byte
 * count is kept for GetSize.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;

namespace Com.Teldatia.Network
{
    public class NetworkWriter : INetworkWriter
    {
        private BinaryWriter writer;
        private bool networkToHostOrder;
        private int size;

        public NetworkWriter(NetworkStream stream, bool networkToHostOrder = true)
        {
            this.writer = new BinaryWriter(stream, new UTF8Encoding());
            this.networkToHostOrder = networkToHostOrder;
        }

        public void Close()
        {
            writer.Close();
        }

        public void Write(bool value)
        {
            // A bool goes out as one byte, 1 or 0, which NetworkReader.ReadBoolean reads back.
            byte setByte = System.Convert.ToByte(value);
            size += sizeof(byte);
            writer.Write(setByte);
        }

        public void Write(byte value)
        {
            size += sizeof(byte);
            writer.Write(value);
        }

        public void Write(byte[] buffer)
        {
            // The array is written raw with no length prefix, so the reader must learn its length
            // elsewhere, as MOMNetwork's frame header supplies it.
            size += sizeof(byte) * buffer.Length;
            writer.Write(buffer);
        }

        public void Write(double value)
        {
            // Double and float values are written in BinaryWriter's little-endian layout with no
            // swap.
            size += sizeof(double);
            writer.Write(value);
        }

        public void Write(float value)
        {
            size += sizeof(float);
            writer.Write(value);
        }

        public void Write(int value)
        {
            // The swap is the same in both directions, so this also turns host order into network
            // order; on a little-endian host the value 16 goes out as bytes 00 00 00 10.
            value = networkToHostOrder ? IPAddress.NetworkToHostOrder(value) : value;
            size += sizeof(Int32);
            writer.Write(value);
        }

        public void Write(long value)
        {
            value = networkToHostOrder ? IPAddress.NetworkToHostOrder(value) : value;
            size += sizeof(Int64);
            writer.Write(value);
        }

        public void Write(sbyte value)
        {
            size += sizeof(sbyte);
            writer.Write(value);
        }

        public void Write(short value)
        {
            value = networkToHostOrder ? IPAddress.NetworkToHostOrder(value) : value;
            size += sizeof(Int16);
            writer.Write(value);
        }

        public void Write(byte[] buffer, int index, int count)
        {
            size += sizeof(byte) * count;
            writer.Write(buffer, index, count);
        }

        public long GetSize()
        {
            return size;
        }

        public BinaryWriter GetBinaryWriter()
        {
            return this.writer;
        }
    }
}
