/*
 * Pairs a node id with its mission lists as a protobuf message and lazily resolves the id to its
 * static NodeData record. Replace copies another node's id and mission lists into this instance
 * while keeping the same list object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Node")]
    public class Node : global::ProtoBuf.IExtensible
    {
        private long _nodeId;
        private readonly global::System.Collections.Generic.List<MissionList> _missionListArray = new global::System.Collections.Generic.List<MissionList>();

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        private NodeData _detail;
        [JsonIgnore]
        public NodeData detail
        {
            get
            {
                // Reloads when nothing is cached or nodeId has changed; with no matching record
                // _detail stays null and every read repeats the search.
                if (_detail == null || _detail.id != nodeId)
                {
                    NodeData[] nodeDataArray = TeldatiaModuleManager.dataModule.LoadSourceData<NodeData>();
                    _detail =  nodeDataArray.FirstOrDefault(x => x.id == nodeId);
                }

                return _detail;
            }
        }

        public void Replace(Node _node)
        {
            this.nodeId = _node.nodeId;
            this.missionListArray.Clear();
            this.missionListArray.AddRange(_node.missionListArray);
        }

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long nodeId
		{
			get { return _nodeId; }
			set { _nodeId = value; }
		}
		/// <summary>
		/// Getter only: callers and Replace change the list's contents, never the list object
		/// itself.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name = @"missionListArray", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MissionList> missionListArray
		{
			get { return _missionListArray; }
		}
	}
}
