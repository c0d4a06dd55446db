// Stand-in for UnityEngine.JsonUtility and UnityEngine.ScriptableObject. JSON follows Unity's rules:
// public and [SerializeField] fields (not static, not [NonSerialized]), nested classes, lists and arrays,
// enums as numbers; unsupported types are skipped; null nested objects come back as default instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateBare(type);
			if (so == null)
				return null;
			SerialRules.FillNullData(so, 1);
			so.SendCreated();
			return so;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			return CreateInstance(SerialRules.FindType(className));
		}

		internal static ScriptableObject CreateBare(Type type)
		{
			if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
				return null;
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}

		internal void SendCreated()
		{
			Message.Send(this, "Awake", null);
			Message.Send(this, "OnEnable", null);
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			JsonWriterOptions options = new JsonWriterOptions();
			options.Indented = prettyPrint;
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
					JsonIO.WriteObject(w, obj, 0);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrWhiteSpace(json))
				return null;
			if (typeof(MonoBehaviour).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			using (JsonDocument doc = Parse(json))
			{
				object target;
				if (typeof(ScriptableObject).IsAssignableFrom(type))
					target = ScriptableObject.CreateBare(type);
				else
					target = SerialRules.NewInstance(type);
				return JsonIO.ReadValue(doc.RootElement, type, target, null);
			}
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrWhiteSpace(json) || objectToOverwrite == null)
				return;
			using (JsonDocument doc = Parse(json))
				JsonIO.ReadInto(objectToOverwrite, doc.RootElement, null);
		}

		private static JsonDocument Parse(string json)
		{
			try
			{
				return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}

	// Reads and writes values by Unity's rules; a reading context (prefab files) resolves "$ref" and
	// asset paths.
	internal static class JsonIO
	{
		internal interface IRefContext
		{
			Object Resolve(string path, Type type);
		}

		// ---- writing ----

		internal static void WriteObject(Utf8JsonWriter w, object obj, int depth)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in SerialRules.Fields(obj.GetType()))
			{
				if (!IsWritable(f.FieldType))
					continue;
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
			}
			w.WriteEndObject();
		}

		private static bool IsWritable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			Type elem = SerialRules.ElementType(t);
			if (elem != null)
				return SerialRules.ElementType(elem) == null && IsWritable(elem);
			return SerialRules.IsNestedData(t);
		}

		private static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
		{
			if (t == typeof(string))
			{
				w.WriteStringValue((string)v ?? "");
				return;
			}
			if (t == typeof(bool))
			{
				w.WriteBooleanValue((bool)v);
				return;
			}
			if (t == typeof(float))
			{
				w.WriteNumberValue((float)v);
				return;
			}
			if (t == typeof(double))
			{
				w.WriteNumberValue((double)v);
				return;
			}
			if (t.IsEnum)
			{
				w.WriteNumberValue(Convert.ToInt64(v));
				return;
			}
			if (t == typeof(ulong))
			{
				w.WriteNumberValue((ulong)v);
				return;
			}
			if (t.IsPrimitive)
			{
				w.WriteNumberValue(Convert.ToInt64(v));
				return;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object o = v as Object;
				w.WriteStartObject();
				w.WriteNumber("instanceID", o ? o.GetInstanceID() : 0);
				w.WriteEndObject();
				return;
			}
			Type elem = SerialRules.ElementType(t);
			if (elem != null)
			{
				w.WriteStartArray();
				if (v != null)
					foreach (object item in (IEnumerable)v)
						WriteValue(w, item, elem, depth + 1);
				w.WriteEndArray();
				return;
			}
			if (depth > 10)
			{
				w.WriteStartObject();
				w.WriteEndObject();
				return;
			}
			if (v == null)
				v = SerialRules.NewInstance(t);
			WriteObject(w, v, depth);
		}

		// ---- reading ----

		internal static void ReadInto(object target, JsonElement obj, IRefContext ctx)
		{
			if (obj.ValueKind != JsonValueKind.Object)
				return;
			foreach (FieldInfo f in SerialRules.Fields(target.GetType()))
			{
				JsonElement e;
				if (!obj.TryGetProperty(f.Name, out e))
					continue;
				f.SetValue(target, ReadValue(e, f.FieldType, f.GetValue(target), ctx));
			}
			SerialRules.FillNullData(target, 1);
		}

		// Sets one field (any field, or a settable property) named in a data file.
		internal static bool SetMember(object target, string name, JsonElement e, IRefContext ctx)
		{
			FieldInfo f = SerialRules.AnyField(target.GetType(), name);
			if (f != null && !f.IsStatic)
			{
				f.SetValue(target, ReadValue(e, f.FieldType, f.GetValue(target), ctx));
				return true;
			}
			PropertyInfo p = SerialRules.AnyProperty(target.GetType(), name);
			if (p != null)
			{
				object current = p.CanRead ? p.GetValue(target) : null;
				p.SetValue(target, ReadValue(e, p.PropertyType, current, ctx));
				return true;
			}
			return false;
		}

		internal static object ReadValue(JsonElement e, Type t, object existing, IRefContext ctx)
		{
			try
			{
				return ReadValueUnchecked(e, t, existing, ctx);
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException || ex is ArgumentException || ex is InvalidCastException)
			{
				return existing;
			}
		}

		private static object ReadValueUnchecked(JsonElement e, Type t, object existing, IRefContext ctx)
		{
			if (Nullable.GetUnderlyingType(t) != null)
			{
				if (e.ValueKind == JsonValueKind.Null)
					return null;
				t = Nullable.GetUnderlyingType(t);
			}
			if (t == typeof(string))
			{
				if (e.ValueKind == JsonValueKind.String)
					return e.GetString();
				if (e.ValueKind == JsonValueKind.Null)
					return null;
				return e.GetRawText();
			}
			if (t == typeof(bool))
			{
				if (e.ValueKind == JsonValueKind.True)
					return true;
				if (e.ValueKind == JsonValueKind.False)
					return false;
				if (e.ValueKind == JsonValueKind.Number)
					return e.GetDouble() != 0;
				if (e.ValueKind == JsonValueKind.String)
					return bool.Parse(e.GetString());
				return existing;
			}
			if (t.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.Number)
					return Enum.ToObject(t, e.TryGetInt64(out long l) ? l : (long)e.GetDouble());
				// Enum names in strings are also read here, matched case-insensitively. Unity's
				// JsonUtility reads enums only as numbers.
				if (e.ValueKind == JsonValueKind.String)
					return Enum.Parse(t, e.GetString(), true);
				return existing;
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (e.ValueKind == JsonValueKind.Number)
				{
					if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
						return Convert.ChangeType(e.GetDouble(), t);
					if (e.TryGetInt64(out long l))
						return Convert.ChangeType(l, t);
					return Convert.ChangeType(Math.Truncate(e.GetDouble()), t);
				}
				if (e.ValueKind == JsonValueKind.String)
					return Convert.ChangeType(e.GetString(), t, System.Globalization.CultureInfo.InvariantCulture);
				if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
					return Convert.ChangeType(e.ValueKind == JsonValueKind.True, t);
				return existing;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (e.ValueKind == JsonValueKind.String)
					return Resources.LoadForField(e.GetString(), t);
				if (e.ValueKind == JsonValueKind.Object)
				{
					JsonElement r;
					if (e.TryGetProperty("$ref", out r) && ctx != null)
						return ctx.Resolve(r.GetString(), t);
				}
				if (e.ValueKind == JsonValueKind.Null)
					return null;
				return existing;
			}
			Type elem = SerialRules.ElementType(t);
			if (elem != null)
			{
				if (e.ValueKind != JsonValueKind.Array)
					return existing;
				List<object> items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					items.Add(ReadValue(item, elem, elem.IsValueType ? SerialRules.NewInstance(elem) : null, ctx));
				if (t.IsArray)
				{
					Array arr = Array.CreateInstance(elem, items.Count);
					for (int i = 0; i < items.Count; i++)
						arr.SetValue(items[i], i);
					return arr;
				}
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in items)
					list.Add(item);
				return list;
			}
			if (e.ValueKind == JsonValueKind.Number)
			{
				MethodInfo conv = FindImplicit(t, typeof(int));
				if (conv != null)
					return conv.Invoke(null, new object[] { e.TryGetInt32(out int i) ? i : (int)e.GetDouble() });
			}
			if (e.ValueKind == JsonValueKind.Object && (SerialRules.IsNestedData(t) || t.IsAbstract || t.IsInterface || typeof(ScriptableObject).IsAssignableFrom(t)))
			{
				Type actual = t;
				JsonElement typeName;
				// A "$type" property can pick a concrete subtype of the field's type. Unity's
				// JsonUtility has no such polymorphism and always creates the field's declared
				// type.
				if (e.TryGetProperty("$type", out typeName) && typeName.ValueKind == JsonValueKind.String)
				{
					Type named = SerialRules.FindType(typeName.GetString());
					if (named != null && t.IsAssignableFrom(named))
						actual = named;
				}
				if (actual.IsAbstract || actual.IsInterface)
					return existing;
				object target = existing != null && actual.IsInstanceOfType(existing) ? existing : SerialRules.NewInstance(actual);
				ReadInto(target, e, ctx);
				return target;
			}
			return existing;
		}

		private static MethodInfo FindImplicit(Type target, Type from)
		{
			foreach (MethodInfo m in target.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != "op_Implicit" || m.ReturnType != target)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType == from)
					return m;
			}
			return null;
		}
	}
}
