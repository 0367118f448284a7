/*
 * Request to exchange a reward. It names the activity by its 64-bit id, a type and the item sid,
 * all required varint fields numbered 1 to 3.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsExchangeRewardPacket")]
	public class ChartsExchangeRewardPacket : IExtensible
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
		/// type is a plain int; ChartsActivityDetail's nested Type enum gives 1, 3 and 4 as the
		/// named values for that message's own type field.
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

		private int _itemSid;
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="itemSid")]
		public int itemSid
		{
			get
			{
				return this._itemSid;
			}
			set
			{
				this._itemSid = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
