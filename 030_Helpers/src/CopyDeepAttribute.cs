// The studio's mark for a field that Copier.Clone copies as a new object rather than sharing.
using System;

namespace Helpers
{
	[AttributeUsage(AttributeTargets.Field)]
	public class CopyDeepAttribute : Attribute
	{
	}
}
