/*
 * Base fragment that logs an analytics event named after each fragment's concrete class when it is
 * created, and exposes the host activity as a BaseActivity.
 */
using Android.App;
using Android.Views;
using Microsoft.AppCenter.Analytics;

namespace Melvalio.Android.Fragments
{
	public class BaseFragment : Fragment
	{
		/// <summary>
		/// Null when the fragment is detached or its activity does not derive from BaseActivity,
		/// because "as" yields null instead of throwing.
		/// </summary>
		public BaseActivity ParentActivity => Activity as BaseActivity;
		
		public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
			var type = GetType();
			Analytics.TrackEvent(type.Name);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}
}
