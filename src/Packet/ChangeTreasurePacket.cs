/*
 * Request naming a treasure sid and a partner id, laid out like ChangeHolyTreasurePacket, with the
 * sid as field 1 and the partner as field 2.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeTreasurePacket")]
	public class ChangeTreasurePacket : IExtensible
	{
		private int _treasureSid;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="treasureSid")]
		public int treasureSid
		{
			get
			{
				return this._treasureSid;
			}
			set
			{
				this._treasureSid = value;
			}
		}

		private long _partnerId;
		/// <summary>
		/// partnerId is a long in every request here that carries one, so the types match across
		/// these messages.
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
