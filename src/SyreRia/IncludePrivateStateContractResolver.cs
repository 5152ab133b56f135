using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SyreRia
{
	/// <summary>
	/// Maps JSON onto the state of the entity classes: public and non-public instance fields and properties
	/// (private ones of the class itself, protected ones inherited), all of them readable and writable.
	/// </summary>
	public class IncludePrivateStateContractResolver : DefaultContractResolver
	{
		private const BindingFlags MemberFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			IEnumerable<MemberInfo> properties = objectType.GetProperties(MemberFlags)
				.Where(property => property.GetIndexParameters().Length == 0)
				.Cast<MemberInfo>();
			IEnumerable<MemberInfo> fields = objectType.GetFields(MemberFlags)
				.Where(field => !field.IsDefined(typeof(CompilerGeneratedAttribute), false))
				.Cast<MemberInfo>();

			return properties.Concat(fields).ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);

			PropertyInfo propertyInfo = member as PropertyInfo;
			if (propertyInfo != null)
			{
				property.Readable = propertyInfo.GetGetMethod(true) != null;
				property.Writable = propertyInfo.GetSetMethod(true) != null;
			}
			else
			{
				property.Readable = true;
				property.Writable = true;
			}

			return property;
		}
	}
}
