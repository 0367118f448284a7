/*
 * Defines a protobuf-net message with a required errorCode at tag 1, an Acquisition named items at
 * tag 2, an integer vipLv at tag 3 and an integer vieExp at tag 4.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageBuyLvUpPacketRes")]
	public class PackageBuyLvUpPacketRes : IExtensible
	{
		private int _errorCode;
		private Acquisition _items;
		private int _vieExp;
		private int _vipLv;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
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

		[ProtoMember(2, IsRequired=true, Name="items", DataFormat=DataFormat.Default)]
		public Acquisition items
		{
			get
			{
				return this._items;
			}
			set
			{
				this._items = value;
			}
		}

		/// <summary>
		/// vieExp is tag 4 and vipLv is tag 3, even though vieExp is declared first. Swapping
		/// either tag would make the two values trade places for any peer still using the old
		/// numbers.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="vieExp", DataFormat=DataFormat.TwosComplement)]
		public int vieExp
		{
			get
			{
				return this._vieExp;
			}
			set
			{
				this._vieExp = value;
			}
		}

		[ProtoMember(3, IsRequired=true, Name="vipLv", DataFormat=DataFormat.TwosComplement)]
		public int vipLv
		{
			get
			{
				return this._vipLv;
			}
			set
			{
				this._vipLv = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
