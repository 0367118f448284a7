/*
 * Defines a protobuf-net message holding an errorCode at tag 1, a Pack at tag 2 and an integer
 * type at tag 3, all required. Its extension slot preserves fields the class does not declare.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="MixPacketRes")]
	public class MixPacketRes : IExtensible
	{
		private int _errorCode;
		private Pack _item;
		private int _type;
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

		/// <summary>
		/// The tag numbers, not the order of the declarations, fix each field's identity on the
		/// wire. Changing a tag breaks compatibility with any peer still using the old numbers.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="item", DataFormat=DataFormat.Default)]
		public Pack item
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

		[ProtoMember(3, IsRequired=true, Name="type", DataFormat=DataFormat.TwosComplement)]
		public int type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
