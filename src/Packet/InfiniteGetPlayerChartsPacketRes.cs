/*
 * Defines a protobuf-net message with a repeated ChartsPlayerInfo field, a required int errorCode
 * and an optional InfinitePlayerInfo. The field numbers, not the names, identify each field on the
 * wire.
 */
namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InfiniteGetPlayerChartsPacketRes")]
    public class InfiniteGetPlayerChartsPacketRes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and exposed without a setter, so protobuf-net decodes field 1 by appending to
        /// this existing list. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> _chartsPlayerInfos = new global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo>();
        private int _errorCode;
        private global::Packet.InfinitePlayerInfo _playerInfo = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"chartsPlayerInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.ChartsPlayerInfo> chartsPlayerInfos
        {
            get { return _chartsPlayerInfos; }
        }

        /// <summary>
        /// IsRequired makes errorCode be written even when it is zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// A null playerInfo equals the declared default and is skipped when writing, so a reader
        /// sees null when field 3 is absent.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"playerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.InfinitePlayerInfo playerInfo
        {
            get { return _playerInfo; }
            set { _playerInfo = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
