/*
 * Protobuf contract for a response with a required integer errorCode (tag 1) and a repeated
 * integer list vipPackCanBuy (tag 2), plus extension storage for fields it does not declare.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet {
    [Serializable, ProtoContract(Name = @"VipGetInfoPacketRes")]
    public class VipGetInfoPacketRes : IExtensible {
        public VipGetInfoPacketRes() {
        }
		
		private int _errorCode;
        [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
        public int errorCode {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Read-only reference; the serializer fills it by adding items, and an absent tag leaves
        /// it empty.
        /// </summary>
        private readonly List<int> _vipPackCanBuy = new List<int>();
        [ProtoMember(2, Name = @"vipPackCanBuy", DataFormat = DataFormat.TwosComplement)]
        public List<int> vipPackCanBuy {
            get { return _vipPackCanBuy; }
        }

		private IExtension extensionObject;
        /// <summary>
        /// Keeps unknown fields so they survive a read and a later write.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
