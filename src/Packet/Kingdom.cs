/*
 * Wraps a kingdom id and its list of countries as a protobuf message and links the id to a static
 * KingdomData record. The record is looked up lazily and cached, and Replace lets an existing
 * instance take on another instance's contents in place.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Kingdom")]
    public class Kingdom : global::ProtoBuf.IExtensible
    {
		private long _kingdomId;
		private readonly global::System.Collections.Generic.List<Country> _countryArray = new global::System.Collections.Generic.List<Country>();

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

        private KingdomData _detail;
        [JsonIgnore]
        public KingdomData detail
        {
            get
            {
                // Reload when nothing is cached or kingdomId has changed since the last lookup; if
                // no record matches, _detail stays null and the next read searches the table
                // again.
                if (_detail == null || _detail.id != kingdomId)
                {
                    KingdomData[] kingdomDataArray = TeldatiaModuleManager.dataModule.LoadSourceData<KingdomData>();
                    _detail =  kingdomDataArray.FirstOrDefault(x => x.id == kingdomId);
                }
                return _detail;
            }
        }

        public void Replace(Kingdom _kingdom)
        {
            this.kingdomId = _kingdom.kingdomId;
            // Clears and refills the same list instance rather than swapping it, since the list
            // field is readonly and the property has no setter.
            this.countryArray.Clear();
            this.countryArray.AddRange(_kingdom.countryArray);
        }

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"kingdomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long kingdomId
		{
			get { return _kingdomId; }
			set { _kingdomId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, Name = @"countryArray", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Country> countryArray
		{
			get { return _countryArray; }
		}
    }
}
