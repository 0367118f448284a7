/*
 * Defines protobuf-net message contracts for request and response exchanges. Each Find request
 * carries one numeric id (FindCountryPacket adds a type), and its Res partner returns an errorCode
 * plus an optional payload object that stays null when absent. Friend is a nested record carried
 * inside FriendGetListPacketRes, while three friend requests declare no fields at all. The wire
 * format is keyed by the ProtoMember tag numbers, not by property names, so renumbering a tag
 * breaks compatibility with the peer while renaming a property does not. Every class implements
 * IExtensible so fields with undeclared tags survive a decode and re-encode round trip.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packet
{
	/// <summary>
	/// Both countryId and type are IsRequired, so protobuf-net writes them even when they hold 0,
	/// and the receiver sees an explicit zero rather than a missing field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindCountryPacket")]
	public class FindCountryPacket : IExtensible
	{
		public FindCountryPacket()
		{
		}

		/// <summary>
		/// TwosComplement encodes the value as a plain varint: an id of 300 takes two bytes, but
		/// any negative value takes ten bytes, unlike ZigZag encoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="countryId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long countryId
		{
			get
			{
				return this._countryId;
			}
			set
			{
				this._countryId = value;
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

		/// <summary>
		/// Extensible.GetExtensionObject allocates extensionObject through the ref only when
		/// createIfMissing is true and otherwise returns it as it is, possibly null; protobuf-net
		/// keeps fields with tags this class does not declare there.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private long _countryId;

		private int _type;

		/// <summary>
		/// Per-instance store for undeclared-tag data between decode and re-encode.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// errorCode is always written; country is a reference with DefaultValue(null), so it is left
	/// out of the stream when null and stays null after decoding a message that lacks tag 2.
	/// Callers must null-check it.
	/// </summary>
	[global::System.Serializable]
	[global::ProtoBuf.ProtoContract(Name="FindCountryPacketRes")]
	public class FindCountryPacketRes : IExtensible
	{
		public FindCountryPacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="country", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public Country country
		{
			get
			{
				return this._country;
			}
			set
			{
				this._country = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private Country _country;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// The body holds only tag 1 and a varint, so a FindKingdomPacket is byte-identical to a
	/// FindNodePacket or FindMissionListPacket with the same id; the receiver must learn the
	/// message type from outside the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindKingdomPacket")]
	public class FindKingdomPacket : IExtensible
	{
		public FindKingdomPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="kingdomId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long kingdomId
		{
			get
			{
				return this._kingdomId;
			}
			set
			{
				this._kingdomId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private long _kingdomId;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// kingdom uses DataFormat.Default, so it is written as a length-prefixed nested message under
	/// tag 2 and is left out when null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindKingdomPacketRes")]
	public class FindKingdomPacketRes : IExtensible
	{
		public FindKingdomPacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="kingdom", DataFormat=global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public Kingdom kingdom
		{
			get
			{
				return this._kingdom;
			}
			set
			{
				this._kingdom = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private Kingdom _kingdom;

		private global::ProtoBuf.IExtension extensionObject;
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindMissionListPacket")]
	public class FindMissionListPacket : IExtensible
	{
		public FindMissionListPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="missionListId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long missionListId
		{
			get
			{
				return this._missionListId;
			}
			set
			{
				this._missionListId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private long _missionListId;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// errorCode and missionList are independent fields here: nothing in this class ties a nonzero
	/// errorCode to a null missionList, so readers should check both.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindMissionListPacketRes")]
	public class FindMissionListPacketRes : IExtensible
	{
		public FindMissionListPacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="missionList", DataFormat=global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MissionList missionList
		{
			get
			{
				return this._missionList;
			}
			set
			{
				this._missionList = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private MissionList _missionList;

		private global::ProtoBuf.IExtension extensionObject;
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindNodePacket")]
	public class FindNodePacket : IExtensible
	{
		public FindNodePacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="nodeId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long nodeId
		{
			get
			{
				return this._nodeId;
			}
			set
			{
				this._nodeId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private long _nodeId;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Same shape as the other Find responses: a required errorCode plus a node payload that may
	/// decode as null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FindNodePacketRes")]
	public class FindNodePacketRes : IExtensible
	{
		public FindNodePacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="node", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public Node node
		{
			get
			{
				return this._node;
			}
			set
			{
				this._node = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private Node _node;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// count has no range check here; 0 or a negative value is sent as it is, and a negative value
	/// costs ten bytes on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FlipGamePacket")]
	public class FlipGamePacket : IExtensible
	{
		public FlipGamePacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="count", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int count
		{
			get
			{
				return this._count;
			}
			set
			{
				this._count = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _count;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Carries only errorCode, with no payload field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FlipGamePacketRes")]
	public class FlipGamePacketRes : IExtensible
	{
		public FlipGamePacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Declaration order does not matter to protobuf-net, which matches fields by tag; this
	/// response sits ahead of its request class.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ForgeEquipmentPacketRes")]
	public class ForgeEquipmentPacketRes : IExtensible
	{
		public ForgeEquipmentPacketRes()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _errorCode;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Both fields are required ints under tags 1 and 2, so a request that leaves
	/// probabilityUpTimes unset still sends an explicit 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ForgeEquipmentPacket")]
	public class ForgeEquipmentPacket : IExtensible
	{
		public ForgeEquipmentPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="equipmentSid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int equipmentSid
		{
			get
			{
				return this._equipmentSid;
			}
			set
			{
				this._equipmentSid = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="probabilityUpTimes", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int probabilityUpTimes
		{
			get
			{
				return this._probabilityUpTimes;
			}
			set
			{
				this._probabilityUpTimes = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _equipmentSid;

		private int _probabilityUpTimes;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// One friend entry, used as an element of FriendGetListPacketRes.friends. All eleven fields
	/// are required, so numeric fields travel even when 0; the two strings, name and inviteCode,
	/// are written as UTF-8 length-prefixed values under tags 2 and 10.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="Friend")]
	public class Friend : IExtensible
	{
		public Friend()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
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

		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="name", DataFormat=global::ProtoBuf.DataFormat.Default)]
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

		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="playerLv", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int playerLv
		{
			get
			{
				return this._playerLv;
			}
			set
			{
				this._playerLv = value;
			}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="lastLoginTime", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long lastLoginTime
		{
			get
			{
				return this._lastLoginTime;
			}
			set
			{
				this._lastLoginTime = value;
			}
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired=true, Name="partnerId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long partnerId
		{
			get
			{
				return this._partnerId;
			}
			set
			{
				this._partnerId = value;
			}
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired=true, Name="partnerLv", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int partnerLv
		{
			get
			{
				return this._partnerLv;
			}
			set
			{
				this._partnerLv = value;
			}
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired=true, Name="bindingType", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int bindingType
		{
			get
			{
				return this._bindingType;
			}
			set
			{
				this._bindingType = value;
			}
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired=true, Name="isSend", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int isSend
		{
			get
			{
				return this._isSend;
			}
			set
			{
				this._isSend = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired=true, Name="status", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
			}
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired=true, Name="inviteCode", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string inviteCode
		{
			get
			{
				return this._inviteCode;
			}
			set
			{
				this._inviteCode = value;
			}
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired=true, Name="partnerStarRank", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int partnerStarRank
		{
			get
			{
				return this._partnerStarRank;
			}
			set
			{
				this._partnerStarRank = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _id;

		private string _name;

		private int _playerLv;

		private long _lastLoginTime;

		private long _partnerId;

		private int _partnerLv;

		private int _bindingType;

		private int _isSend;

		private int _status;

		private string _inviteCode;

		private int _partnerStarRank;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Carries one required friendSid under tag 1; FriendGiftBroadcastPacket has the identical
	/// layout, so only the surrounding message type tells them apart.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendAgreeBroadcastPacket")]
	public class FriendAgreeBroadcastPacket : IExtensible
	{
		public FriendAgreeBroadcastPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="friendSid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int friendSid
		{
			get
			{
				return this._friendSid;
			}
			set
			{
				this._friendSid = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _friendSid;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// With no fields the request is identified only by its type, and its encoded body is empty
	/// unless extension data was kept.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendGetListPacket")]
	public class FriendGetListPacket : IExtensible
	{
		public FriendGetListPacket()
		{
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private global::ProtoBuf.IExtension extensionObject;
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendGetListPacketRes")]
	public class FriendGetListPacketRes : IExtensible
	{
		/// <summary>
		/// Both lists are created here because the properties are get-only: protobuf-net fills a
		/// get-only collection by calling Add on the instance it finds, so a null list would make
		/// decoding fail. A new instance therefore always starts with two empty lists.
		/// </summary>
		public FriendGetListPacketRes()
		{
			this._friends = new List<Friend>();
			this._giftList = new List<int>();
		}

		/// <summary>
		/// Repeated Friend messages under tag 1, each written as its own length-prefixed entry;
		/// merging into an existing instance appends to the list rather than replacing it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name="friends", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<Friend> friends
		{
			get
			{
				return this._friends;
			}
		}

		/// <summary>
		/// Repeated int under tag 2 without IsPacked, so each value is written with its own tag; an
		/// empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name="giftList", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> giftList
		{
			get
			{
				return this._giftList;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// readonly fixes the list reference only; its contents stay mutable through the property.
		/// </summary>
		private readonly List<Friend> _friends;

		private readonly List<int> _giftList;

		private global::ProtoBuf.IExtension extensionObject;
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendGiftBroadcastPacket")]
	public class FriendGiftBroadcastPacket : IExtensible
	{
		public FriendGiftBroadcastPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="friendSid", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int friendSid
		{
			get
			{
				return this._friendSid;
			}
			set
			{
				this._friendSid = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _friendSid;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Field-less request like FriendGetListPacket; its body is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendGiftListPacket")]
	public class FriendGiftListPacket : IExtensible
	{
		public FriendGiftListPacket()
		{
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private global::ProtoBuf.IExtension extensionObject;
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendGiftListPacketRes")]
	public class FriendGiftListPacketRes : IExtensible
	{
		/// <summary>
		/// ids is created up front for the same get-only-collection reason as in
		/// FriendGetListPacketRes, so it is never null.
		/// </summary>
		public FriendGiftListPacketRes()
		{
			this._ids = new List<int>();
		}

		/// <summary>
		/// Unpacked repeated int: three ids encode as three separate tag and varint pairs.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name="ids", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> ids
		{
			get
			{
				return this._ids;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private readonly List<int> _ids;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// newHint is required, so an explicit 0 is still written.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendInitPacket")]
	public class FriendInitPacket : IExtensible
	{
		public FriendInitPacket()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="newHint", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int newHint
		{
			get
			{
				return this._newHint;
			}
			set
			{
				this._newHint = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _newHint;

		private global::ProtoBuf.IExtension extensionObject;
	}

	/// <summary>
	/// Another field-less request; undeclared tags a sender adds are kept in extensionObject rather
	/// than dropped.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="FriendInvitationListPacket")]
	public class FriendInvitationListPacket : IExtensible
	{
		public FriendInvitationListPacket()
		{
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private global::ProtoBuf.IExtension extensionObject;
	}
}
