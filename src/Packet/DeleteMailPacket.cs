/*
 * Protobuf-net message that lists mail ids as repeated int field 1.
 */
namespace Packet
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name="DeleteMailPacket"), Serializable]
    public class DeleteMailPacket : IExtensible
    {
        private IExtension extensionObject;
        /// <summary>
        /// Readonly and preinitialised, so mailId is never null; protobuf-net fills this same list
        /// by adding to it on deserialize.
        /// </summary>
        private readonly List<int> _mailId = new List<int>();

        public DeleteMailPacket()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => 
            Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);

        /// <summary>
        /// Not required, so an empty list writes nothing and reads back as an empty list.
        /// </summary>
        [ProtoMember(1, Name="mailId", DataFormat=DataFormat.TwosComplement)]
        public List<int> mailId =>
            this._mailId;
    }
}
