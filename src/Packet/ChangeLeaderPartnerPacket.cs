/*
 * Request with a single required 64-bit partnerId in field 1; under TwosComplement a negative id
 * would encode as ten varint bytes.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeLeaderPartnerPacket")]
	public class ChangeLeaderPartnerPacket : IExtensible
	{
		private long _partnerId;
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

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
