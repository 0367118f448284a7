/*
 * One group inside a JpKachaDetail. It holds a groupSid, a kachaSid, a groupType and a groupChance
 * string, all required, plus a repeated list of JpKachaReward sub-messages at tag 5.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaGroup")]
	public class JpKachaGroup : IExtensible
	{
		private int _groupSid;
		private int _kachaSid;
		private int _groupType;
		private string _groupChance;
		/// <summary>
		/// Readonly list, appended to on decode. An empty rewards list writes no tag-5 entries.
		/// </summary>
		private readonly List<JpKachaReward> _rewards = new List<JpKachaReward>();
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="groupSid", DataFormat=DataFormat.TwosComplement)]
		public int groupSid
		{
			get
			{
				return this._groupSid;
			}
			set
			{
				this._groupSid = value;
			}
		}
		
		[ProtoMember(2, IsRequired=true, Name="kachaSid", DataFormat=DataFormat.TwosComplement)]
		public int kachaSid
		{
			get
			{
				return this._kachaSid;
			}
			set
			{
				this._kachaSid = value;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="groupType", DataFormat=DataFormat.TwosComplement)]
		public int groupType
		{
			get
			{
				return this._groupType;
			}
			set
			{
				this._groupType = value;
			}
		}
		
		/// <summary>
		/// groupChance is sent as a string, not a number, so this class does no parsing or range
		/// checking on it. A value such as "0.25" travels as four UTF-8 bytes after its length
		/// byte.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="groupChance", DataFormat=DataFormat.Default)]
		public string groupChance
		{
			get
			{
				return this._groupChance;
			}
			set
			{
				this._groupChance = value;
			}
		}
		
		[ProtoMember(5, Name="rewards", DataFormat=DataFormat.Default)]
		public List<JpKachaReward> rewards
		{
			get
			{
				return this._rewards;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
