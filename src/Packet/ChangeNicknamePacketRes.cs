/*
 * Reply to the nickname change with a single required errorCode; this class does not define what
 * its values mean, so they must be matched against the sender.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeNicknamePacketRes")]
	public class ChangeNicknamePacketRes : IExtensible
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
