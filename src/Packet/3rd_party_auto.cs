/*
 * Protobuf-net message contracts for the game's network packets. Each class maps its properties to
 * numbered protobuf fields through ProtoMember, and the tag number, not the member name or its
 * order, identifies a field on the wire. Each class also keeps unknown fields in a lazily created
 * extension object through IExtensible. Repeated fields are readonly lists exposed only through
 * getters, so deserialization and callers fill them by adding to the existing list. Acquisition is
 * the only class with logic of its own, an IsEmpty check over its four item lists.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System;

#pragma warning disable 1591

namespace Packet
{
    /// <summary>
    /// Reports progress on one entry keyed by id; all three fields are required, so each is written
    /// even when it holds 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AchievementData")]
    public class AchievementData : global::ProtoBuf.IExtensible
    {
        private long _id;
        private int _progress;
        private int _type;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired = true makes the serializer emit the field even at its default, so an id of 0
        /// still goes on the wire; TwosComplement is plain varint encoding, so a negative value
        /// takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Explicit interface implementation, so it only shows through an IExtensible reference;
        /// Extensible.GetExtensionObject creates the backing object on first use when
        /// createIfMissing is true and otherwise may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries a single required count; with no other fields, the message is just tag 1 and its
    /// varint.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AchievementInitPacket")]
    public class AchievementInitPacket : global::ProtoBuf.IExtensible
    {
        private int _times;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int times
        {
            get { return _times; }
            set { _times = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A bundle of granted items split by kind, plus a flag field. It is used both as a packet body
    /// and as a merge target when several grants are shown together.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Acquisition")]
    public class Acquisition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Not required and paired with DefaultValue(0), so a value of 0 is left out of the output
        /// and a message without tag 5 reads back as 0.
        /// </summary>
        private int _sendToMailBox = default(int);
        /// <summary>
        /// Readonly and created with the object, so the getter returns the same list for the
        /// object's lifetime; replacing contents means Clear/AddRange, not assignment.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _packs = new global::System.Collections.Generic.List<global::Packet.Pack>();
        private readonly global::System.Collections.Generic.List<global::Packet.Equipment> _equipments = new global::System.Collections.Generic.List<global::Packet.Equipment>();
        private readonly global::System.Collections.Generic.List<global::Packet.Treasure> _treasures = new global::System.Collections.Generic.List<global::Packet.Treasure>();
        private readonly global::System.Collections.Generic.List<global::Packet.HolyTreasure> _holyTreasures = new global::System.Collections.Generic.List<global::Packet.HolyTreasure>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, Name = @"packs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.Pack> packs
        {
            get { return _packs; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"equipments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.Equipment> equipments
        {
            get { return _equipments; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"treasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.Treasure> treasures
        {
            get { return _treasures; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"holyTreasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.HolyTreasure> holyTreasures
        {
            get { return _holyTreasures; }
        }

        /// <summary>
        /// DefaultValue must match the field initializer above, or an omitted tag and a fresh
        /// object would disagree on the value.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"sendToMailBox", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sendToMailBox
        {
            get { return _sendToMailBox; }
            set { _sendToMailBox = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Returns false at the first of packs, equipments, treasures and holyTreasures whose first
        /// entry is non-null, checked in that order; only index 0 of each list is inspected, and
        /// sendToMailBox plays no part.
        /// </summary>
        public bool IsEmpty()
        {
            if (this.packs != null && this.packs.Count > 0 && this.packs[0] != null)
            {
                return false;
            }

            if (this.equipments != null && this.equipments.Count > 0 && this.equipments[0] != null)
            {
                return false;
            }

            if (this.treasures != null && this.treasures.Count > 0 && this.treasures[0] != null)
            {
                return false;
            }

            if (this.holyTreasures != null && this.holyTreasures.Count > 0 && this.holyTreasures[0] != null)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Syncs an amount together with a long time value; the code gives no unit for lastAddApTime,
    /// so callers must agree on it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActionPointSyncPacket")]
    public class ActionPointSyncPacket : global::ProtoBuf.IExtensible
    {
        private int _apAmount;
        private long _lastAddApTime;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"apAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int apAmount
        {
            get { return _apAmount; }
            set { _apAmount = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"lastAddApTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lastAddApTime
        {
            get { return _lastAddApTime; }
            set { _lastAddApTime = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request carrying one partner id; its reply type below returns only an errorCode.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActiveSuitPacket")]
    public class ActiveSuitPacket : global::ProtoBuf.IExtensible
    {
        private long _partnerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The reply holds only an errorCode, whose meaning is defined by the caller, not here.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActiveSuitPacketRes")]
    public class ActiveSuitPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Tags run 1–8, but detail (tag 6) sits between context and endTime in the attributes;
    /// changing a tag number breaks compatibility with existing peers, while reordering members
    /// does not.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityAchievementData")]
    public class ActivityAchievementData : global::ProtoBuf.IExtensible
    {
        private int _id;
        private int _index;
        private int _type;
        private string _title;
        private string _context;
        private long _endTime;
        private long _receiveTime;
        /// <summary>
        /// A repeated embedded message, one ActivityAchievementDetail per element; the list is
        /// never replaced, only added to.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ActivityAchievementDetail> _detail = new global::System.Collections.Generic.List<global::Packet.ActivityAchievementDetail>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Strings are required here, so a null title would have nothing to write for a field that
        /// must be present; set both title and context before serializing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"context", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string context
        {
            get { return _context; }
            set { _context = value; }
        }

        [global::ProtoBuf.ProtoMember(6, Name = @"detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.ActivityAchievementDetail> detail
        {
            get { return _detail; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"receiveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long receiveTime
        {
            get { return _receiveTime; }
            set { _receiveTime = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One step of an activity achievement, with a free-text list, a reward item list and several
    /// required integers.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityAchievementDetail")]
    public class ActivityAchievementDetail : global::ProtoBuf.IExtensible
    {
        private int _id;
        private int _type;
        private int _maxProgress;
        private int _detailOrder;
        private int _vipExp;
        /// <summary>
        /// A repeated string field; each element is written as its own tag 3 entry in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _detail = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// Rewards for this step as ItemAmount messages; may be empty, since the field is not
        /// required.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.ItemAmount> _items = new global::System.Collections.Generic.List<global::Packet.ItemAmount>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> detail
        {
            get { return _detail; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"maxProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxProgress
        {
            get { return _maxProgress; }
            set { _maxProgress = value; }
        }

        [global::ProtoBuf.ProtoMember(5, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.ItemAmount> items
        {
            get { return _items; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"detailOrder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int detailOrder
        {
            get { return _detailOrder; }
            set { _detailOrder = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"vipExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipExp
        {
            get { return _vipExp; }
            set { _vipExp = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps a BattlePacket with the activity it belongs to; DataFormat.Default on a class member
    /// means it is written as a length-prefixed embedded message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityBattlePacket")]
    public class ActivityBattlePacket : global::ProtoBuf.IExtensible
    {
        private long _activityDataId;
        private global::Packet.BattlePacket _battlePacket;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activityDataId
        {
            get { return _activityDataId; }
            set { _activityDataId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"battlePacket", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.BattlePacket battlePacket
        {
            get { return _battlePacket; }
            set { _battlePacket = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs a bonus kind with the items it grants; both fields are required, so acquisition must
    /// be set before serializing.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityBonus")]
    public class ActivityBonus : global::ProtoBuf.IExtensible
    {
        private global::Packet.ActivityBonus.BonusType _type;
        private global::Packet.Acquisition _acquisition;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An enum with TwosComplement is written as the varint of its numeric value, e.g.
        /// ExtraDrop goes out as 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::Packet.ActivityBonus.BonusType type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"acquisition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Acquisition acquisition
        {
            get { return _acquisition; }
            set { _acquisition = value; }
        }

        /// <summary>
        /// Neither member has the value 0, so a freshly built ActivityBonus holds a type matching
        /// no named member until type is assigned.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"BonusType")]
        public enum BonusType
        {

            [global::ProtoBuf.ProtoEnum(Name = @"DesignationTypeBonus", Value = 1)]
            DesignationTypeBonus = 1,

            [global::ProtoBuf.ProtoEnum(Name = @"ExtraDrop", Value = 2)]
            ExtraDrop = 2
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same shape as ActivityBattlePacket, with a RaidPacket as the embedded message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityRaidPacket")]
    public class ActivityRaidPacket : global::ProtoBuf.IExtensible
    {
        private long _activityDataId;
        private global::Packet.RaidPacket _raidPacket;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"activityDataId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activityDataId
        {
            get { return _activityDataId; }
            set { _activityDataId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"raidPacket", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.RaidPacket raidPacket
        {
            get { return _raidPacket; }
            set { _raidPacket = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request naming a partner and the packs to spend on it; items may be empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AddExpByItemPacket")]
    public class AddExpByItemPacket : global::ProtoBuf.IExtensible
    {
        private long _partnerId;
        private readonly global::System.Collections.Generic.List<global::Packet.Pack> _items = new global::System.Collections.Generic.List<global::Packet.Pack>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::Packet.Pack> items
        {
            get { return _items; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply with a required errorCode and multiple, plus an optional pack that may be absent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AddExpByItemPacketRes")]
    public class AddExpByItemPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private int _multiple;
        private global::Packet.Pack _partnerCrystal = null;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"multiple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int multiple
        {
            get { return _multiple; }
            set { _multiple = value; }
        }

        /// <summary>
        /// With DefaultValue(null) and IsRequired = false, a null partnerCrystal is not written,
        /// and a reply without tag 3 leaves it null, so readers must check for null.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"partnerCrystal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Pack partnerCrystal
        {
            get { return _partnerCrystal; }
            set { _partnerCrystal = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps one Friend message as a required embedded field.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AddFriendPacket")]
    public class AddFriendPacket : global::ProtoBuf.IExtensible
    {
        private global::Packet.Friend _friend;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"friend", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.Friend friend
        {
            get { return _friend; }
            set { _friend = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AlbumGetCharacterDetailPacket")]
    public class AlbumGetCharacterDetailPacket : global::ProtoBuf.IExtensible
    {
        private long _partnerId;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"partnerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long partnerId
        {
            get { return _partnerId; }
            set { _partnerId = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply carrying an error code and a list of integers for one partner.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AlbumGetCharacterDetailPacketRes")]
    public class AlbumGetCharacterDetailPacketRes : global::ProtoBuf.IExtensible
    {
        private int _errorCode;
        private readonly global::System.Collections.Generic.List<int> _partnerDetail = new global::System.Collections.Generic.List<int>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// IsPacked is not set, so each int is written with its own tag 2 key rather than as one
        /// packed block.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"partnerDetail", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> partnerDetail
        {
            get { return _partnerDetail; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A message with no fields; the request is identified by its type alone and serializes to no
    /// bytes unless extension data was attached.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AlbumGetCharacterMissionPacket")]
    public class AlbumGetCharacterMissionPacket : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

#pragma warning restore 1591
