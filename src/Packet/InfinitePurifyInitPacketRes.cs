/*
 * Reply carrying a repeated list of InfiniteBingo sub-messages under tag 1.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfinitePurifyInitPacketRes")]
	public class InfinitePurifyInitPacketRes : IExtensible
	{
		private IExtension extensionObject;
		/// <summary>
		/// The list is readonly and exposed only through a getter, so protobuf-net appends decoded
		/// items into this same instance. An empty list writes nothing.
		/// </summary>
		private readonly List<InfiniteBingo> _bingos = new List<InfiniteBingo>();
		
		[ProtoMember(1, Name="bingos", DataFormat=DataFormat.Default)]
		public List<InfiniteBingo> bingos
		{
			get
			{
				return this._bingos;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
