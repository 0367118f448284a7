/*
 * Describes one JpKachaDetail entry as a protobuf-net message. It has sixteen required scalar and
 * string members under tags 1 to 16, followed by two repeated members: a list of JpKachaGroup
 * sub-messages at tag 17 and a list of long canUseTicket values at tag 18. Instances arrive inside
 * JpKachaGetInfoPacketRes.jpKachaDetail, and each JpKachaGroup carries its own JpKachaReward list,
 * so decoding one detail builds a small tree of objects.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaDetail")]
	public class JpKachaDetail : IExtensible
	{
		/// <summary>
		/// Private backing fields mirror the wire members one to one. The two lists are readonly
		/// and created here, so they are never null.
		/// </summary>
		private int _id;
		private string _name;
		private int _background_type;
		private int _order_num;
		private int _time_limit;
		private long _start_time;
		private long _end_time;
		private int _ecoin_type;
		private int _ecoin_amount;
		private long _assign_coin_id;
		private int _assign_coin_amount;
		private int _limit_kacha_num;
		private int _free_kacha_gap;
		private string _banner_url_list;
		private int _ten_kachk_bonus;
		private int _accumulate_bonus;
		private readonly List<JpKachaGroup> _kachaGroup = new List<JpKachaGroup>();
		private readonly List<long> _canUseTicket = new List<long>();
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		
		/// <summary>
		/// Strings use DataFormat.Default, which protobuf writes as length-delimited UTF-8. A name
		/// of five ASCII characters costs one tag byte, one length byte and five data bytes.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="name", DataFormat=DataFormat.Default)]
		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="background_type", DataFormat=DataFormat.TwosComplement)]
		public int background_type
		{
			get
			{
				return this._background_type;
			}
			set
			{
				this._background_type = value;
			}
		}
		
		[ProtoMember(4, IsRequired=true, Name="order_num", DataFormat=DataFormat.TwosComplement)]
		public int order_num
		{
			get
			{
				return this._order_num;
			}
			set
			{
				this._order_num = value;
			}
		}
		
		[ProtoMember(5, IsRequired=true, Name="time_limit", DataFormat=DataFormat.TwosComplement)]
		public int time_limit
		{
			get
			{
				return this._time_limit;
			}
			set
			{
				this._time_limit = value;
			}
		}
		
		/// <summary>
		/// start_time and end_time are longs under tags 6 and 7. This class enforces no relation
		/// between them or with time_limit.
		/// </summary>
		[ProtoMember(6, IsRequired=true, Name="start_time", DataFormat=DataFormat.TwosComplement)]
		public long start_time
		{
			get
			{
				return this._start_time;
			}
			set
			{
				this._start_time = value;
			}
		}
		
		[ProtoMember(7, IsRequired=true, Name="end_time", DataFormat=DataFormat.TwosComplement)]
		public long end_time
		{
			get
			{
				return this._end_time;
			}
			set
			{
				this._end_time = value;
			}
		}
		
		[ProtoMember(8, IsRequired=true, Name="ecoin_type", DataFormat=DataFormat.TwosComplement)]
		public int ecoin_type
		{
			get
			{
				return this._ecoin_type;
			}
			set
			{
				this._ecoin_type = value;
			}
		}
		
		[ProtoMember(9, IsRequired=true, Name="ecoin_amount", DataFormat=DataFormat.TwosComplement)]
		public int ecoin_amount
		{
			get
			{
				return this._ecoin_amount;
			}
			set
			{
				this._ecoin_amount = value;
			}
		}
		
		[ProtoMember(10, IsRequired=true, Name="assign_coin_id", DataFormat=DataFormat.TwosComplement)]
		public long assign_coin_id
		{
			get
			{
				return this._assign_coin_id;
			}
			set
			{
				this._assign_coin_id = value;
			}
		}
		
		[ProtoMember(11, IsRequired=true, Name="assign_coin_amount", DataFormat=DataFormat.TwosComplement)]
		public int assign_coin_amount
		{
			get
			{
				return this._assign_coin_amount;
			}
			set
			{
				this._assign_coin_amount = value;
			}
		}
		
		[ProtoMember(12, IsRequired=true, Name="limit_kacha_num", DataFormat=DataFormat.TwosComplement)]
		public int limit_kacha_num
		{
			get
			{
				return this._limit_kacha_num;
			}
			set
			{
				this._limit_kacha_num = value;
			}
		}
		
		[ProtoMember(13, IsRequired=true, Name="free_kacha_gap", DataFormat=DataFormat.TwosComplement)]
		public int free_kacha_gap
		{
			get
			{
				return this._free_kacha_gap;
			}
			set
			{
				this._free_kacha_gap = value;
			}
		}
		
		/// <summary>
		/// banner_url_list is a single string, not a repeated field, so whatever it holds travels
		/// as one length-delimited value.
		/// </summary>
		[ProtoMember(14, IsRequired=true, Name="banner_url_list", DataFormat=DataFormat.Default)]
		public string banner_url_list
		{
			get
			{
				return this._banner_url_list;
			}
			set
			{
				this._banner_url_list = value;
			}
		}
		
		[ProtoMember(15, IsRequired=true, Name="ten_kachk_bonus", DataFormat=DataFormat.TwosComplement)]
		public int ten_kachk_bonus
		{
			get
			{
				return this._ten_kachk_bonus;
			}
			set
			{
				this._ten_kachk_bonus = value;
			}
		}
		
		[ProtoMember(16, IsRequired=true, Name="accumulate_bonus", DataFormat=DataFormat.TwosComplement)]
		public int accumulate_bonus
		{
			get
			{
				return this._accumulate_bonus;
			}
			set
			{
				this._accumulate_bonus = value;
			}
		}
		
		/// <summary>
		/// Repeated sub-messages: each JpKachaGroup is written as its own length-delimited tag-17
		/// entry, in list order, and decoding appends them to the existing list.
		/// </summary>
		[ProtoMember(17, Name="kachaGroup", DataFormat=DataFormat.Default)]
		public List<JpKachaGroup> kachaGroup
		{
			get
			{
				return this._kachaGroup;
			}
		}
		
		/// <summary>
		/// canUseTicket is unpacked, so two ticket ids produce two separate tag-18 varints. Any
		/// negative id costs ten bytes.
		/// </summary>
		[ProtoMember(18, Name="canUseTicket", DataFormat=DataFormat.TwosComplement)]
		public List<long> canUseTicket
		{
			get
			{
				return this._canUseTicket;
			}
		}
		/// <summary>
		/// Stores fields not declared in this contract, creating the store only when
		/// createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
