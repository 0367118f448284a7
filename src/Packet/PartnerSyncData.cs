/*
 * Defines a protobuf-net message with a required 64-bit partnerId at tag 1 and the required
 * integers partnerHP at tag 2 and partnerPower at tag 3. It is the element type of the list in
 * PartnerSyncPacket.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PartnerSyncData")]
	public class PartnerSyncData : IExtensible
	{
		private long _partnerId;
		private int _partnerHP;
		private int _partnerPower;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="partnerId", DataFormat=DataFormat.TwosComplement)]
		public long partnerId
		{
			get
			{
				return this._partnerId;
			}
			set
			{
				this._partnerId = value;
			}
		}

		/// <summary>
		/// Both integers use TwosComplement. A value from 0 to 127 takes one byte after the tag,
		/// while any negative value takes ten.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="partnerHP", DataFormat=DataFormat.TwosComplement)]
		public int partnerHP
		{
			get
			{
				return this._partnerHP;
			}
			set
			{
				this._partnerHP = value;
			}
		}

		[ProtoMember(3, IsRequired=true, Name="partnerPower", DataFormat=DataFormat.TwosComplement)]
		public int partnerPower
		{
			get
			{
				return this._partnerPower;
			}
			set
			{
				this._partnerPower = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
