/*
 * Holds one draw pool's configuration as received over protobuf and turns its raw fields into
 * values the client can use. Partner and equipment lists arrive as comma-separated id strings; the
 * parse helpers split them into ids and then resolve each id through the partner or bag service,
 * dropping ids that have no data. NextFreeTime converts the server's next-free timestamp to local
 * time and caches the result until the server value changes. ClientType folds the numeric pool
 * type into a smaller set of client categories, and tenKachaCounting asks the kacha service for a
 * running count on every read.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using static Constants;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"KachaDetail")]
	public class KachaDetail : global::ProtoBuf.IExtensible
	{
		private long _id;
		private string _kachaName;
		/// <summary>
		/// Comma-separated id string; ShowPartnerIds and ShowPartnerDatas parse it on each call
		/// rather than caching the result.
		/// </summary>
		private string _showPartners;
		private int _kachaType;
		private long _costItemId;
		private int _singleCost;
		private int _tenCost;
		private long _openTime;
		private long _closeTime;
		private int _tenTurnNum;
		/// <summary>
		/// Comma-separated item id string parsed by the equipment helpers; allEquips has the same
		/// format.
		/// </summary>
		private string _equipToShow;
		private string _allPartners;
		private string _allEquips;
		private int _freeDrawInterval;
		/// <summary>
		/// Server timestamp of the next free draw; -1 and 0 are special values that NextFreeTime
		/// handles before any conversion.
		/// </summary>
		private long _nextFreeDrawTime;
		private int _maxMustTrunCount;
		private int _mustTrunCount;

		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Protobuf-net extension hook: unknown fields are kept in extensionObject, which is
		/// created only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// Ids with no partner record are left out, so this list can be shorter than
		/// ShowPartnerIds() for the same string.
		/// </summary>
		public List<PartnerData> ShowPartnerDatas()
		{
			return ParsePartnerDatas(showPartners);
		}

		public List<PartnerData> AllPartnerDatas()
		{
			return ParsePartnerDatas(allPartners);
		}

		public List<long> ShowPartnerIds()
		{
			return ParsePartnerIds(showPartners);
		}

		public List<long> AllPartnerIds()
		{
			return ParsePartnerIds(allPartners);
		}

		/// <summary>
		/// Parses the ids first, then resolves each through the partner service in the same order,
		/// skipping any id with no data. A null or empty string gives an empty list without
		/// touching the data module.
		/// </summary>
		private List<PartnerData> ParsePartnerDatas(string _partnerIdString)
		{
			List<long> kachaPartnerIdList = ParsePartnerIds(_partnerIdString);
			List<PartnerData> kachaPartnerDataList = new List<PartnerData>();
			var dataModule = TeldatiaModuleManager.dataModule;
			foreach (var id in kachaPartnerIdList)
			{
				if (id == -1)
					continue;
				PartnerData partnerData = dataModule.partnerService.GetPartnerDataByID(id);
				if (partnerData == null)
					continue;
				kachaPartnerDataList.Add(partnerData);
			}

			return kachaPartnerDataList;
		}

		/// <summary>
		/// Splits on commas, removes entries with identical text, and keeps only entries that parse
		/// as long and are not -1. Example: "3,7,3,abc,-1" gives distinct "3","7","abc","-1" and
		/// then ids [3,7].
		/// </summary>
		private List<long> ParsePartnerIds(string _partnerIdString)
		{
			List<long> kachaPartnerIdList = new List<long>();
			if (string.IsNullOrEmpty(_partnerIdString))
				return kachaPartnerIdList;
			var kachaPartnerIdStrList = _partnerIdString.Split(',').ToList();
			kachaPartnerIdStrList = kachaPartnerIdStrList.Distinct().ToList();
			foreach (var idString in kachaPartnerIdStrList)
			{
				long id;
				bool success = long.TryParse(idString, out id);
				if (success && id != -1)
				{
					kachaPartnerIdList.Add(id);
				}
			}

			return kachaPartnerIdList;
		}

		public List<ItemData> ShowEquipmentItemDatas()
		{
			return ParseEquipmentItemDatas(equipToShow);
		}

		public List<ItemData> AllEquipmentItemDatas()
		{
			return ParseEquipmentItemDatas(allEquips);
		}

		public List<long> ShowEquipmentItemIds()
		{
			return ParseEquipmentItemIds(equipToShow);
		}

		public List<long> AllEquipmentItemIds()
		{
			return ParseEquipmentItemIds(allEquips);
		}

		/// <summary>
		/// Same shape as ParsePartnerDatas, but ids are looked up in the bag service; items without
		/// data are skipped.
		/// </summary>
		private List<ItemData> ParseEquipmentItemDatas(string _equipmentItemIdString)
		{
			List<long> kachaItemIdList = ParseEquipmentItemIds(_equipmentItemIdString);
			List<ItemData> kachaItemDataList = new List<ItemData>();
			var dataModule = TeldatiaModuleManager.dataModule;
			foreach (var itemId in kachaItemIdList)
			{
				ItemData itemData = dataModule.bagService.GetItemDataById(itemId);
				if (itemData == null)
					continue;
				kachaItemDataList.Add(itemData);
			}

			return kachaItemDataList;
		}

		/// <summary>
		/// Unlike ParsePartnerIds, -1 is not filtered here: "3,-1,x" gives [3,-1], and that -1 is
		/// then passed to the bag lookup in ParseEquipmentItemDatas.
		/// </summary>
		private List<long> ParseEquipmentItemIds(string _equipmentItemIdString)
		{
			List<long> kachaItemIdList = new List<long>();
			if (string.IsNullOrEmpty(_equipmentItemIdString))
				return kachaItemIdList;
			var kachaItemIdStrList = _equipmentItemIdString.Split(',').ToList();
			kachaItemIdStrList = kachaItemIdStrList.Distinct().ToList();
			foreach (var idString in kachaItemIdStrList)
			{
				long id;
				bool success = long.TryParse(idString, out id);
				if (success)
				{
					kachaItemIdList.Add(id);
				}
			}

			return kachaItemIdList;
		}

		/// <summary>
		/// Last converted local time and the server value it came from; together they let
		/// NextFreeTime skip reconversion while nextFreeDrawTime is unchanged.
		/// </summary>
		private DateTime nextFreeTimeCache = DateTime.MinValue;
		private long nextFreeTimeServerCache;
		/// <summary>
		/// -1 gives DateTime.MinValue. 0 gives one minute before the time module's current time,
		/// recomputed on every read, so the moment is always just past. Any other value is
		/// converted with ConvertToLocalTime once and reused until nextFreeDrawTime changes.
		/// </summary>
		public DateTime NextFreeTime
		{
			get
			{
				if(this.nextFreeDrawTime == -1)
					return DateTime.MinValue;
				
				if (this.nextFreeDrawTime == 0)
				{
					nextFreeTimeCache = TeldatiaModuleManager.timeModule.Now.AddMinutes(-1f);
				}
				else if( nextFreeTimeCache == DateTime.MinValue || nextFreeTimeServerCache!=this.nextFreeDrawTime)
				{
					// Reconvert when nothing is cached yet or the server value differs from the
					// one last converted; the 0 branch above does not record a server value.
					nextFreeTimeCache = 
						TeldatiaModuleManager.timeModule.ConvertToLocalTime(this.nextFreeDrawTime);
					nextFreeTimeServerCache = this.nextFreeDrawTime;
				}
				return nextFreeTimeCache;
			}
		}

		/// <summary>
		/// Not stored in the packet: every read asks the kacha service for the count kept under
		/// this pool's id.
		/// </summary>
		public int tenKachaCounting
		{
			get
			{
				return TeldatiaModuleManager.dataModule.kachaService.GetAccumulateCount(this.id);
			}
		}

		/// <summary>
		/// Casts the raw kachaType to Kacha.KachaType and maps it onto one of four client
		/// categories. Any value not listed, including numbers with no enum member, falls to
		/// CharactorCoin; for example PURE_MONEY_21 gives ActivityTime and FRIEND_2 gives Friend.
		/// </summary>
		public KachaPlayerPrefs.KachaClientType ClientType
		{
			get
			{
				switch ((Kacha.KachaType)kachaType)
				{
					case Kacha.KachaType.FIRST_CHARACTOR:
					case Kacha.KachaType.PURE_MONEY_21:
					case Kacha.KachaType.PURE_MONEY_49:
						return KachaPlayerPrefs.KachaClientType.ActivityTime;

					case Kacha.KachaType.FIRST_EIQUIPMENT:
					case Kacha.KachaType.FIRST_EIQUIPMENT_WEAPON:
					case Kacha.KachaType.FIRST_EIQUIPMENT_FU:
					case Kacha.KachaType.FIRST_EIQUIPMENT_ACC:
					case Kacha.KachaType.FIRST_EIQUIPMENT_BOOK:
						return KachaPlayerPrefs.KachaClientType.EquipCoin;

					case Kacha.KachaType.COMMON_MONEY:
					case Kacha.KachaType.ORIGIN:
					case Kacha.KachaType.SEX:
					case Kacha.KachaType.UNION:
					case Kacha.KachaType.CIRCLE:
					case Kacha.KachaType.GODDESS:
						return KachaPlayerPrefs.KachaClientType.CharactorCoin;

					case Kacha.KachaType.FRIEND:
					case Kacha.KachaType.FRIEND_2:
						return KachaPlayerPrefs.KachaClientType.Friend;
					default:
						return KachaPlayerPrefs.KachaClientType.CharactorCoin;
				}
			}
		}

		/// <summary>
		/// Field numbers 1 to 17 on these properties are the protobuf wire tags; renumbering or
		/// reusing one changes how already encoded data is read.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"kachaName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string kachaName
		{
			get { return _kachaName; }
			set { _kachaName = value; }
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"showPartners", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string showPartners
		{
			get { return _showPartners; }
			set { _showPartners = value; }
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"kachaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int kachaType
		{
			get { return _kachaType; }
			set { _kachaType = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"costItemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long costItemId
		{
			get { return _costItemId; }
			set { _costItemId = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"singleCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int singleCost
		{
			get { return _singleCost; }
			set { _singleCost = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"tenCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tenCost
		{
			get { return _tenCost; }
			set { _tenCost = value; }
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"openTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long openTime
		{
			get { return _openTime; }
			set { _openTime = value; }
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"closeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long closeTime
		{
			get { return _closeTime; }
			set { _closeTime = value; }
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"tenTurnNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tenTurnNum
		{
			get { return _tenTurnNum; }
			set { _tenTurnNum = value; }
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"equipToShow", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string equipToShow
		{
			get { return _equipToShow; }
			set { _equipToShow = value; }
		}

		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"allPartners", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string allPartners
		{
			get { return _allPartners; }
			set { _allPartners = value; }
		}

		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"allEquips", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string allEquips
		{
			get { return _allEquips; }
			set { _allEquips = value; }
		}

		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"freeDrawInterval", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int freeDrawInterval
		{
			get { return _freeDrawInterval; }
			set { _freeDrawInterval = value; }
		}

		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"nextFreeDrawTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long nextFreeDrawTime
		{
			get { return _nextFreeDrawTime; }
			set { _nextFreeDrawTime = value; }
		}

		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"maxMustTrunCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int maxMustTrunCount
		{
			get { return _maxMustTrunCount; }
			set { _maxMustTrunCount = value; }
		}

		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"mustTrunCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int mustTrunCount
		{
			get { return _mustTrunCount; }
			set { _mustTrunCount = value; }
		}

	}

}
