/*
 * Defines a protobuf-net message with a required integer errorCode at tag 1 and an optional
 * ValuePackage at tag 2, plus an extension slot for unknown fields.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageOpenTimePacketRes")]
	public class PackageOpenTimePacketRes : IExtensible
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
		/// Because of DefaultValue(null), a package absent from the wire reads back as null, and a
		/// null package is not sent.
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
