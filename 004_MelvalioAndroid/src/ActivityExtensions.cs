using System.Linq;
using System.Reflection;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android
{
	public static class ActivityExtensions
	{
		private static Typeface _avenirBook;
		private static Typeface _avenirBlack;

		public static Typeface AvenirBook => _avenirBook ?? (_avenirBook = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/AvenirLTStd-Book.otf"));

		public static Typeface AvenirBlack => _avenirBlack ?? (_avenirBlack = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/AvenirLTStd-Black.otf"));

		/// <summary>
		/// Sets every View property of the activity (public or not) to the view with the id of its [BindView], else the id named like the property.
		/// </summary>
		public static void PopulateViewProperties<T>(this T activity) where T : Activity
		{
			var viewControls = activity.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy).Where(m => m.PropertyType.IsSubclassOf(typeof(View)) && m.CanWrite).ToList();

			foreach (var item in viewControls)
			{
				var id = item.GetCustomAttribute<BindViewAttribute>()?.ResourceId ?? activity.Resources.GetIdentifier(item.Name, "id", activity.PackageName);
				item.SetValue(activity, activity.FindViewById(id));
			}

			SetViewFont(activity.Window.DecorView);
		}

		/// <summary>
		/// Gives the text views under view the Avenir fonts: Black for bold text, Book for the rest.
		/// </summary>
		public static void SetViewFont(this View view)
		{
			if (view is TextView textView)
			{
				textView.Typeface = textView.Typeface?.IsBold == true ? AvenirBlack : AvenirBook;
			}
			else if (view is ViewGroup group)
			{
				for (int i = 0; i < group.ChildCount; i++)
				{
					group.GetChildAt(i).SetViewFont();
				}
			}
		}
	}
}
