/*
 * Reply carrying a repeated list of JpKachaResult sub-messages under tag 1.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaGetCoursePacketRes")]
	public class JpKachaGetCoursePacketRes : IExtensible
	{
		/// <summary>
		/// Getter-only readonly list: the deserializer appends into it, and an empty list puts
		/// nothing on the wire.
		/// </summary>
		private readonly List<JpKachaResult> _jpKachaResult = new List<JpKachaResult>();
		private IExtension extensionObject;
		
		[ProtoMember(1, Name="jpKachaResult", DataFormat=DataFormat.Default)]
		public List<JpKachaResult> jpKachaResult
		{
			get
			{
				return this._jpKachaResult;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
