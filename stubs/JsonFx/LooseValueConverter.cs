// Stand-in for JsonFx's type coercion: reads JSON numbers, strings, booleans and null into primitive, enum and nullable members loosely ("12" into an int, 1/0 into a bool).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace JsonFx.Serialization.Resolvers
{
	internal class LooseValueConverter : JsonConverter
	{
		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanConvert(Type objectType)
		{
			Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
			return type.IsEnum || (type.IsPrimitive && type != typeof(IntPtr) && type != typeof(UIntPtr)) || type == typeof(decimal);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			Type nullable = Nullable.GetUnderlyingType(objectType);
			Type type = nullable ?? objectType;
			object value = reader.Value;
			switch (reader.TokenType)
			{
				case JsonToken.Null:
				case JsonToken.Undefined:
					return nullable != null ? null : Activator.CreateInstance(type);
				case JsonToken.StartObject:
				case JsonToken.StartArray:
					reader.Skip();
					throw new JsonSerializationException("Cannot read a JSON " + (reader.TokenType == JsonToken.EndObject ? "object" : "array") + " into " + type.Name + ".");
				case JsonToken.String:
					return FromString((string)value, type);
				case JsonToken.Integer:
				case JsonToken.Float:
				case JsonToken.Boolean:
					return FromNumber(value, type);
				default:
					throw new JsonSerializationException("Unexpected " + reader.TokenType + " for " + type.Name + ".");
			}
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		static object FromString(string text, Type type)
		{
			text = text.Trim();
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			if (type == typeof(bool))
			{
				bool flag;
				if (bool.TryParse(text, out flag))
				{
					return flag;
				}
			}
			if (type == typeof(char) && text.Length == 1)
			{
				return text[0];
			}
			decimal number;
			if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return FromNumber(number, type);
			}
			double real;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
			{
				return FromNumber(real, type);
			}
			throw new JsonSerializationException("Cannot convert \"" + text + "\" to " + type.Name + ".");
		}

		static object FromNumber(object value, Type type)
		{
			if (value is System.Numerics.BigInteger)
			{
				value = (double)(System.Numerics.BigInteger)value;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if (type == typeof(bool))
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			}
			if (type == typeof(char))
			{
				return (char)Convert.ToUInt16(value, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
