/*
 * Defines a protobuf-net message with a 64-bit partnerId at tag 1 and the integers HP at tag 2 and
 * SP at tag 3, all required.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PartnerHP")]
	public class PartnerHP : IExtensible
	{
		private int _HP;
		private int _SP;
		private long _partnerId;
		private IExtension extensionObject;

		/// <summary>
		/// HP and SP are declared before partnerId but carry tags 2 and 3. protobuf-net writes
		/// fields in tag order, so partnerId comes first on the wire.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="HP", DataFormat=DataFormat.TwosComplement)]
		public int HP
		{
			get
			{
				return this._HP;
			}
			set
			{
				this._HP = value;
			}
		}

		[ProtoMember(3, IsRequired=true, Name="SP", DataFormat=DataFormat.TwosComplement)]
		public int SP
		{
			get
			{
				return this._SP;
			}
			set
			{
				this._SP = value;
			}
		}

		[ProtoMember(1, IsRequired=true, Name="partnerId", DataFormat=DataFormat.TwosComplement)]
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
