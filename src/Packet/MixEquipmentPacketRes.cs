/*
 * Defines a protobuf-net message holding an integer errorCode at tag 1 and an optional Equipment
 * at tag 2, with an extension slot that keeps any fields the class does not declare.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="MixEquipmentPacketRes")]
	public class MixEquipmentPacketRes : IExtensible
	{
		private int _errorCode;
		private Equipment _equipment;
		private IExtension extensionObject;

		/// <summary>
		/// IsRequired is false and DefaultValue is null, so a null equipment is left off the wire
		/// and reads back as null when tag 2 is absent.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="equipment", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Equipment equipment
		{
			get
			{
				return this._equipment;
			}
			set
			{
				this._equipment = value;
			}
		}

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
