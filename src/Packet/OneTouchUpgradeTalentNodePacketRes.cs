/*
 * Defines a protobuf-net message holding a required errorCode at tag 1, a repeated TalentTree list
 * at tag 2 and an optional useItem Acquisition at tag 3. An extension slot carries undeclared
 * fields through a read and a later write.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchUpgradeTalentNodePacketRes")]
	public class OneTouchUpgradeTalentNodePacketRes : IExtensible
	{
		private int _errorCode;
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

		/// <summary>
		/// Repeated fields have no IsRequired flag. An empty list writes no tag-2 entries, and
		/// readers see an empty list, never null.
		/// </summary>
		[ProtoMember(2, Name="talentTrees", DataFormat=DataFormat.Default)]
		public List<TalentTree> talentTrees
		{
			get
			{
				return this._talentTrees;
			}
		}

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
