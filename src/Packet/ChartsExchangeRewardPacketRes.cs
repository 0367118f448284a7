/*
 * Reply to an exchange request with a required errorCode and a required Acquisition item.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsExchangeRewardPacketRes")]
	public class ChartsExchangeRewardPacketRes : IExtensible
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

		private Acquisition _item;
		/// <summary>
		/// Unlike the optional equipment in ChangeEquipmentPacketRes, item has no DefaultValue and
		/// is marked required; it is written as a length-prefixed nested message.
		/// </summary>
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.Default, Name="item")]
		public Acquisition item
		{
			get
			{
				return this._item;
			}
			set
			{
				this._item = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
