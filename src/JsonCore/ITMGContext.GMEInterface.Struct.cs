/*
 * Records one member's reflection info, whether it is a field, and its declared type.
 */
using System;
using System.Reflection;

namespace JsonCore
{
	internal struct JsonMemberMeta {
		public MemberInfo Member;
		public bool IsField;
		public Type MemberType;
	}
} // namespace JsonCore
