/*
 * Reply carrying one required errorCode; an instance with errorCode 0 serializes to exactly two
 * bytes, 0x08 0x00, plus any kept unknown fields.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeLeaderPartnerPacketRes")]
	public class ChangeLeaderPartnerPacketRes : IExtensible
	{
		private int _errorCode;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
		public int errorCode
		{
			get
			{
				return this._errorCode;
			}
			set
			{
				this._errorCode = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
