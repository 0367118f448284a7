using System.IO;

namespace Com.Teldatia.Network
{
    /// <summary>
    /// Reads the frames of a connection. NetworkReader implements it over the socket stream.
    /// </summary>
    public interface INetworkReader
    {
        bool IsClosed { get; }

        void Close();

        int Read(byte[] buffer, int index, int count);

        bool ReadBoolean();

        byte ReadByte();

        byte[] ReadBytes(int count);

        double ReadDouble();

        short ReadInt16();

        int ReadInt32();

        long ReadInt64();

        sbyte ReadSByte();

        float ReadSingle();

        long GetSize();

        BinaryReader GetBinaryReader();
    }
}
