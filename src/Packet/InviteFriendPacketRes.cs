/*
 * Reply with a single required errorCode at tag 1, written as a plain varint. A zero code is still
 * emitted because of IsRequired.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InviteFriendPacketRes")]
	public class InviteFriendPacketRes : IExtensible
	{
		private int _errorCode;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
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
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
