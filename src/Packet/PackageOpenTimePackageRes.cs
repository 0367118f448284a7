/*
 * Defines a protobuf-net message that pairs a required errorCode at tag 1 with an optional
 * ValuePackage at tag 2.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageOpenTimePackageRes")]
	public class PackageOpenTimePackageRes : IExtensible
	{
		private int _errorCode;
		private ValuePackage _packages;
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

		/// <summary>
		/// In the single-field ValuePackage messages, tag 1 is required. Here the package is
		/// optional, and a null value is left off the wire, so readers must check it for null.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="packages", DataFormat=DataFormat.Default), DefaultValue(null)]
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
