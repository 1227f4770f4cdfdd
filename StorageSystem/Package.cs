using ProtoBuf;

namespace StorageSystem
{
	/// <summary>
	/// Wraps a value that protobuf can't write at the top level (a list, an interface) as field 1.
	/// </summary>
	[ProtoContract]
	public class Package<T>
	{
		[Preserve]
		[ProtoMember(1)]
		public T data;

		[Preserve]
		public Package()
		{
		}
	}
}
