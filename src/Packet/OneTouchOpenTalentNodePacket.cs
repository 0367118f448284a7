/*
 * Defines a protobuf-net message that names a partner by a 64-bit id at tag 1 and lists integer
 * sequenceId values at tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchOpenTalentNodePacket")]
	public class OneTouchOpenTalentNodePacket : IExtensible
	{
		private long _partnerId;
		/// <summary>
		/// The list is created once and never replaced. protobuf-net fills it through the getter
		/// when reading, so it is empty rather than null when no ids arrive.
		/// </summary>
		private readonly List<int> _sequenceId = new List<int>();
		private IExtension extensionObject;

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

		[ProtoMember(2, Name="sequenceId", DataFormat=DataFormat.TwosComplement)]
		public List<int> sequenceId
		{
			get
			{
				return this._sequenceId;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
