// Stand-in for UnityEngine's JsonUtility (Unity is not available here), handed on to Newtonsoft.Json
// with Unity's rules: public and [SerializeField] fields only (no properties, static or readonly fields),
// nested types only when [Serializable], lists and arrays of them; enums as ints; UnityEngine.Object
// fields are left out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		class UnityContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var chain = new List<Type>();
				// the engine's own object classes hold no serialised fields of the game
				for (Type t = objectType; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")); t = t.BaseType)
					chain.Insert(0, t);
				var members = new List<MemberInfo>();
				foreach (Type t in chain)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, true))
							members.Add(f);
				return members;
			}

			static bool CanSerialize(Type type, bool allowCollection)
			{
				if (typeof(Object).IsAssignableFrom(type))
					return false;
				if (type.IsPrimitive || type.IsEnum || type == typeof(string))
					return true;
				if (type.IsArray)
					return allowCollection && type.GetArrayRank() == 1 && CanSerialize(type.GetElementType(), false);
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					return allowCollection && CanSerialize(type.GetGenericArguments()[0], false);
				// [Serializable] types of the game (and of the stand-in), not the framework's
				return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.Assembly == typeof(JsonUtility).Assembly;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.ValueProvider = new NoNullValueProvider(property.ValueProvider, ((FieldInfo)member).FieldType);
				return property;
			}
		}

		// Unity writes no nulls: a null string is written as "", a null list or array as [], a null object as a new one
		class NoNullValueProvider : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;

			public NoNullValueProvider(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }

			public void SetValue(object target, object value) { inner.SetValue(target, value); }

			public object GetValue(object target)
			{
				object value = inner.GetValue(target);
				if (value != null)
					return value;
				if (type == typeof(string))
					return "";
				if (type.IsArray)
					return Array.CreateInstance(type.GetElementType(), 0);
				return Activator.CreateInstance(type, true);
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (var writer = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				JsonSerializer.Create(settings).Serialize(writer, obj);
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, settings); }

		// fields that the JSON does not name keep their values
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
	}
}
