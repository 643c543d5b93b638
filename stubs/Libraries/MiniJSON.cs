// Stands in for MiniJSON (the public-domain MiniJSON.Json of the Unity community): parses with
// System.Text.Json and writes compact JSON the way MiniJSON does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, integers long,
		/// other numbers double. Null or invalid JSON gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;

			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = ToObject(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				string raw = e.GetRawText();
				long l;
				// A number with an exponent or beyond the range of long becomes a double here, so
				// 1e3 gives 1000.0. MiniJSON instead parses any number without a period as a long
				// and gives 0 when that parse fails.
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
					return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>
		/// Dictionaries, lists, strings, numbers, bools and null; anything else is written as the
		/// string of its ToString().
		/// </summary>
		public static string Serialize(object obj)
		{
			var builder = new StringBuilder();
			SerializeValue(obj, builder);
			return builder.ToString();
		}

		static void SerializeValue(object value, StringBuilder builder)
		{
			// Decimals keep their own formatting here, so 1.50m is written as 1.50. MiniJSON
			// converts decimals to double first and writes 1.5.
			if (value == null)
				builder.Append("null");
			else if (value is string)
				SerializeString((string)value, builder);
			else if (value is bool)
				builder.Append((bool)value ? "true" : "false");
			else if (value is IDictionary)
				SerializeObject((IDictionary)value, builder);
			else if (value is IList)
				SerializeArray((IList)value, builder);
			else if (value is char)
				SerializeString(value.ToString(), builder);
			else if (value is float)
				builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is double)
				builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is decimal)
				builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is sbyte || value is byte
				|| value is short || value is ushort || value is ulong)
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else
				SerializeString(value.ToString(), builder);
		}

		static void SerializeObject(IDictionary obj, StringBuilder builder)
		{
			bool first = true;
			builder.Append('{');
			foreach (object key in obj.Keys)
			{
				if (!first)
					builder.Append(',');
				SerializeString(key.ToString(), builder);
				builder.Append(':');
				SerializeValue(obj[key], builder);
				first = false;
			}
			builder.Append('}');
		}

		static void SerializeArray(IList array, StringBuilder builder)
		{
			bool first = true;
			builder.Append('[');
			foreach (object item in array)
			{
				if (!first)
					builder.Append(',');
				SerializeValue(item, builder);
				first = false;
			}
			builder.Append(']');
		}

		static void SerializeString(string str, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in str)
			{
				switch (c)
				{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c >= 32 && c <= 126)
						builder.Append(c);
					else
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					break;
				}
			}
			builder.Append('"');
		}
	}
}
