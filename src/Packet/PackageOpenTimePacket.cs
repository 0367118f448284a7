/*
 * Defines a protobuf-net message whose only declared field is a required ValuePackage at tag 1.
 * Undeclared fields read from the wire are held in the extension object, which is created only
 * when needed.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageOpenTimePacket")]
	public class PackageOpenTimePacket : IExtensible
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
