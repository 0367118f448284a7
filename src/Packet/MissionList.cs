/*
 * Carries one mission list's runtime state (its id, current mission, reset count, progress, bonus
 * state, completion count and next battle time) as a protobuf message. The static MissionListData
 * record for the id is fetched lazily and cached, and Replace overwrites this instance's state
 * from another so existing references to it see the update.
 */
using ProtoBuf;
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionList")]
    public class MissionList : global::ProtoBuf.IExtensible
    {
		private long _missionListId;
		private Mission _mission;
		private int _resetCount;
		private int _progress;
		private int _bonusReceive;
		private long _nextBattleTime;
		private int _completeTimes;

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

        private MissionListData _detail;
        [JsonIgnore]
        public MissionListData detail
        {
            get
            {
                // Re-query when nothing is cached or missionListId no longer matches the cached
                // record's id; a missing record leaves _detail null, so the next read searches
                // again.
                if (_detail == null || _detail.id != missionListId)
                {
                    MissionListData[] missionListDataArray = TeldatiaModuleManager.dataModule.LoadSourceData<MissionListData>();
                    _detail =  missionListDataArray.FirstOrDefault(x => x.id == missionListId);
                }
                return _detail;
            }
            
        }

        /// <summary>
        /// Assigns all seven protobuf fields from the other instance; _detail is not touched here
        /// and is refreshed by the detail getter once missionListId differs from it.
        /// </summary>
        public void Replace(MissionList _missionList)
        {
            missionListId = _missionList.missionListId;
            mission = _missionList.mission;
            resetCount = _missionList.resetCount;
            progress = _missionList.progress;
            bonusReceive = _missionList.bonusReceive;
            completeTimes = _missionList.completeTimes;
            nextBattleTime = _missionList.nextBattleTime;
        }

		/// <summary>
		/// Field numbers 1 to 7 are the wire tags and must stay stable for already encoded data to
		/// decode the same way.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"missionListId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long missionListId
		{
			get { return _missionListId; }
			set { _missionListId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public Mission mission
		{
			get { return _mission; }
			set { _mission = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"resetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int resetCount
		{
			get { return _resetCount; }
			set { _resetCount = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"bonusReceive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bonusReceive
		{
			get { return _bonusReceive; }
			set { _bonusReceive = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"nextBattleTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long nextBattleTime
		{
			get { return _nextBattleTime; }
			set { _nextBattleTime = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"completeTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int completeTimes
		{
			get { return _completeTimes; }
			set { _completeTimes = value; }
		}
	}
}
