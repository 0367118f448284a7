/*
 * Defines a one-field protobuf-net message wrapping a required ValuePackage at tag 1. Its
 * extension slot keeps any fields sent beyond that tag so they are written back out.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageBuyTypePacket")]
	public class PackageBuyTypePacket : IExtensible
	{
		private ValuePackage _packages;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="packages", DataFormat=DataFormat.Default)]
		public ValuePackage packages
		{
			get
			{
				return this._packages;
			}
			set
			{
				this._packages = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
