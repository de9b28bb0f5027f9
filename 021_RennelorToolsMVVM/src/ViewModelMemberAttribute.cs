using System;

namespace Rennelor.Tools.MVVM
{
	/// <summary>
	/// Marks a binding's string field as naming a view model member of the given kind.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ViewModelMemberAttribute : Attribute
	{
		public enum Type
		{
			Property,
			Method
		}

		public readonly Type MemberType;

		public ViewModelMemberAttribute(Type memberType)
		{
			MemberType = memberType;
		}
	}
}
