/*
 * Reply message with three required varint integers, errorCode, version and refreshState, numbered
 * 1 to 3.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashVerCheckPacketRes")]
	public class CashVerCheckPacketRes : IExtensible
	{
		private int _errorCode;
		/// <summary>
		/// Required fields are written even at their default value, so an errorCode of 0 still
		/// costs two bytes on the wire, 0x08 0x00.
		/// </summary>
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

		private int _version;
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="version")]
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

		private int _refreshState;
		/// <summary>
		/// refreshState is a raw int; no enum limits its values here.
		/// </summary>
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="refreshState")]
		public int refreshState
		{
			get
			{
				return this._refreshState;
			}
			set
			{
				this._refreshState = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
