/*
 * Defines a protobuf-net message with an errorCode at tag 1, a repeated list of TalentTree at tag
 * 2 and an optional Acquisition named useItem at tag 3.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchOpenTalentNodePacketRes")]
	public class OneTouchOpenTalentNodePacketRes : IExtensible
	{
		private int _errorCode;
		/// <summary>
		/// The list is read-only and created with the object, so callers add or read trees through
		/// the getter. Merging data into an existing instance appends to whatever the list already
		/// holds.
		/// </summary>
		private readonly List<TalentTree> _talentTrees = new List<TalentTree>();
		private Acquisition _useItem;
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

		[ProtoMember(2, Name="talentTrees", DataFormat=DataFormat.Default)]
		public List<TalentTree> talentTrees
		{
			get
			{
				return this._talentTrees;
			}
		}

		/// <summary>
		/// A null useItem is not written.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="useItem", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Acquisition useItem
		{
			get
			{
				return this._useItem;
			}
			set
			{
				this._useItem = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
