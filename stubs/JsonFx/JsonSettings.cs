// Stand-in for JsonFx's serializer settings: the Newtonsoft.Json set-up that makes JsonReader/JsonWriter read and write like JsonFx.
using System;
using JsonFx.IO;
using JsonFx.Json.Resolvers;
using JsonFx.Serialization.Resolvers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Serialization
{
	internal static class JsonSettings
	{
		static readonly PublicMemberResolver resolver = new PublicMemberResolver();

		// Enums as their names, no indentation, loops cut instead of failing.
		public static readonly JsonSerializerSettings Writer = new JsonSerializerSettings
		{
			ContractResolver = resolver,
			Converters = { new StringEnumConverter() },
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Formatting = Formatting.None,
		};

		// Fills public members, replaces (not appends to) collections made by constructors, converts values loosely,
		// ignores unknown members; a member whose value cannot be converted is skipped and reported to onError
		// (bad JSON syntax, early end of input and a root of the wrong shape still fail).
		public static JsonSerializer CreateReader(Action<string> onError)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				ContractResolver = resolver,
				Converters = { new LooseValueConverter(), new PlainDataConverter() },
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
				MissingMemberHandling = MissingMemberHandling.Ignore,
				DateParseHandling = DateParseHandling.None,
				MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
				TypeNameHandling = TypeNameHandling.None,
			};
			settings.Error = (sender, args) =>
			{
				Exception error = args.ErrorContext.Error;
				if (args.ErrorContext.Member == null || error is JsonReaderException || error.Message.StartsWith("Unexpected end"))
				{
					return;
				}
				onError(args.ErrorContext.Path + ": " + args.ErrorContext.Error.Message);
				args.ErrorContext.Handled = true;
			};
			return JsonSerializer.Create(settings);
		}
	}
}
