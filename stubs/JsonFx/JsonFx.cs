// Stand-in for the JsonFx 1.4 library as extended for Unity (JsonFx.Json): the attributes that mark what a reader maps.
using System;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class JsonOptInAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonMemberAttribute : Attribute
	{
	}
}
