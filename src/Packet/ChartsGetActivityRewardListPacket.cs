/*
 * Requests the reward list for one activity, identified by the required 64-bit activityId in field
 * 1, the same id that ChartsActivityDetail carries.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsGetActivityRewardListPacket")]
	public class ChartsGetActivityRewardListPacket : IExtensible
	{
		private long _activityId;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="activityId")]
		public long activityId
		{
			get
			{
				return this._activityId;
			}
			set
			{
				this._activityId = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
