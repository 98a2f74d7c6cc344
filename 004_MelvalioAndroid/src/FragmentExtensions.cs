/*
 * Binds a fragment's properties to child views by reflection: each property typed as a View
 * subclass gets the view whose resource id name equals the property name, then the root view goes
 * to ActivityExtensions.SetViewFont.
 */
using Android.Views;
using Melvalio.Android.Fragments;
using System.Linq;
using System.Reflection;

namespace Melvalio.Android
{
	public static class FragmentExtensions
	{
		public static void PopulateViewProperties<T>(this T fragment, View view) where T : BaseFragment
		{
			var type = fragment.GetType();

			// IsSubclassOf is strict, so a property declared exactly as View is skipped.
			var viewControls = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy).Where(m => m.PropertyType.IsSubclassOf(typeof(View))).ToList();

			foreach (var item in viewControls)
			{
				item.SetValue(fragment, view.FindViewById(fragment.Resources.GetIdentifier(item.Name, "id", fragment.Activity.PackageName)));
			}

			ActivityExtensions.SetViewFont(view as ViewGroup);
		}
	}
}
