/*
 * Request with one int id under tag 1, encoded as a plain varint and written even when zero since
 * it is marked IsRequired.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InviteFriendPacket")]
	public class InviteFriendPacket : IExtensible
	{
		private int _id;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
