/*
 * Reply carrying a version at tag 1 plus two repeated sub-message lists: JpKachaDetail entries at
 * tag 2 and JpKachaStatus entries at tag 3.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaGetInfoPacketRes")]
	public class JpKachaGetInfoPacketRes : IExtensible
	{
		private int _version;
		/// <summary>
		/// Both lists are readonly and filled in place on decode. They are independent fields, so
		/// nothing in this class ties a status entry to a detail entry by position or count.
		/// </summary>
		private readonly List<JpKachaDetail> _jpKachaDetail = new List<JpKachaDetail>();
		private readonly List<JpKachaStatus> _jpKachaStatus = new List<JpKachaStatus>();
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="version", DataFormat=DataFormat.TwosComplement)]
		public int version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}
		
		[ProtoMember(2, Name="jpKachaDetail", DataFormat=DataFormat.Default)]
		public List<JpKachaDetail> jpKachaDetail
		{
			get
			{
				return this._jpKachaDetail;
			}
		}
		
		[ProtoMember(3, Name="jpKachaStatus", DataFormat=DataFormat.Default)]
		public List<JpKachaStatus> jpKachaStatus
		{
			get
			{
				return this._jpKachaStatus;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
