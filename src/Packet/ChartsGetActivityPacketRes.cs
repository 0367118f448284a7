/*
 * Reply listing charts activities: a required errorCode, a repeated list of ChartsActivityDetail,
 * and an optional flag for a global reward waiting to be collected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsGetActivityPacketRes")]
	public class ChartsGetActivityPacketRes : IExtensible
	{
		private int _errorCode;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
		public int errorCode
		{
			get
			{
				return this._errorCode;
			}
			set
			{
				this._errorCode = value;
			}
		}

		/// <summary>
		/// Each detail is written as its own length-prefixed field-2 entry. The list is set when
		/// the object is built and is never null, so a reply with no details reads back as an empty
		/// list.
		/// </summary>
		private readonly List<ChartsActivityDetail> _details = new List<ChartsActivityDetail>();
		[ProtoMember(2, DataFormat=DataFormat.Default, Name="details")]
		public List<ChartsActivityDetail> details
		{
			get
			{
				return this._details;
			}
		}

		private bool _hasGlobalRewardToGet;
		/// <summary>
		/// false is the default and is not written, so a missing field and an explicit false read
		/// back the same.
		/// </summary>
		[DefaultValue(false), ProtoMember(3, IsRequired=false, DataFormat=DataFormat.Default, Name="hasGlobalRewardToGet")]
		public bool hasGlobalRewardToGet
		{
			get
			{
				return this._hasGlobalRewardToGet;
			}
			set
			{
				this._hasGlobalRewardToGet = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
