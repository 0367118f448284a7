/*
 * Defines a protobuf-net message with a 64-bit id at tag 1, an integer system at tag 2, the
 * strings confirmTransactions at tag 3 and billingData at tag 4, and an integer lv at tag 5, all
 * marked required.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="PackageBuyLvUpPacket")]
	public class PackageBuyLvUpPacket : IExtensible
	{
		/// <summary>
		/// Both strings are sent as length-delimited UTF-8 text. Because the fields are required,
		/// an empty string is still written.
		/// </summary>
		private string _billingData;
		private string _confirmTransactions;
		private long _id;
		private int _lv;
		private int _system;
		private IExtension extensionObject;

		/// <summary>
		/// The fields are declared alphabetically, but their tags run 1 to 5 in a different order.
		/// The tag, not the position in the class, decides the wire field, so keep tags fixed when
		/// reordering members.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="billingData", DataFormat=DataFormat.Default)]
		public string billingData
		{
			get
			{
				return this._billingData;
			}
			set
			{
				this._billingData = value;
			}
		}

		[ProtoMember(3, IsRequired=true, Name="confirmTransactions", DataFormat=DataFormat.Default)]
		public string confirmTransactions
		{
			get
			{
				return this._confirmTransactions;
			}
			set
			{
				this._confirmTransactions = value;
			}
		}

		[ProtoMember(1, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
		public long id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		[ProtoMember(5, IsRequired=true, Name="lv", DataFormat=DataFormat.TwosComplement)]
		public int lv
		{
			get
			{
				return this._lv;
			}
			set
			{
				this._lv = value;
			}
		}

		[ProtoMember(2, IsRequired=true, Name="system", DataFormat=DataFormat.TwosComplement)]
		public int system
		{
			get
			{
				return this._system;
			}
			set
			{
				this._system = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
