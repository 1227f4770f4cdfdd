// Stand-in for Unity's UnityEngine.JsonUtility over Newtonsoft.Json, with Unity's rules: only fields (public, or private with
// [SerializeField], not [NonSerialized]) of serializable types ([Serializable] classes/structs, primitives, strings, enums, arrays and
// Lists of those); no dictionaries, properties or object references; a top-level collection or value gives "{}".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		sealed class UnityRules : DefaultContractResolver
		{
			internal static bool Serializable(Type t, bool element = false)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
				bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
				if (t.IsArray || list) return !element && (t.IsArray ? t.GetArrayRank() == 1 : true) && Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], true);
				return t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
					&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
			}

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var chain = new List<Type>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
				return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
					.Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.PropertyName = member.Name;
				p.Readable = p.Writable = true;
				Type t = ((FieldInfo)member).FieldType;
				// Only strings, arrays and generic types get an empty value instead of null. In
				// this stub, a null field whose type is a plain [Serializable] class is written as
				// null. Unity writes such a field as an object holding the default field values.
				if (t == typeof(string) || t.IsArray || t.IsGenericType) p.ValueProvider = new NullAsEmpty(p.ValueProvider, t);
				return p;
			}
		}

		// Unity writes a null string as "" and a null array or list as [].
		sealed class NullAsEmpty : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;
			public NullAsEmpty(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
			public void SetValue(object target, object value) { inner.SetValue(target, value); }
			public object GetValue(object target)
			{
				object v = inner.GetValue(target);
				if (v != null) return v;
				if (type == typeof(string)) return "";
				return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityRules(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			NullValueHandling = NullValueHandling.Include,
			MaxDepth = 64
		};

		static bool TopLevelObject(Type t)
		{
			return !(t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || typeof(IEnumerable).IsAssignableFrom(t));
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null || !TopLevelObject(obj.GetType())) return "{}";
			var s = JsonSerializer.Create(settings);
			s.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
			using (var w = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
			{
				using (var jw = new JsonTextWriter(w) { Indentation = 4, Formatting = s.Formatting }) s.Serialize(jw, obj);
				return w.ToString();
			}
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object obj = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
			FromJsonOverwrite(json, obj);
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			if (json.TrimStart().StartsWith("[")) throw new ArgumentException("JSON must represent an object type.");
			if (!TopLevelObject(objectToOverwrite.GetType())) return;
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
		}
	}
}
