/*
 * Reply with a required errorCode and two optional fields, an equipment message and
 * deleteEquipmentSid.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChangeEquipmentPacketRes")]
	public class ChangeEquipmentPacketRes : IExtensible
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

		private Equipment _equipment;
		/// <summary>
		/// Optional with DefaultValue null: when it is unset nothing is written, and reading a
		/// message without field 2 leaves the property null, so readers must check it before use.
		/// </summary>
		[DefaultValue(null), ProtoMember(2, IsRequired=false, DataFormat=DataFormat.Default, Name="equipment")]
		public Equipment equipment
		{
			get
			{
				return this._equipment;
			}
			set
			{
				this._equipment = value;
			}
		}

		private int _deleteEquipmentSid;
		/// <summary>
		/// A value of 0 matches DefaultValue and is skipped on write, so a 0 that was sent and a
		/// missing field read back the same.
		/// </summary>
		[DefaultValue(0), ProtoMember(3, IsRequired=false, DataFormat=DataFormat.TwosComplement, Name="deleteEquipmentSid")]
		public int deleteEquipmentSid
		{
			get
			{
				return this._deleteEquipmentSid;
			}
			set
			{
				this._deleteEquipmentSid = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
