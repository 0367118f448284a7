/*
 * Protobuf-net record that pairs an instance id with a holyTreasureId, plus an IsNew flag that is
 * not serialised. detail resolves the HallowsData for holyTreasureId and caches it. It reloads
 * whenever the cached entry's id no longer equals holyTreasureId, so a change to holyTreasureId is
 * picked up on the next read.
 */
namespace Packet
{
    using Newtonsoft.Json;
    using ProtoBuf;
    using System;
    using System.Linq;

    [Serializable, ProtoContract(Name="HolyTreasure")]
    public class HolyTreasure : IExtensible
    {
        private HallowsData _detail;
        private bool isNew;
        private int _id;
        private long _holyTreasureId;
        private IExtension extensionObject;

        public HolyTreasure()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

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

        [ProtoMember(2, IsRequired=true, Name="holyTreasureId", DataFormat=DataFormat.TwosComplement)]
        public long holyTreasureId
        {
            get
            {
                return this._holyTreasureId;
            }
            set
            {
                this._holyTreasureId = value;
            }
        }

        /// <summary>
        /// If no entry matches, the cache stays null and every read scans the whole source again;
        /// Json.NET skips this property.
        /// </summary>
        [JsonIgnore]
        public HallowsData detail
        {
            get
            {
                if ((this._detail == null) || (this._detail.id != this.holyTreasureId))
                {
                    HallowsData[] source = TeldatiaModuleManager.dataModule.LoadSourceData<HallowsData>();
                    this._detail = source.FirstOrDefault<HallowsData>(x => x.id == this.holyTreasureId);
                }
                return this._detail;
            }
        }

        /// <summary>
        /// Unlike Equipment.IsNew, this flag has no unlock gate and is not part of the protobuf
        /// contract.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return this.isNew;
            }
            set
            {
                this.isNew = value;
            }
        }
    }
}
