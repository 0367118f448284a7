/*
 * Defines a protobuf-net message carrying a repeated list of PartnerSyncData at tag 1, with each
 * entry written as its own length-delimited submessage. The list has no setter, is never null, and
 * receives entries in place when the message is read.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PartnerSyncPacket")]
	public class PartnerSyncPacket : IExtensible
	{
		private IExtension extensionObject;
		private readonly List<PartnerSyncData> _partnerSyncData = new List<PartnerSyncData>();

		[ProtoMember(1, Name="partnerSyncData", DataFormat=DataFormat.Default)]
		public List<PartnerSyncData> partnerSyncData
		{
			get
			{
				return this._partnerSyncData;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
