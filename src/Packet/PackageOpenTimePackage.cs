/*
 * Defines a one-field protobuf-net message wrapping a required ValuePackage at tag 1. Its contract
 * has the same layout as PackageOpenTimePacket and PackageBuyTypePacket and differs only in its
 * contract name.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageOpenTimePackage")]
	public class PackageOpenTimePackage : IExtensible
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
