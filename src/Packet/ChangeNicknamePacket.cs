/*
 * Request holding one required nickname string, written length-prefixed as UTF-8, so a
 * four-character ASCII name takes six bytes: key 0x0A, length 4, then the text.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeNicknamePacket")]
	public class ChangeNicknamePacket : IExtensible
	{
		private string _nickname;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.Default, Name="nickname")]
		public string nickname
		{
			get
			{
				return this._nickname;
			}
			set
			{
				this._nickname = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
