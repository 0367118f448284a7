/*
 * Defines a protobuf-net message that holds only a repeated list of Partner at tag 1. The list is
 * created with the object and filled in place, so an empty message yields an empty list.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PartnerInitPacket")]
	public class PartnerInitPacket : IExtensible
	{
		private IExtension extensionObject;
		private readonly List<Partner> _partners = new List<Partner>();

		[ProtoMember(1, Name="partners", DataFormat=DataFormat.Default)]
		public List<Partner> partners
		{
			get
			{
				return this._partners;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
