/*
 * Reply holding only a required errorCode in field 1, written even when it is 0; any other fields
 * received are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeHolyTreasurePacketRes")]
	public class ChangeHolyTreasurePacketRes : IExtensible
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
