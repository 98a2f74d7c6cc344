using System;

namespace Melvalio.Android
{
	/// <summary>
	/// The view id a view property is bound to by PopulateViewProperties (instead of the id named like the property).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class BindViewAttribute : Attribute
	{
		public int ResourceId { get; }

		public BindViewAttribute(int resourceId)
		{
			ResourceId = resourceId;
		}
	}
}
