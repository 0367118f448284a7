/*
 * Reply to the purify request. It holds an errorCode, a repeated list of int index values, a
 * required Acquisition reward sub-message, and the linkCount and newRewardLink counters.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfinitePurifyPacketRes")]
	public class InfinitePurifyPacketRes : IExtensible
	{
		private int _errorCode;
		/// <summary>
		/// Readonly list filled in place by the deserializer. Items are appended, so merging into a
		/// reused instance without clearing it keeps the earlier entries.
		/// </summary>
		private readonly List<int> _index = new List<int>();
		private Acquisition _reward;
		private int _linkCount;
		private int _newRewardLink;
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
		/// Not marked IsPacked, so each index element is written as its own tag-2 varint. For
		/// example, the values [0, 4, 8] yield three separate key/value pairs.
		/// </summary>
		[ProtoMember(2, Name="index", DataFormat=DataFormat.TwosComplement)]
		public List<int> index
		{
			get
			{
				return this._index;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="reward", DataFormat=DataFormat.Default)]
		public Acquisition reward
		{
			get
			{
				return this._reward;
			}
			set
			{
				this._reward = value;
			}
		}
		
		[ProtoMember(4, IsRequired=true, Name="linkCount", DataFormat=DataFormat.TwosComplement)]
		public int linkCount
		{
			get
			{
				return this._linkCount;
			}
			set
			{
				this._linkCount = value;
			}
		}
		
		[ProtoMember(5, IsRequired=true, Name="newRewardLink", DataFormat=DataFormat.TwosComplement)]
		public int newRewardLink
		{
			get
			{
				return this._newRewardLink;
			}
			set
			{
				this._newRewardLink = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
