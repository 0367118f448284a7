/*
 * Empty class with no fields and no protobuf contract attributes.
 */
using ProtoBuf;

namespace Packet
{
	public class Team
	{
		public Team()
		{
		}
	}
}
