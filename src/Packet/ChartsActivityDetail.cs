/*
 * Describes one charts activity as a protobuf-net message: its id, title, type, time window,
 * related partner and treasure ids, description lines, a system id and banner fields. Every scalar
 * and string field is required and always written. The four lists are repeated fields, exposed
 * through getter-only properties over readonly lists. ChartsGetActivityPacketRes carries a list of
 * these, and the nested Type enum names the known values of the type field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsActivityDetail")]
	public class ChartsActivityDetail : IExtensible
	{
		private long _activityId;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="activityId")]
		public long activityId
		{
			get
			{
				return this._activityId;
			}
			set
			{
				this._activityId = value;
			}
		}

		private string _title;
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.Default, Name="title")]
		public string title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}

		private int _type;
		/// <summary>
		/// type stays an int both on the wire and in code; cast it to Type when reading. There is
		/// no member for 2, so a 2 becomes an unnamed enum value.
		/// </summary>
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="type")]
		public int type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}

		private long _startTime;
		[ProtoMember(4, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="startTime")]
		public long startTime
		{
			get
			{
				return this._startTime;
			}
			set
			{
				this._startTime = value;
			}
		}

		private long _endTime;
		/// <summary>
		/// Nothing checks that startTime comes before endTime; both are carried as signed 64-bit
		/// varints.
		/// </summary>
		[ProtoMember(5, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="endTime")]
		public long endTime
		{
			get
			{
				return this._endTime;
			}
			set
			{
				this._endTime = value;
			}
		}

		/// <summary>
		/// Readonly with no setter: protobuf-net adds deserialized elements to this existing list,
		/// so callers add to it instead of replacing it. The field is not packed, so each id is
		/// written with its own 0x30 key.
		/// </summary>
		private readonly List<long> _partnerIds = new List<long>();
		[ProtoMember(6, DataFormat=DataFormat.TwosComplement, Name="partnerIds")]
		public List<long> partnerIds
		{
			get
			{
				return this._partnerIds;
			}
		}

		private readonly List<long> _treasureIds = new List<long>();
		[ProtoMember(7, DataFormat=DataFormat.TwosComplement, Name="treasureIds")]
		public List<long> treasureIds
		{
			get
			{
				return this._treasureIds;
			}
		}

		/// <summary>
		/// Each string is written as a separate field-8 entry in list order, and an empty list
		/// writes nothing at all.
		/// </summary>
		private readonly List<string> _description = new List<string>();
		[ProtoMember(8, DataFormat=DataFormat.Default, Name="description")]
		public List<string> description
		{
			get
			{
				return this._description;
			}
		}

		private readonly List<string> _descriptionFinish = new List<string>();
		[ProtoMember(9, DataFormat=DataFormat.Default, Name="descriptionFinish")]
		public List<string> descriptionFinish
		{
			get
			{
				return this._descriptionFinish;
			}
		}

		private int _systemId;
		[ProtoMember(10, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="systemId")]
		public int systemId
		{
			get
			{
				return this._systemId;
			}
			set
			{
				this._systemId = value;
			}
		}

		private string _bannerURL;
		/// <summary>
		/// bannerURL is stored as plain text; this class never parses or checks it.
		/// </summary>
		[ProtoMember(11, IsRequired=true, DataFormat=DataFormat.Default, Name="bannerURL")]
		public string bannerURL
		{
			get
			{
				return this._bannerURL;
			}
			set
			{
				this._bannerURL = value;
			}
		}

		private int _bannerShow;
		/// <summary>
		/// bannerShow is an int, not a bool, so any integer passes through unchanged.
		/// </summary>
		[ProtoMember(12, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="bannerShow")]
		public int bannerShow
		{
			get
			{
				return this._bannerShow;
			}
			set
			{
				this._bannerShow = value;
			}
		}

		private string _cg;
		[ProtoMember(13, IsRequired=true, DataFormat=DataFormat.Default, Name="cg")]
		public string cg
		{
			get
			{
				return this._cg;
			}
			set
			{
				this._cg = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Chart types that the kacha screens look up; the detail's int type field carries one of these values.
		/// </summary>
		[ProtoBuf.ProtoContract(Name = @"Type")]
		public enum Type
		{
			[ProtoBuf.ProtoEnum(Name = @"Kacha_1", Value = 1)]
			Kacha_1 = 1,
			[ProtoBuf.ProtoEnum(Name = @"Kacha_3", Value = 3)]
			Kacha_3 = 3,
			[ProtoBuf.ProtoEnum(Name = @"Kacha_4", Value = 4)]
			Kacha_4 = 4
		}
	}
}
