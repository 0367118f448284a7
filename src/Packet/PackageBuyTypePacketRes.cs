/*
 * Defines a protobuf-net message carrying a required errorCode at tag 1, a repeated list of
 * Acquisition at tag 2 and a required integer ratioValue at tag 3.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageBuyTypePacketRes")]
	public class PackageBuyTypePacketRes : IExtensible
	{
		private int _errorCode;
		/// <summary>
		/// The list is created with the object and has no setter, so it is empty, not null, when no
		/// tag-2 entries arrive. A sender adds entries through the getter.
		/// </summary>
		private readonly List<Acquisition> _items = new List<Acquisition>();
		private int _ratioValue;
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

		[ProtoMember(2, Name="items", DataFormat=DataFormat.Default)]
		public List<Acquisition> items
		{
			get
			{
				return this._items;
			}
		}

		/// <summary>
		/// Because ratioValue is required, a value of zero is still written.
		/// </summary>
		[ProtoMember(3, IsRequired=true, Name="ratioValue", DataFormat=DataFormat.TwosComplement)]
		public int ratioValue
		{
			get
			{
				return this._ratioValue;
			}
			set
			{
				this._ratioValue = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
