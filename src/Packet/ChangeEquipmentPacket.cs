/*
 * Request carrying a partner id and an equipment sid as two required varint fields.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeEquipmentPacket")]
	public class ChangeEquipmentPacket : IExtensible
	{
		private long _partnerId;
		/// <summary>
		/// partnerId is 64-bit while equipmentSid is 32-bit; a value of 300 in either field encodes
		/// as the two bytes 0xAC 0x02 after its key.
		/// </summary>
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="partnerId")]
		public long partnerId
		{
			get
			{
				return this._partnerId;
			}
			set
			{
				this._partnerId = value;
			}
		}

		private int _equipmentSid;
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="equipmentSid")]
		public int equipmentSid
		{
			get
			{
				return this._equipmentSid;
			}
			set
			{
				this._equipmentSid = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
