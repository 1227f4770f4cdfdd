/*
 * Clones an object graph by reflection. Strings, Unity objects, primitives and enums are shared as
 * they are, and arrays and lists are rebuilt with each element cloned. Any other object is copied
 * member by member, and only the fields marked CopyDeep are cloned in turn; other reference fields
 * stay shared with the source.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Helpers
{
	public static class Copier
	{
		private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public static T Clone<T>(T source)
		{
			return (T)Copy(source);
		}

		private static object Copy(object source)
		{
			if (source == null || source is string || source is UnityEngine.Object || source.GetType().IsPrimitive || source.GetType().IsEnum)
			{
				return source;
			}
			if (source is Array array)
			{
				Array copyArray = (Array)array.Clone();
				for (int i = 0; i < copyArray.Length; i++)
				{
					copyArray.SetValue(Copy(array.GetValue(i)), i);
				}
				return copyArray;
			}
			if (source is IList list)
			{
				IList copyList = (IList)Activator.CreateInstance(source.GetType());
				foreach (object item in list)
				{
					copyList.Add(Copy(item));
				}
				return copyList;
			}
			object copy = memberwiseClone.Invoke(source, null);
			// Walks up the base types because DeclaredOnly lists just the fields each type
			// declares, so marked private fields of base classes are reached too.
			for (Type type = source.GetType(); type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(CopyDeepAttribute), true))
					{
						field.SetValue(copy, Copy(field.GetValue(source)));
					}
				}
			}
			return copy;
		}
	}
}
