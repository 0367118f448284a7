/*
 * Defines a protobuf-net message with a required errorCode at tag 1, a repeated list of TalentTree
 * at tag 2 and an optional useItem Acquisition at tag 3.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchUpgradeTalentNodeStarRankPacketRes")]
	public class OneTouchUpgradeTalentNodeStarRankPacketRes : IExtensible
	{
		private int _errorCode;
		/// <summary>
		/// The list is exposed only through a getter, so it is never null. When reading,
		/// protobuf-net adds each incoming tag-2 entry to this instance.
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
		/// useItem is left off the wire when it is null, because of DefaultValue(null).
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
