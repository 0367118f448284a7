/*
 * Defines a protobuf-net message pairing an integer bondingId at tag 1 with an integer section at
 * tag 2, both required and written as plain varints.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PartnerBondingDetail")]
	public class PartnerBondingDetail : IExtensible
	{
		private int _bondingId;
		private int _section;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="bondingId", DataFormat=DataFormat.TwosComplement)]
		public int bondingId
		{
			get
			{
				return this._bondingId;
			}
			set
			{
				this._bondingId = value;
			}
		}

		[ProtoMember(2, IsRequired=true, Name="section", DataFormat=DataFormat.TwosComplement)]
		public int section
		{
			get
			{
				return this._section;
			}
			set
			{
				this._section = value;
			}
		}

		/// <summary>
		/// Returns the extension store kept in extensionObject, creating it only when
		/// createIfMissing is true. protobuf-net uses this store to hold fields the class does not
		/// declare, so they survive a read followed by a write.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
