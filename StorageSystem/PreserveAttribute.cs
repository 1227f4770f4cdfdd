using System;

namespace StorageSystem
{
	/// <summary>
	/// Marks what is only reached by reflection (serializers, the server's binders) so that code
	/// stripping keeps it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class PreserveAttribute : Attribute
	{
	}
}
