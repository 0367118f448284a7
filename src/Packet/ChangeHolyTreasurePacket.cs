/*
 * Request naming a holy treasure sid and a partner id. The sid is field 1 and the partner is field
 * 2, the reverse of the order in ChangeEquipmentPacket.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeHolyTreasurePacket")]
	public class ChangeHolyTreasurePacket : IExtensible
	{
		private int _holyTreasureSid;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="holyTreasureSid")]
		public int holyTreasureSid
		{
			get
			{
				return this._holyTreasureSid;
			}
			set
			{
				this._holyTreasureSid = value;
			}
		}

		private long _partnerId;
		/// <summary>
		/// Field numbers, not declaration order, set the wire layout, so changing the 2 breaks any
		/// peer still using the old number.
		/// </summary>
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="partnerId")]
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

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
