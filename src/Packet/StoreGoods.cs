/*
 * Wraps one store entry decoded from protobuf, with thirteen required fields under tags 1 to 13,
 * and adds client-side checks on it. limitStatus, specialOffer and soldOut are tested against
 * fixed codes. IsLock reads conditionType and compares conditionValue with the player, VIP or
 * league level read from TeldatiaModuleManager.dataModule at call time, so the answer can change
 * while the entry stays the same. GetLockText calls IsLock first and builds display text through
 * GetGameText only for goods that are still locked.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="StoreGoods")]
	public class StoreGoods : IExtensible
	{
		public StoreGoods()
		{
		}

		/// <summary>
		/// True only for limitStatus 0 or 1, the LIMIT_STATUS_DAILY and LIMIT_STATUS_ACCOUNT codes;
		/// -1 and any unlisted value count as not limited.
		/// </summary>
		public bool IsLimitGoods()
		{
			return this.limitStatus.Equals(0) || this.limitStatus.Equals(1);
		}

		/// <summary>
		/// The test is &gt;= 0, so a specialOffer of 0 counts as an offer; only negative values
		/// mean none.
		/// </summary>
		public bool IsSpecialOffer()
		{
			return this.specialOffer >= 0;
		}

		/// <summary>
		/// Compares with 1, the SOLD_OUT_YES value; 0 and any other code read as not sold out.
		/// </summary>
		public bool IsSoldOut()
		{
			return this.soldOut.Equals(1);
		}

		/// <summary>
		/// Changes only this local object: nothing is sent or re-serialized here, and only the
		/// soldOut setter can turn it back.
		/// </summary>
		public void SetSoldOut()
		{
			this.soldOut = 1;
		}

		/// <summary>
		/// An entry is locked while the player's current value is below conditionValue. Example:
		/// conditionType 1, conditionValue 5 and vipLevel 4 gives 4 &lt; 5, so it is locked; at
		/// vipLevel 5 it unlocks, so the threshold itself is the first unlocked level.
		/// </summary>
		public bool IsLock()
		{
			switch (this.conditionType)
			{
			case -1:
				return false;
			case 0:
				return TeldatiaModuleManager.dataModule.playerService.Level < this.conditionValue;
			case 1:
				return TeldatiaModuleManager.dataModule.playerService.vipLevel < this.conditionValue;
			case 2:
				TeldatiaDebug.LogWarning("StoreGoodsCondition.IsFinishCondition()：尚未設定商品開放條件---成就！");
				return true;
			case 3:
				TeldatiaDebug.LogWarning("StoreGoodsCondition.IsFinishCondition()：尚未設定商品開放條件---關卡！");
				return true;
			case 4:
				return TeldatiaModuleManager.dataModule.leagueService.LeagueLevel < this.conditionValue;
			}
			// Reached for any conditionType outside -1 to 4; GetLockText calls IsLock first, so
			// such data throws from there as well.
			throw new System.NotSupportedException("未知的商品開放條件類型：" + this.conditionType);
		}

		/// <summary>
		/// GetGameText receives conditionValue or a mission name as its argument, and its result
		/// then goes through string.Format with an empty argument array. The returned text must
		/// therefore hold no leftover {n} placeholders or unescaped braces, or Format throws
		/// FormatException.
		/// </summary>
		public string GetLockText()
		{
			if (!this.IsLock())
			{
				return string.Empty;
			}
			switch (this.conditionType)
			{
			case -1:
				return string.Empty;
			case 0:
				return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_GOODS_CONDITION_KNIGHTS", new object[]
				{
					this.conditionValue
				}), new object[0]);
			case 1:
				return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_GOODS_CONDITION_VIP", new object[]
				{
					this.conditionValue
				}), new object[0]);
			case 2:
				TeldatiaDebug.LogWarning("StoreGoodsCondition.GetLockText()：尚未設定商品開啓條件「成就」的文字 ！");
				return string.Empty;
			case 3:
			{
				// conditionValue serves as the mission id here; if no mission matches, an empty
				// name is inserted instead of throwing.
				MissionData missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(this.conditionValue);
				return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_GOODS_CONDITION_MISSION", new object[]
				{
					(missionData == null) ? string.Empty : missionData.name
				}), new object[0]);
			}
			case 4:
				return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_GOODS_CONDITION_GUILD", new object[]
				{
					this.conditionValue
				}), new object[0]);
			}
			throw new System.NotSupportedException("未知的商品開放條件類型：" + this.conditionType);
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long id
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

		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="limitStatus", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int limitStatus
		{
			get
			{
				return this._limitStatus;
			}
			set
			{
				this._limitStatus = value;
			}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="itemId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long itemId
		{
			get
			{
				return this._itemId;
			}
			set
			{
				this._itemId = value;
			}
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="amount", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired=true, Name="useMoney", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long useMoney
		{
			get
			{
				return this._useMoney;
			}
			set
			{
				this._useMoney = value;
			}
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired=true, Name="sellPrice", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int sellPrice
		{
			get
			{
				return this._sellPrice;
			}
			set
			{
				this._sellPrice = value;
			}
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired=true, Name="specialOffer", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int specialOffer
		{
			get
			{
				return this._specialOffer;
			}
			set
			{
				this._specialOffer = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired=true, Name="buyCount", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int buyCount
		{
			get
			{
				return this._buyCount;
			}
			set
			{
				this._buyCount = value;
			}
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired=true, Name="conditionType", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int conditionType
		{
			get
			{
				return this._conditionType;
			}
			set
			{
				this._conditionType = value;
			}
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired=true, Name="conditionValue", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long conditionValue
		{
			get
			{
				return this._conditionValue;
			}
			set
			{
				this._conditionValue = value;
			}
		}

		[global::ProtoBuf.ProtoMember(12, IsRequired=true, Name="soldOut", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int soldOut
		{
			get
			{
				return this._soldOut;
			}
			set
			{
				this._soldOut = value;
			}
		}

		[global::ProtoBuf.ProtoMember(13, IsRequired=true, Name="goodId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long goodId
		{
			get
			{
				return this._goodId;
			}
			set
			{
				this._goodId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Public limitStatus codes, also bound to the LimitStatus enum values; IsLimitGoods
		/// compares against the literals 0 and 1 rather than these names.
		/// </summary>
		public const int LIMIT_STATUS_NONE = -1;

		public const int LIMIT_STATUS_DAILY = 0;

		public const int LIMIT_STATUS_ACCOUNT = 1;

		/// <summary>
		/// soldOut codes; IsSoldOut and SetSoldOut use the literal 1 that equals SOLD_OUT_YES.
		/// </summary>
		private const int SOLD_OUT_NO = 0;

		private const int SOLD_OUT_YES = 1;

		private long _id;

		private int _type;

		private int _limitStatus;

		private long _itemId;

		private int _amount;

		private long _useMoney;

		private int _sellPrice;

		private int _specialOffer;

		private int _buyCount;

		private int _conditionType;

		private long _conditionValue;

		private int _soldOut;

		private long _goodId;

		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Names the conditionType codes that IsLock and GetLockText switch on: None is -1, then
		/// Knights 0, Vip 1, Achievement 2, Mission 3 and Guild 4. The switches test the raw
		/// numbers.
		/// </summary>
		private enum Condition
		{
			None = -1,
			Knights,
			Vip,
			Achievement,
			Mission,
			Guild
		}

		/// <summary>
		/// How buyCount limits a goods entry; its int limitStatus field carries one of these values (the LIMIT_STATUS_*
		/// constants).
		/// </summary>
		[ProtoBuf.ProtoContract(Name = @"LimitStatus")]
		public enum LimitStatus
		{
			/// <summary>
			/// Each ProtoEnum Value is tied to its constant, so the wire value, the enum value and
			/// the constant stay equal.
			/// </summary>
			[ProtoBuf.ProtoEnum(Name = @"None", Value = LIMIT_STATUS_NONE)]
			None = LIMIT_STATUS_NONE,
			[ProtoBuf.ProtoEnum(Name = @"DailyLimit", Value = LIMIT_STATUS_DAILY)]
			DailyLimit = LIMIT_STATUS_DAILY,
			[ProtoBuf.ProtoEnum(Name = @"AccountLimit", Value = LIMIT_STATUS_ACCOUNT)]
			AccountLimit = LIMIT_STATUS_ACCOUNT
		}
	}
}
