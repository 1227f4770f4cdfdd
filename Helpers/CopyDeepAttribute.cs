/*
 * Marks a field that Copier.Clone copies deeply instead of sharing.
 */
using System;

namespace Helpers
{
	[AttributeUsage(AttributeTargets.Field)]
	public class CopyDeepAttribute : Attribute
	{
	}
}
