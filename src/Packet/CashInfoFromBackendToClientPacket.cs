/*
 * Carries a player's vipLevel and nowPurchaseMoney from the backend to the client as two required
 * varint fields.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashInfoFromBackendToClientPacket")]
	public class CashInfoFromBackendToClientPacket : IExtensible
	{
		private int _vipLevel;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="vipLevel")]
		public int vipLevel
		{
			get
			{
				return this._vipLevel;
			}
			set
			{
				this._vipLevel = value;
			}
		}

		private int _nowPurchaseMoney;
		/// <summary>
		/// Because the field is required, an amount of zero is still written as key 0x10 followed
		/// by byte 0x00, so the field is always present on the wire.
		/// </summary>
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="nowPurchaseMoney")]
		public int nowPurchaseMoney
		{
			get
			{
				return this._nowPurchaseMoney;
			}
			set
			{
				this._nowPurchaseMoney = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
