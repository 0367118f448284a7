/*
 * Reply message holding a single errorCode under field tag 1. IsRequired makes protobuf-net write
 * it even when it is zero, so the field is always on the wire.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfiniteHalfBattleResultPacketRes")]
	public class InfiniteHalfBattleResultPacketRes : IExtensible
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
