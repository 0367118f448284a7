/*
 * Holds a country id and its node list as a protobuf-net message, and looks up the matching
 * CountryData row on demand. The detail property caches that row and reloads it whenever the
 * cached row's id differs from countryId. Replace changes the id and refills the nodes in place,
 * so it needs no explicit cache reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Newtonsoft.Json;

namespace Packet
{
    [ProtoContract(Name = @"Country")]
    [global::System.Serializable]
    public class Country : IExtensible
    {
        private long _countryId;
        private IExtension extensionObject;
        private CountryData _detail;

        /// <summary>
        /// Getter-only and readonly, so both protobuf-net and Replace fill this same instance
        /// instead of assigning a new list.
        /// </summary>
        private readonly List<Node> _nodeArray = new List<Node>();

        public Country()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject,
                createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = @"countryId", DataFormat = DataFormat.TwosComplement)]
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

        [ProtoMember(2, Name = @"nodeArray", DataFormat = DataFormat.Default)]
        public List<Node> nodeArray
        {
            get
            {
                return _nodeArray;
            }
        }

        /// <summary>
        /// 国のデータ
        /// </summary>
        [JsonIgnore]
        public CountryData detail
        {
            get
            {
                // Example: after Replace changes countryId from 1 to 2, the cached row still has
                // id 1, so the next read reloads. If no row matches, FirstOrDefault leaves _detail
                // null, and every later read loads and scans again.
                if (_detail == null || _detail.id != countryId)
                {
                    var countryData = TeldatiaModuleManager.dataModule.LoadSourceData<CountryData>();
                    _detail = countryData.FirstOrDefault(x => x.id == countryId);
                }

                return _detail;
            }
        }

        /// <summary>
        /// 国の情報を置き換える
        /// </summary>
        public void Replace(Country _country)
        {
            this.countryId = _country.countryId;

            // Clear followed by AddRange keeps the existing list instance, which the getter-only
            // nodeArray requires.
            this.nodeArray.Clear();
            this.nodeArray.AddRange(_country.nodeArray);
        }
    }
}
