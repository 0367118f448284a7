/*
 * Request carrying an equipmentSid, a holeIndex and a gemItemId under tags 1 to 3. All three are
 * required varints written even when zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InlaidGemPacket")]
	public class InlaidGemPacket : IExtensible
	{
		private int _equipmentSid;
		private int _holeIndex;
		private long _gemItemId;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="equipmentSid", DataFormat=DataFormat.TwosComplement)]
		public int equipmentSid
		{
			get
			{
				return this._equipmentSid;
			}
			set
			{
				this._equipmentSid = value;
			}
		}
		
		[ProtoMember(2, IsRequired=true, Name="holeIndex", DataFormat=DataFormat.TwosComplement)]
		public int holeIndex
		{
			get
			{
				return this._holeIndex;
			}
			set
			{
				this._holeIndex = value;
			}
		}
		
		/// <summary>
		/// gemItemId is a long while equipmentSid is an int. Changing either type would change how
		/// values outside the int range decode, so both ends of the contract must agree.
		/// </summary>
		[ProtoMember(3, IsRequired=true, Name="gemItemId", DataFormat=DataFormat.TwosComplement)]
		public long gemItemId
		{
			get
			{
				return this._gemItemId;
			}
			set
			{
				this._gemItemId = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
