/*
 * Defines a protobuf-net message carrying an integer errorCode at tag 1 and an optional Treasure
 * at tag 2, with an extension slot for fields the class does not declare.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="MixTreasurePacketRes")]
	public class MixTreasurePacketRes : IExtensible
	{
		private int _errorCode;
		private Treasure _treasure;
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
		/// A null treasure is omitted when writing because DefaultValue(null) marks null as the
		/// value not to send.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="treasure", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Treasure treasure
		{
			get
			{
				return this._treasure;
			}
			set
			{
				this._treasure = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
