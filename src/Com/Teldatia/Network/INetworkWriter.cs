using System.IO;

namespace Com.Teldatia.Network
{
    /// <summary>
    /// Writes the frames of a connection. NetworkWriter implements it over the socket stream.
    /// </summary>
    public interface INetworkWriter
    {
        void Close();

        void Write(bool value);

        void Write(byte value);

        void Write(byte[] buffer);

        void Write(double value);

        void Write(float value);

        void Write(int value);

        void Write(long value);

        void Write(sbyte value);

        void Write(short value);

        void Write(byte[] buffer, int index, int count);

        long GetSize();

        BinaryWriter GetBinaryWriter();
    }
}
