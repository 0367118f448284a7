/*
 * Carries a list of Marquee messages in one protobuf-net packet. Each entry is written as its own
 * length-prefixed tag-1 record, and the getter-only list is filled in place when the packet is
 * read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
    [ProtoContract(Name = @"DefaultMarqueeInitPacket")]
    [global::System.Serializable]
    public class DefaultMarqueeInitPacket : IExtensible
    {
        private IExtension extensionObject;
        private readonly List<Marquee> _defaultMarquees = new List<Marquee>();

        public DefaultMarqueeInitPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, Name = @"defaultMarquees", DataFormat = DataFormat.Default)]
        public List<Marquee> defaultMarquees
        {
            get
            {
                return this._defaultMarquees;
            }
        }
    }
}
