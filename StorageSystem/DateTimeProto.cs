/*
 * Wraps a DateTime as protobuf field 1, with Preserve keeping it through stripping.
 */
using System;
using ProtoBuf;

namespace StorageSystem
{
	[ProtoContract]
	public class DateTimeProto
	{
		[Preserve]
		[ProtoMember(1)]
		public DateTime dateTime;

		[Preserve]
		public DateTimeProto()
		{
		}
	}
}
