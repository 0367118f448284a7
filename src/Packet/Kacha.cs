/*
 * Defines protobuf-net message contracts for the kacha feature: several request classes with few
 * or no fields, and classes whose names end in Res that carry results, status and lists of nested
 * messages. protobuf-net reads and writes each class by ProtoMember number, filling nested types
 * into their containers: KachaCourse into KachaGetCoursePacketRes, KachaDoubleActivity and
 * KachaSaleActivity into KachaGetDataPacketRes, KachaResult into KachaPacketRes, and JpKachaResult
 * and JpKachaStatus into JpKachaPacketRes. Each class keeps its own extension store, so fields it
 * does not declare are kept on read and written back on re-serialization. Only tag numbers and
 * value formats decide wire compatibility. Property names and their order in source do not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Packet
{
	// Token: 0x0200033E RID: 830
	[Serializable]
	[ProtoContract(Name = "KachaCourse")]
	public class KachaCourse : IExtensible
	{
		// Token: 0x04000A35 RID: 2613
		private KachaCourse.KachaTypeEnum _kachaType;

		// Token: 0x04000A36 RID: 2614
		private KachaCourse.KachaRewardTypeEnum _rewardType;

		// Token: 0x04000A37 RID: 2615
		private long _rewardId;

		// Token: 0x04000A38 RID: 2616
		private int _rewardAmount;

		// Token: 0x04000A39 RID: 2617
		private long _getTime;

		// Token: 0x04000A3A RID: 2618
		private IExtension extensionObject;

		/// <summary>
		/// protobuf-net calls this to reach the store for tag numbers KachaCourse does not declare.
		/// Extensible.GetExtensionObject creates the store in extensionObject only when
		/// createIfMissing is true, so an entry that never met an unknown field carries no store at
		/// all.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// IsRequired makes protobuf-net write this field even when it holds active, whose wire
		/// value is 0. An encoded course entry therefore always contains tag 1, as it does tags 2
		/// to 5.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "kachaType", DataFormat = DataFormat.TwosComplement)]
		public KachaCourse.KachaTypeEnum kachaType
		{
			get { return _kachaType; }
			set { _kachaType = value; }
		}

		/// <summary>
		/// The enum travels as its ProtoEnum Value in a varint. For example, partnerRewardType goes
		/// out as tag 2 with value 1, and itemRewardType as tag 2 with value 0.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "rewardType", DataFormat = DataFormat.TwosComplement)]
		public KachaCourse.KachaRewardTypeEnum rewardType
		{
			get { return _rewardType; }
			set { _rewardType = value; }
		}

		/// <summary>
		/// TwosComplement is a plain varint. A small positive id such as 300 takes two bytes, but
		/// any negative long is sign-extended and always takes ten.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "rewardId", DataFormat = DataFormat.TwosComplement)]
		public long rewardId
		{
			get { return _rewardId; }
			set { _rewardId = value; }
		}

		/// <summary>
		/// rewardAmount is an int, while rewardId beside it is a long. A value wider than int
		/// cannot be placed here without a cast that would truncate it.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name = "rewardAmount", DataFormat = DataFormat.TwosComplement)]
		public int rewardAmount
		{
			get { return _rewardAmount; }
			set { _rewardAmount = value; }
		}

		/// <summary>
		/// getTime is a required long with no unit or epoch fixed by this class. A 0 is still
		/// written, so a receiver cannot use absence to mean "not set".
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "getTime", DataFormat = DataFormat.TwosComplement)]
		public long getTime
		{
			get { return _getTime; }
			set { _getTime = value; }
		}

		// Token: 0x0200033F RID: 831
		[ProtoContract(Name = "KachaTypeEnum")]
		public enum KachaTypeEnum
		{
			// Token: 0x04000A3C RID: 2620
			[ProtoEnum(Name = "active", Value = 0)]
			active,
			// Token: 0x04000A3D RID: 2621
			[ProtoEnum(Name = "equip", Value = 1)]
			equip,
			// Token: 0x04000A3E RID: 2622
			[ProtoEnum(Name = "partner", Value = 2)]
			partner,
			// Token: 0x04000A3F RID: 2623
			[ProtoEnum(Name = "friend", Value = 3)]
			friend
		}

		// Token: 0x02000340 RID: 832
		[ProtoContract(Name = "KachaRewardTypeEnum")]
		public enum KachaRewardTypeEnum
		{
			// Token: 0x04000A41 RID: 2625
			[ProtoEnum(Name = "itemRewardType", Value = 0)]
			itemRewardType,
			// Token: 0x04000A42 RID: 2626
			[ProtoEnum(Name = "partnerRewardType", Value = 1)]
			partnerRewardType
		}
	}

	// Token: 0x02000341 RID: 833
	[Serializable]
	[ProtoContract(Name = "KachaDoubleActivity")]
	public class KachaDoubleActivity : IExtensible
	{
		// Token: 0x04000A43 RID: 2627
		private int _trulyType;

		// Token: 0x04000A44 RID: 2628
		private int _kachaType;

		// Token: 0x04000A45 RID: 2629
		private long _startTime;

		// Token: 0x04000A46 RID: 2630
		private long _endTime;

		// Token: 0x04000A47 RID: 2631
		private int _activityId;

		// Token: 0x04000A48 RID: 2632
		private int _isDeafult;

		// Token: 0x04000A49 RID: 2633
		private IExtension extensionObject;

		/// <summary>
		/// Same extension-store pattern as the other contracts. The store belongs to this one
		/// KachaDoubleActivity instance and is not shared with the list that holds it.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// trulyType and kachaType (tag 2) are bare ints, not enums, so the serializer accepts any
		/// number for them. This class does not tie them to KachaCourse.KachaTypeEnum or
		/// Kacha.KachaType.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "trulyType", DataFormat = DataFormat.TwosComplement)]
		public int trulyType
		{
			get { return _trulyType; }
			set { _trulyType = value; }
		}

		[ProtoMember(2, IsRequired = true, Name = "kachaType", DataFormat = DataFormat.TwosComplement)]
		public int kachaType
		{
			get { return _kachaType; }
			set { _kachaType = value; }
		}

		/// <summary>
		/// startTime and endTime are independent required longs. Nothing here checks that startTime
		/// comes before endTime, and both are written even when 0.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "startTime", DataFormat = DataFormat.TwosComplement)]
		public long startTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "endTime", DataFormat = DataFormat.TwosComplement)]
		public long endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		/// <summary>
		/// activityId has the same int type as KachaPacket.doubleActivityId, so a value read here
		/// can be copied there without conversion.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "activityId", DataFormat = DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}

		/// <summary>
		/// isDeafult is an int, not a bool, so any value can arrive. As a required field, 0 is
		/// written explicitly.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = "isDeafult", DataFormat = DataFormat.TwosComplement)]
		public int isDeafult
		{
			get { return _isDeafult; }
			set { _isDeafult = value; }
		}
	}

	// Token: 0x02000342 RID: 834
	[Serializable]
	[ProtoContract(Name = "KachaGetCoursePacket")]
	public class KachaGetCoursePacket : IExtensible
	{
		// Token: 0x04000A4A RID: 2634
		private IExtension extensionObject;

		/// <summary>
		/// KachaGetCoursePacket declares no members, so it serializes to zero bytes unless its
		/// extension store holds fields read earlier. Nothing in its payload identifies the
		/// message.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	// Token: 0x02000343 RID: 835
	[Serializable]
	[ProtoContract(Name = "KachaGetCoursePacketRes")]
	public class KachaGetCoursePacketRes : IExtensible
	{
		// Token: 0x04000A4B RID: 2635
		private readonly List<KachaCourse> _kachaCourse = new List<KachaCourse>();

		// Token: 0x04000A4C RID: 2636
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// The list has no setter and is created once in the readonly field, so protobuf-net adds
		/// each decoded KachaCourse to it. Merging into an instance that already has entries
		/// appends to them. An empty list writes nothing and reads back empty, never null. Each
		/// element is a length-prefixed nested message under tag 1.
		/// </summary>
		[ProtoMember(1, Name = "kachaCourse", DataFormat = DataFormat.Default)]
		public List<KachaCourse> kachaCourse
		{
			get { return _kachaCourse; }
		}
	}

	// Token: 0x02000344 RID: 836
	[Serializable]
	[ProtoContract(Name = "KachaGetDataPacket")]
	public class KachaGetDataPacket : IExtensible
	{
		// Token: 0x04000A4D RID: 2637
		private IExtension extensionObject;

		/// <summary>
		/// Like KachaGetCoursePacket, this message has no fields and encodes to an empty payload
		/// apart from any extension data.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	// Token: 0x02000345 RID: 837
	[Serializable]
	[ProtoContract(Name = "KachaGetDataPacketRes")]
	public class KachaGetDataPacketRes : IExtensible
	{
		// Token: 0x04000A4E RID: 2638
		private readonly List<KachaDetail> _kachaDetail = new List<KachaDetail>();

		// Token: 0x04000A4F RID: 2639
		private readonly List<KachaDoubleActivity> _kachaDoubleActivity = new List<KachaDoubleActivity>();

		// Token: 0x04000A50 RID: 2640
		private readonly List<KachaSaleActivity> _kachaSaleActivity = new List<KachaSaleActivity>();

		// Token: 0x04000A51 RID: 2641
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// kachaDetail, kachaDoubleActivity and kachaSaleActivity are three separate repeated
		/// fields under tags 1 to 3. Element order within each list follows the wire, but the
		/// contract links no position in one list to a position in another.
		/// </summary>
		[ProtoMember(1, Name = "kachaDetail", DataFormat = DataFormat.Default)]
		public List<KachaDetail> kachaDetail
		{
			get { return _kachaDetail; }
		}

		[ProtoMember(2, Name = "kachaDoubleActivity", DataFormat = DataFormat.Default)]
		public List<KachaDoubleActivity> kachaDoubleActivity
		{
			get { return _kachaDoubleActivity; }
		}

		[ProtoMember(3, Name = "kachaSaleActivity", DataFormat = DataFormat.Default)]
		public List<KachaSaleActivity> kachaSaleActivity
		{
			get { return _kachaSaleActivity; }
		}
	}

	// Token: 0x02000346 RID: 838
	[Serializable]
	[ProtoContract(Name = "KachaInitPacket")]
	public class KachaInitPacket : IExtensible
	{
		// Token: 0x04000A52 RID: 2642
		private int _firstTopupStatus;

		// Token: 0x04000A53 RID: 2643
		private int _freeHint;

		// Token: 0x04000A54 RID: 2644
		private IExtension extensionObject;

		/// <summary>
		/// The extension store here also keeps fields of an encoded KachaInitPacket that carry tags
		/// other than 1 and 2.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// firstTopupStatus and freeHint are required ints, so both are written even at 0. An
		/// encoded packet always carries tags 1 and 2.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "firstTopupStatus", DataFormat = DataFormat.TwosComplement)]
		public int firstTopupStatus
		{
			get { return _firstTopupStatus; }
			set { _firstTopupStatus = value; }
		}

		[ProtoMember(2, IsRequired = true, Name = "freeHint", DataFormat = DataFormat.TwosComplement)]
		public int freeHint
		{
			get { return _freeHint; }
			set { _freeHint = value; }
		}
	}

	// Token: 0x02000347 RID: 839
	[Serializable]
	[ProtoContract(Name = "KachaPacket")]
	public class KachaPacket : IExtensible
	{
		// Token: 0x04000A56 RID: 2646
		private long _kachaId;

		// Token: 0x04000A57 RID: 2647
		private int _type;

		// Token: 0x04000A58 RID: 2648
		private int _doubleActivityId;

		// Token: 0x04000A59 RID: 2649
		private int _saleActivityId;

		// Token: 0x04000A5A RID: 2650
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// kachaId is the only long in KachaPacket. The other three fields are ints, and all four
		/// are required. Even a packet built with every field at 0 encodes four tag-value pairs.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "kachaId", DataFormat = DataFormat.TwosComplement)]
		public long kachaId
		{
			get { return _kachaId; }
			set { _kachaId = value; }
		}

		[ProtoMember(2, IsRequired = true, Name = "type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// doubleActivityId and saleActivityId have the same int type as activityId in
		/// KachaDoubleActivity and KachaSaleActivity. A value of 0 is written like any other.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "doubleActivityId", DataFormat = DataFormat.TwosComplement)]
		public int doubleActivityId
		{
			get { return _doubleActivityId; }
			set { _doubleActivityId = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "saleActivityId", DataFormat = DataFormat.TwosComplement)]
		public int saleActivityId
		{
			get { return _saleActivityId; }
			set { _saleActivityId = value; }
		}
	}

	// Token: 0x02000348 RID: 840
	[Serializable]
	[ProtoContract(Name = "KachaPacketRes")]
	public class KachaPacketRes : IExtensible
	{
		// Token: 0x04000A5B RID: 2651
		private int _errorCode;

		// Token: 0x04000A5C RID: 2652
		private readonly List<KachaResult> _kachaResultList = new List<KachaResult>();

		// Token: 0x04000A5D RID: 2653
		private long _nextFreeDrawTime;

		// Token: 0x04000A5E RID: 2654
		private int _chartsRank;

		// Token: 0x04000A5F RID: 2655
		private long _chartsRankPoint;

		// Token: 0x04000A60 RID: 2656
		private int _mustTrunCount;

		// Token: 0x04000A61 RID: 2657
		private readonly List<int> _saleKachaSingleCount = new List<int>();

		// Token: 0x04000A62 RID: 2658
		private readonly List<int> _saleKachaTenCount = new List<int>();

		// Token: 0x04000A63 RID: 2659
		private readonly List<int> _saleId = new List<int>();

		// Token: 0x04000A64 RID: 2660
		private Acquisition _usedItem;

		// Token: 0x04000A65 RID: 2661
		private IExtension extensionObject;

		/// <summary>
		/// KachaPacketRes mixes required scalars, repeated fields and one optional message. Unknown
		/// tags beyond 10 land in this store.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// errorCode is required and always written. The other fields are filled independently of
		/// it, since this class does not clear them when errorCode is nonzero.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "errorCode", DataFormat = DataFormat.TwosComplement)]
		public int errorCode
		{
			get { return _errorCode; }
			set { _errorCode = value; }
		}

		/// <summary>
		/// kachaResultList follows the same get-only list rule as the other repeated messages here:
		/// decoded KachaResult entries are added to the field's list, and the list is never null.
		/// </summary>
		[ProtoMember(2, Name = "kachaResultList", DataFormat = DataFormat.Default)]
		public List<KachaResult> kachaResultList
		{
			get { return _kachaResultList; }
		}

		/// <summary>
		/// nextFreeDrawTime, chartsRank and chartsRankPoint are required (tags 3 to 5), so a 0 is
		/// written rather than omitted.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "nextFreeDrawTime", DataFormat = DataFormat.TwosComplement)]
		public long nextFreeDrawTime
		{
			get { return _nextFreeDrawTime; }
			set { _nextFreeDrawTime = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "chartsRank", DataFormat = DataFormat.TwosComplement)]
		public int chartsRank
		{
			get { return _chartsRank; }
			set { _chartsRank = value; }
		}

		[ProtoMember(5, IsRequired = true, Name = "chartsRankPoint", DataFormat = DataFormat.TwosComplement)]
		public long chartsRankPoint
		{
			get { return _chartsRankPoint; }
			set { _chartsRankPoint = value; }
		}

		/// <summary>
		/// saleKachaSingleCount, saleKachaTenCount and saleId (tags 6 to 8) are repeated ints
		/// without IsPacked. Each element gets its own tag, so a three-element list costs three
		/// tag-value pairs. The contract does not tie the lengths or positions of these lists to
		/// each other.
		/// </summary>
		[ProtoMember(6, Name = "saleKachaSingleCount", DataFormat = DataFormat.TwosComplement)]
		public List<int> saleKachaSingleCount
		{
			get { return _saleKachaSingleCount; }
		}

		[ProtoMember(7, Name = "saleKachaTenCount", DataFormat = DataFormat.TwosComplement)]
		public List<int> saleKachaTenCount
		{
			get { return _saleKachaTenCount; }
		}

		[ProtoMember(8, Name = "saleId", DataFormat = DataFormat.TwosComplement)]
		public List<int> saleId
		{
			get { return _saleId; }
		}

		/// <summary>
		/// mustTrunCount has tag 9 although it is declared after tags 6 to 8 are used. protobuf-net
		/// orders output by tag number, so moving the property in source changes nothing, while
		/// renumbering it would break peers.
		/// </summary>
		[ProtoMember(9, IsRequired = true, Name = "mustTrunCount", DataFormat = DataFormat.TwosComplement)]
		public int mustTrunCount
		{
			get { return _mustTrunCount; }
			set { _mustTrunCount = value; }
		}

		/// <summary>
		/// usedItem is optional with a null default. When it is null, tag 10 is left out. A message
		/// without tag 10 leaves the property null, so readers must check for null before use.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(10, IsRequired = false, Name = "usedItem", DataFormat = DataFormat.Default)]
		public Acquisition usedItem
		{
			get { return _usedItem; }
			set { _usedItem = value; }
		}
	}

	// Token: 0x02000349 RID: 841
	[Serializable]
	[ProtoContract(Name = "KachaReloadPacket")]
	public class KachaReloadPacket : IExtensible
	{
		// Token: 0x04000A66 RID: 2662
		private IExtension extensionObject;

		/// <summary>
		/// KachaReloadPacket has no fields and encodes to nothing beyond any extension data.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	// Token: 0x0200034A RID: 842
	[Serializable]
	[ProtoContract(Name = "KachaReloadPacketRes")]
	public class KachaReloadPacketRes : IExtensible
	{
		// Token: 0x04000A67 RID: 2663
		private int _errorCode;

		// Token: 0x04000A68 RID: 2664
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// errorCode is the only field of KachaReloadPacketRes. Being required, a 0 is still
		/// written as tag 1.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "errorCode", DataFormat = DataFormat.TwosComplement)]
		public int errorCode
		{
			get { return _errorCode; }
			set { _errorCode = value; }
		}
	}

	// Token: 0x0200034B RID: 843
	[Serializable]
	[ProtoContract(Name = "KachaResult")]
	public class KachaResult : IExtensible
	{
		// Token: 0x04000A69 RID: 2665
		private Partner _partner;

		// Token: 0x04000A6A RID: 2666
		private Acquisition _acquisition;

		// Token: 0x04000A6B RID: 2667
		private ItemAmount _itemAmount;

		// Token: 0x04000A6C RID: 2668
		private int _everGet;

		// Token: 0x04000A6D RID: 2669
		private int _isPartnerBefore;

		// Token: 0x04000A6E RID: 2670
		private IExtension extensionObject;

		/// <summary>
		/// In KachaResult, three optional messages sit beside two ints. Unknown tags read from an
		/// encoded result are kept in this store.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// partner, acquisition and itemAmount are each optional with a null default. Any
		/// combination may be set, and this class does not require exactly one, so each must be
		/// null-checked on its own.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name = "partner", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Partner partner
		{
			get { return _partner; }
			set { _partner = value; }
		}

		[DefaultValue(null)]
		[ProtoMember(2, IsRequired = false, Name = "acquisition", DataFormat = DataFormat.Default)]
		public Acquisition acquisition
		{
			get { return _acquisition; }
			set { _acquisition = value; }
		}

		[ProtoMember(3, IsRequired = false, Name = "itemAmount", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ItemAmount itemAmount
		{
			get { return _itemAmount; }
			set { _itemAmount = value; }
		}

		/// <summary>
		/// everGet is required, so it is written even when 0. isPartnerBefore below is not.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name = "everGet", DataFormat = DataFormat.TwosComplement)]
		public int everGet
		{
			get { return _everGet; }
			set { _everGet = value; }
		}

		/// <summary>
		/// With IsRequired false and DefaultValue(0), a 0 is not written, and a missing tag reads
		/// back as 0. A receiver cannot tell "sent as 0" from "not sent".
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = "isPartnerBefore", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int isPartnerBefore
		{
			get { return _isPartnerBefore; }
			set { _isPartnerBefore = value; }
		}
	}

	// Token: 0x0200034C RID: 844
	[Serializable]
	[ProtoContract(Name = "KachaSaleActivity")]
	public class KachaSaleActivity : IExtensible
	{
		// Token: 0x04000A6F RID: 2671
		private readonly List<int> _cost = new List<int>();

		// Token: 0x04000A70 RID: 2672
		private readonly List<int> _kachaType = new List<int>();

		// Token: 0x04000A71 RID: 2673
		private long _startTime;

		// Token: 0x04000A72 RID: 2674
		private long _endTime;

		// Token: 0x04000A73 RID: 2675
		private int _discount_type;

		// Token: 0x04000A74 RID: 2676
		private int _activityId;

		// Token: 0x04000A75 RID: 2677
		private IExtension extensionObject;

		/// <summary>
		/// KachaSaleActivity holds two repeated int lists and four required scalars. Any other tags
		/// read are kept here.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// cost and kachaType (tags 1 and 2) are unpacked repeated ints in get-only lists. Nothing
		/// in this class links cost at index i to kachaType at the same index.
		/// </summary>
		[ProtoMember(1, Name = "cost", DataFormat = DataFormat.TwosComplement)]
		public List<int> cost
		{
			get { return _cost; }
		}

		[ProtoMember(2, Name = "kachaType", DataFormat = DataFormat.TwosComplement)]
		public List<int> kachaType
		{
			get { return _kachaType; }
		}

		/// <summary>
		/// startTime and endTime are required longs, always written. This class does not order or
		/// validate them.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "startTime", DataFormat = DataFormat.TwosComplement)]
		public long startTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "endTime", DataFormat = DataFormat.TwosComplement)]
		public long endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		/// <summary>
		/// discount_type is a bare int with no enum, so any number passes through unchecked.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "discount_type", DataFormat = DataFormat.TwosComplement)]
		public int discount_type
		{
			get { return _discount_type; }
			set { _discount_type = value; }
		}

		/// <summary>
		/// activityId is required. A 0 is written explicitly as tag 6.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = "activityId", DataFormat = DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
	}

	// Token: 0x0200034D RID: 845
	[Serializable]
	[ProtoContract(Name = "KachaVerCheckPacket")]
	public class KachaVerCheckPacket : IExtensible
	{
		// Token: 0x04000A76 RID: 2678
		private IExtension extensionObject;

		/// <summary>
		/// KachaVerCheckPacket has no fields, so its payload is empty unless extension data is
		/// present.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	// Token: 0x0200034E RID: 846
	[Serializable]
	[ProtoContract(Name = "JpKachaPacketRes")]
	public class JpKachaPacketRes : IExtensible
	{
		// Token: 0x04000A77 RID: 2679
		private int _errorCode;

		// Token: 0x04000A78 RID: 2680
		private readonly List<JpKachaResult> _kachaResultList = new List<JpKachaResult>();

		// Token: 0x04000A79 RID: 2681
		private JpKachaStatus _kachaStatus;

		// Token: 0x04000A7A RID: 2682
		private Pack _usedItem;

		// Token: 0x04000A7B RID: 2683
		private IExtension extensionObject;

		/// <summary>
		/// JpKachaPacketRes keeps unknown tags in this store like the other responses.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// errorCode is required here too, written even when 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "errorCode", DataFormat = DataFormat.TwosComplement)]
		public int errorCode
		{
			get { return _errorCode; }
			set { _errorCode = value; }
		}

		/// <summary>
		/// kachaResultList holds JpKachaResult messages, a type separate from the KachaResult list
		/// in KachaPacketRes. The two are not wire-interchangeable.
		/// </summary>
		[ProtoMember(2, Name = "kachaResultList", DataFormat = DataFormat.Default)]
		public List<JpKachaResult> kachaResultList
		{
			get { return _kachaResultList; }
		}

		/// <summary>
		/// kachaStatus is an optional nested message. It is null when tag 3 is absent and omitted
		/// when null.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(3, IsRequired = false, Name = "kachaStatus", DataFormat = DataFormat.Default)]
		public JpKachaStatus kachaStatus
		{
			get { return _kachaStatus; }
			set { _kachaStatus = value; }
		}

		/// <summary>
		/// usedItem here is a Pack under tag 4, while KachaPacketRes.usedItem is an Acquisition
		/// under tag 10. The shared name does not make the two fields compatible.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(4, IsRequired = false, Name = "usedItem", DataFormat = DataFormat.Default)]
		public Pack usedItem
		{
			get { return _usedItem; }
			set { _usedItem = value; }
		}
	}

	// Token: 0x0200034F RID: 847
	[Serializable]
	[ProtoContract(Name = "JpKachaResult")]
	public class JpKachaResult : IExtensible
	{
		// Token: 0x04000A7C RID: 2684
		private int _rewardType;

		// Token: 0x04000A7D RID: 2685
		private Pack _showItem;

		// Token: 0x04000A7E RID: 2686
		private Pack _realGetItem;

		// Token: 0x04000A7F RID: 2687
		private Partner _partner;

		// Token: 0x04000A80 RID: 2688
		private Equipment _equipments;

		// Token: 0x04000A81 RID: 2689
		private HolyTreasure _holyTreasures;

		// Token: 0x04000A82 RID: 2690
		private Treasure _treasures;

		// Token: 0x04000A83 RID: 2691
		private int _getStatus;

		// Token: 0x04000A84 RID: 2692
		private long _getTime;

		// Token: 0x04000A85 RID: 2693
		private int _groupType;

		// Token: 0x04000A86 RID: 2694
		private IExtension extensionObject;

		/// <summary>
		/// JpKachaResult mixes required ints with several optional messages. Extra tags are kept in
		/// this store.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// rewardType is a bare required int here, unlike the KachaRewardTypeEnum in KachaCourse,
		/// so values are not limited to named members.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "rewardType", DataFormat = DataFormat.TwosComplement)]
		public int rewardType
		{
			get { return _rewardType; }
			set { _rewardType = value; }
		}

		/// <summary>
		/// showItem and realGetItem are separate optional Pack fields (tags 2 and 3). Either or
		/// both may be null, and neither is copied from the other by this class.
		/// </summary>
		[ProtoMember(2, IsRequired = false, Name = "showItem", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Pack showItem
		{
			get { return _showItem; }
			set { _showItem = value; }
		}

		[DefaultValue(null)]
		[ProtoMember(3, IsRequired = false, Name = "realGetItem", DataFormat = DataFormat.Default)]
		public Pack realGetItem
		{
			get { return _realGetItem; }
			set { _realGetItem = value; }
		}

		/// <summary>
		/// partner is optional and null when tag 4 is absent.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(4, IsRequired = false, Name = "partner", DataFormat = DataFormat.Default)]
		public Partner partner
		{
			get { return _partner; }
			set { _partner = value; }
		}

		/// <summary>
		/// equipments, holyTreasures and treasures each hold a single message, not a list. Like
		/// partner, each is null when its tag is absent and omitted when null.
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = "equipments", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Equipment equipments
		{
			get { return _equipments; }
			set { _equipments = value; }
		}

		[ProtoMember(6, IsRequired = false, Name = "holyTreasures", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public HolyTreasure holyTreasures
		{
			get { return _holyTreasures; }
			set { _holyTreasures = value; }
		}

		[ProtoMember(7, IsRequired = false, Name = "treasures", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Treasure treasures
		{
			get { return _treasures; }
			set { _treasures = value; }
		}

		/// <summary>
		/// getStatus is required and always written.
		/// </summary>
		[ProtoMember(8, IsRequired = true, Name = "getStatus", DataFormat = DataFormat.TwosComplement)]
		public int getStatus
		{
			get { return _getStatus; }
			set { _getStatus = value; }
		}

		/// <summary>
		/// getTime is optional with DefaultValue(0L), so 0 is not written and a missing tag reads
		/// as 0. This is unlike KachaCourse.getTime, which is required.
		/// </summary>
		[DefaultValue(0L)]
		[ProtoMember(9, IsRequired = false, Name = "getTime", DataFormat = DataFormat.TwosComplement)]
		public long getTime
		{
			get { return _getTime; }
			set { _getTime = value; }
		}

		/// <summary>
		/// groupType is required even though it has the highest tag, 10. An encoded result always
		/// ends with it in tag order.
		/// </summary>
		[ProtoMember(10, IsRequired = true, Name = "groupType", DataFormat = DataFormat.TwosComplement)]
		public int groupType
		{
			get { return _groupType; }
			set { _groupType = value; }
		}
	}

	// Token: 0x02000350 RID: 848
	[Serializable]
	[ProtoContract(Name = "JpKachaStatus")]
	public class JpKachaStatus : IExtensible
	{
		// Token: 0x04000A87 RID: 2695
		private int _kachaSid;

		// Token: 0x04000A88 RID: 2696
		private long _nextFreeKachaTime;

		// Token: 0x04000A89 RID: 2697
		private int _limit_num;

		// Token: 0x04000A8A RID: 2698
		private int _accumulate_num;

		// Token: 0x04000A8B RID: 2699
		private IExtension extensionObject;

		/// <summary>
		/// JpKachaStatus has four required scalars and keeps any other tags here.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// kachaSid is a required int, written even at 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "kachaSid", DataFormat = DataFormat.TwosComplement)]
		public int kachaSid
		{
			get { return _kachaSid; }
			set { _kachaSid = value; }
		}

		/// <summary>
		/// nextFreeKachaTime is a required long. Negative values would take ten bytes as a
		/// TwosComplement varint.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "nextFreeKachaTime", DataFormat = DataFormat.TwosComplement)]
		public long nextFreeKachaTime
		{
			get { return _nextFreeKachaTime; }
			set { _nextFreeKachaTime = value; }
		}

		/// <summary>
		/// limit_num and accumulate_num are independent required ints. This class does not check
		/// one against the other.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "limit_num", DataFormat = DataFormat.TwosComplement)]
		public int limit_num
		{
			get { return _limit_num; }
			set { _limit_num = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "accumulate_num", DataFormat = DataFormat.TwosComplement)]
		public int accumulate_num
		{
			get { return _accumulate_num; }
			set { _accumulate_num = value; }
		}
	}

	// Token: 0x02000351 RID: 849
	[Serializable]
	[ProtoContract(Name = "JpKachaReward")]
	public class JpKachaReward : IExtensible
	{
		// Token: 0x04000A8C RID: 2700
		private int _rewardSid;

		// Token: 0x04000A8D RID: 2701
		private int _groupSid;

		// Token: 0x04000A8E RID: 2702
		private int _rewardType;

		// Token: 0x04000A8F RID: 2703
		private long _rewardId;

		// Token: 0x04000A90 RID: 2704
		private int _rewardAmount;

		// Token: 0x04000A91 RID: 2705
		private IExtension extensionObject;

		/// <summary>
		/// JpKachaReward has five required scalars. Unknown tags are kept here.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// rewardSid and groupSid are required ints under tags 1 and 2.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "rewardSid", DataFormat = DataFormat.TwosComplement)]
		public int rewardSid
		{
			get { return _rewardSid; }
			set { _rewardSid = value; }
		}

		[ProtoMember(2, IsRequired = true, Name = "groupSid", DataFormat = DataFormat.TwosComplement)]
		public int groupSid
		{
			get { return _groupSid; }
			set { _groupSid = value; }
		}

		[ProtoMember(3, IsRequired = true, Name = "rewardType", DataFormat = DataFormat.TwosComplement)]
		public int rewardType
		{
			get { return _rewardType; }
			set { _rewardType = value; }
		}

		/// <summary>
		/// rewardId and rewardAmount use tags 4 and 5 here but tags 3 and 4 in KachaCourse. The two
		/// messages are not wire-compatible despite their matching field names.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name = "rewardId", DataFormat = DataFormat.TwosComplement)]
		public long rewardId
		{
			get { return _rewardId; }
			set { _rewardId = value; }
		}

		[ProtoMember(5, IsRequired = true, Name = "rewardAmount", DataFormat = DataFormat.TwosComplement)]
		public int rewardAmount
		{
			get { return _rewardAmount; }
			set { _rewardAmount = value; }
		}
	}

	/// <summary>
	/// Names the kacha pools. KachaDetail.kachaType carries one of these values as an int.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = "Kacha")]
	public class Kacha : IExtensible
	{
		/// <summary>
		/// Stays null until GetExtensionObject is asked to create it. Kacha declares no members, so
		/// an instance serializes to nothing but extension data.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// Values run from 1 to 16 with no gap, and each ProtoEnum Value equals its C# value. A
		/// wire number and a cast agree: (Kacha.KachaType)5 is FIRST_EIQUIPMENT_WEAPON, and 16 is
		/// UNION.
		/// </summary>
		[ProtoContract(Name = "KachaType")]
		public enum KachaType
		{
			[ProtoEnum(Name = "FIRST_CHARACTOR", Value = 1)]
			FIRST_CHARACTOR = 1,
			[ProtoEnum(Name = "PURE_MONEY_21", Value = 2)]
			PURE_MONEY_21 = 2,
			[ProtoEnum(Name = "PURE_MONEY_49", Value = 3)]
			PURE_MONEY_49 = 3,
			[ProtoEnum(Name = "FIRST_EIQUIPMENT", Value = 4)]
			FIRST_EIQUIPMENT = 4,
			[ProtoEnum(Name = "FIRST_EIQUIPMENT_WEAPON", Value = 5)]
			FIRST_EIQUIPMENT_WEAPON = 5,
			[ProtoEnum(Name = "FIRST_EIQUIPMENT_FU", Value = 6)]
			FIRST_EIQUIPMENT_FU = 6,
			[ProtoEnum(Name = "FIRST_EIQUIPMENT_BOOK", Value = 7)]
			FIRST_EIQUIPMENT_BOOK = 7,
			[ProtoEnum(Name = "FIRST_EIQUIPMENT_ACC", Value = 8)]
			FIRST_EIQUIPMENT_ACC = 8,
			[ProtoEnum(Name = "COMMON_MONEY", Value = 9)]
			COMMON_MONEY = 9,
			[ProtoEnum(Name = "FRIEND", Value = 10)]
			FRIEND = 10,
			[ProtoEnum(Name = "FRIEND_2", Value = 11)]
			FRIEND_2 = 11,
			[ProtoEnum(Name = "CIRCLE", Value = 12)]
			CIRCLE = 12,
			[ProtoEnum(Name = "GODDESS", Value = 13)]
			GODDESS = 13,
			[ProtoEnum(Name = "ORIGIN", Value = 14)]
			ORIGIN = 14,
			[ProtoEnum(Name = "SEX", Value = 15)]
			SEX = 15,
			[ProtoEnum(Name = "UNION", Value = 16)]
			UNION = 16
		}
	}
}
