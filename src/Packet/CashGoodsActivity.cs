/*
 * Defines a protobuf-net message of five required fields: activityType, two 64-bit times,
 * activityRate and activityId, at tags 1 to 5. It is the element type of
 * CashGetGoodsListPacketRes.cashGoodsActivity. The class stores the start and end times as given,
 * without checking that the start comes before the end or converting their units.
 */
namespace Packet
{
    using System;

    [ProtoBuf.ProtoContract(Name="CashGoodsActivity")]
    [Serializable]
    public class CashGoodsActivity : ProtoBuf.IExtensible
    {
        private int _activityType;
        /// <summary>
        /// The two times are longs, so they can carry values wider than 32 bits; this class does
        /// not fix their unit.
        /// </summary>
        private long _activityStartTime;
        private long _activityEndTime;
        private int _activityRate;
        private int _activityId;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Shares its name and tag number, 5, with activityId in CashBuyPacket.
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
        /// Required int at tag 4; the class does no rate arithmetic of its own.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired=true, Name="activityRate", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int activityRate
        {
            get
            {
                return this._activityRate;
            }
            set
            {
                this._activityRate = value;
            }
        }

        /// <summary>
        /// Tag 3 is the end and tag 2 the start, so swapping the tags would swap the values the
        /// receiver reads.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired=true, Name="activityEndTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long activityEndTime
        {
            get
            {
                return this._activityEndTime;
            }
            set
            {
                this._activityEndTime = value;
            }
        }

        [ProtoBuf.ProtoMember(2, IsRequired=true, Name="activityStartTime", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public long activityStartTime
        {
            get
            {
                return this._activityStartTime;
            }
            set
            {
                this._activityStartTime = value;
            }
        }

        [ProtoBuf.ProtoMember(1, IsRequired=true, Name="activityType", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
        public int activityType
        {
            get
            {
                return this._activityType;
            }
            set
            {
                this._activityType = value;
            }
        }

        /// <summary>
        /// Holds tags not declared here, in a store created on demand.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
