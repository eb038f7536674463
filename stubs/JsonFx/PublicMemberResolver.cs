// Stand-in for JsonFx's member resolving: a class maps to its public instance fields and its public properties that can be both read and written.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json.Resolvers
{
	internal class PublicMemberResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (info != null && (info.GetGetMethod() == null || info.GetSetMethod() == null))
			{
				property.Ignored = true;
			}
			return property;
		}
	}
}
