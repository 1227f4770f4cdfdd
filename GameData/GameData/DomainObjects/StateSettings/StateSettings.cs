/*
 * Settings object whose meaningful fields are named by dot-separated paths in its property-use
 * flags. AllowedProperties resolves those paths by reflection into field handles plus the values
 * found at that moment. Combine copies each such field from another instance of the same concrete
 * type into this one, cloning the value and marking the path as used. This lets several partial
 * settings be layered into one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameData.DomainObjects.StateSettings
{
	[Serializable]
	public abstract class StateSettings<StateFlagsType> 
	{
		[FieldComment(Name="Флаги состояний")]
		[SerializeField]
		protected StateFlagsType stateFlags;
		[FieldComment(Name="Используемые свойства")]
		[SerializeField]
		protected PropertyUseFlags propertyUseFlags = new PropertyUseFlags();
		
		public StateFlagsType StateFlags { get {return stateFlags;}}
		
		public PropertyUseFlags PropertyUseFlags { get {return propertyUseFlags;} }
		
		private List<SettingsPropertyInfo> allowedProperties;
		
		public IEnumerable<SettingsPropertyInfo> AllowedProperties
		{
			get
			{
				// The list is built on first read and never rebuilt, so paths marked used after
				// that read, as Combine does, are not listed by this instance.
				if(allowedProperties != null)
					return allowedProperties;
				
				allowedProperties = new List<SettingsPropertyInfo>();
				foreach(var propUse in propertyUseFlags.UsedProperties)
				{
					var spi = GetSettingsPropertyInfo(propUse, this.GetType(), this);
					if(spi != null)
					{
						allowedProperties.Add(spi);
					}
				}
				return allowedProperties;
			}
		}

		/// <summary>
		/// Shallow copy: the clone shares propertyUseFlags and any cached property list with the
		/// original.
		/// </summary>
		public StateSettings<StateFlagsType> Clone()
		{
			return MemberwiseClone() as StateSettings<StateFlagsType>;
		}
		
		public void Combine(StateSettings<StateFlagsType> sourceSettings)
		{
			// Settings of a different concrete type are ignored without error.
			if(this.GetType() != sourceSettings.GetType())
			{
				return;
			}
			
			foreach(var ap in sourceSettings.AllowedProperties)
			{
				var fi = FieldInfo.GetFieldFromHandle(ap.fieldHandle);
				// Walks this object along the same path and records each field with the object
				// holding it; the last record holds the parent of the target field.
				var count = GetParentObjectsByFieldPath(this, ap.pathAsArray, ref tempPropInfo);
				
				var parentObj = tempPropInfo[count-1].parentValue;
				fi.SetValue(parentObj, CloneValue(ap.obj));
				// When that parent is a struct, the write went into a boxed copy, so the copy is
				// stored back into the grandparent; for a path ending "offset.x", the Vector3 is
				// written back into offset.
				if( !parentObj.GetType().IsPrimitive && parentObj.GetType().IsValueType )
				{
					var spp = tempPropInfo[count-2];
					var parentObj2 = spp.parentValue;
					spp.fi.SetValue(parentObj2, parentObj);
				}
				
				propertyUseFlags.SetPropertyUse(ap.path, true);
			}
		}
		
		private static readonly MethodInfo memberwiseCloneMethod =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		
		/// <summary>
		/// Strings, Unity objects, primitives and null are shared as they are. Other objects are
		/// shallow-copied, and then their public non-primitive fields are cloned in turn. Arrays
		/// are copied without cloning their elements.
		/// </summary>
		private static object CloneValue(object value)
		{
			if(value == null || value is string || value is UnityEngine.Object || value.GetType().IsPrimitive)
				return value;
			var copy = memberwiseCloneMethod.Invoke(value, null);
			if(copy is Array)
				return copy;
			foreach(var f in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if(!f.FieldType.IsPrimitive)
					f.SetValue(copy, CloneValue(f.GetValue(copy)));
			}
			return copy;
		}
		
		class ParentPropInfo
		{
			public FieldInfo fi;
			public object parentValue;
		}
		
		/// <summary>
		/// Scratch buffer with one entry per path segment, so a path can be at most five fields
		/// deep; because it is static, all instances of the same generic type share it.
		/// </summary>
		static ParentPropInfo[] tempPropInfo = new ParentPropInfo[]{
		new ParentPropInfo() ,new ParentPropInfo() ,
		new ParentPropInfo() ,new ParentPropInfo() ,
		new ParentPropInfo() ,
		};
		
		private static int GetParentObjectsByFieldPath(object obj, string[] fieldPath, ref ParentPropInfo[] parentObjs)
		{
			int i = 0;
			var o = obj;
			foreach(var str in fieldPath)
			{
				var fi = o.GetType().GetField(str);
				parentObjs[i].fi = fi;
				parentObjs[i].parentValue = o;
				o = fi.GetValue(o);
				++i;
			}
			
			return i;
		}
		
		private static SettingsPropertyInfo GetSettingsPropertyInfo(string fieldPath, Type baseType, object baseObj)
		{
			// Example: "springSettings.stiffness" finds springSettings on this object, then
			// stiffness on that SpringSettings, and returns the stiffness handle, its value and
			// the SpringSettings as parent.
			var fields = fieldPath.Split('.');
			var curType = baseType;
			object obj = baseObj;
			FieldInfo fi = null;
			foreach(var fieldName in fields)
			{	
				fi = curType.GetField(fieldName);
				// GetField by name finds only public fields; an unknown segment returns null, so
				// that path is silently left out of AllowedProperties.
				if(fi == null)
					break;
				baseObj = obj;
				obj = fi.GetValue(baseObj);
				curType = fi.FieldType;
			}
			
			if(fi == null)
			{
				return null;
			}
			
			return new SettingsPropertyInfo(fi.FieldHandle, fi.GetValue(baseObj), baseObj, fieldPath, fields);
		}
	}
	
	public class SettingsPropertyInfo
	{
		public RuntimeFieldHandle fieldHandle;
		public string path;
		public string[] pathAsArray; 
		public object obj;
		public object parentObj;
		
		
		public SettingsPropertyInfo(RuntimeFieldHandle fieldHandle, object obj, object parentObj, string path, string[] pathAsArray)
		{
			this.fieldHandle = fieldHandle;
			this.obj = obj;
			this.path = path;
			this.pathAsArray = pathAsArray;
			this.parentObj = parentObj;
		}
	}
}
