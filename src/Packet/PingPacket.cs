/*
 * Defines a one-field protobuf-net message carrying a required 64-bit time value at tag 1, encoded
 * as a plain varint, with an extension slot for unknown fields.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PingPacket")]
	public class PingPacket : IExtensible
	{
		private long _time;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="time", DataFormat=DataFormat.TwosComplement)]
		public long time
		{
			get
			{
				return this._time;
			}
			set
			{
				this._time = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
