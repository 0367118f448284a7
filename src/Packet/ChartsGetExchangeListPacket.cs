/*
 * Requests the exchange list of one activity, naming it by activityId and a type. These match the
 * first two fields of ChartsExchangeRewardPacket, which also adds an item sid.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsGetExchangeListPacket")]
	public class ChartsGetExchangeListPacket : IExtensible
	{
		private long _activityId;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="activityId")]
		public long activityId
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

		private int _type;
		/// <summary>
		/// The key for field 2 is 0x10, so a type of 3 encodes as 0x10 0x03.
		/// </summary>
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="type")]
		public int type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
