/*
 * Defines a protobuf-net message of five required fields: goodId, version, confirmTransactions,
 * billingData and activityId at tags 1 to 5. The properties are declared out of tag order, but
 * protobuf-net serializes by tag number, so moving a property within the class does not change the
 * bytes while changing a tag number does. The two string fields are written as length-prefixed
 * UTF-8.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashBuyPacket")]
    [Serializable]
    public class CashBuyPacket : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unlike the property order below, the field declarations follow tags 1 to 5.
        /// </summary>
        private int _goodId;
        private int _version;
        private string _confirmTransactions;
        private string _billingData;
        private int _activityId;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Tag 1, a varint-encoded int.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="goodId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int goodId
        {
            get
            {
                return this._goodId;
            }
            set
            {
                this._goodId = value;
            }
        }

        /// <summary>
        /// Tag 5 is declared second in the class, but its wire position is last because
        /// protobuf-net writes members in ascending tag order.
        /// </summary>
        [ProtoBuf.ProtoMember(5, IsRequired=true, Name="activityId", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int activityId
        {
            get
            {
                return this._activityId;
            }
            set
            {
                this._activityId = value;
            }
        }

        /// <summary>
        /// String payload written as-is with a length prefix; this class does not parse or check
        /// its contents.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired=true, Name="billingData", DataFormat=ProtoBuf.DataFormat.Default)]
        public string billingData
        {
            get
            {
                return this._billingData;
            }
            set
            {
                this._billingData = value;
            }
        }

        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="confirmTransactions", DataFormat=ProtoBuf.DataFormat.Default)]
        public string confirmTransactions
        {
            get
            {
                return this._confirmTransactions;
            }
            set
            {
                this._confirmTransactions = value;
            }
        }

        /// <summary>
        /// Tag 2 and required, so a version of 0 is still sent.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="version", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <summary>
        /// Lazily created store for tags not declared here.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
