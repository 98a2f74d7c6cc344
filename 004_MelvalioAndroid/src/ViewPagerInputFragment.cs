/*
 * One pager page that shows up to six title and value pairs from Values. OnCreateView inflates the
 * layout and fills the view properties, and OnViewCreated then copies each pair into its labels.
 * The two bottom cells are hidden when their titles are empty.
 */
using System.Runtime.CompilerServices;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using System.Runtime.Versioning;
using System.Collections.Concurrent;
using Melvalio.Shared.Models;
using Plugin.Media;
using Newtonsoft.Json.Converters;
using Melvalio.Shared;
using Android.App;
using Melvalio.Android.Fragments;
using Android.Content.PM;
using FFImageLoading;
using Microsoft.AppCenter.Analytics;
using Plugin.Geolocator;
using Plugin.InAppBilling;
using Plugin.BLE.Abstractions.Contracts;
using DeviceMotion.Plugin.Abstractions;
using DeviceMotion.Plugin;
using Android.Hardware;
using Android.Graphics;
using Android.Animation;
using AndroidX.Legacy.App;
using AndroidX.RecyclerView.Widget;
using Android.Net;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Melvalio.Android
{
    public class ViewPagerInputFragment : Fragments.BaseFragment
    {
        /// <summary>
        /// Must be assigned before the view is created, because OnViewCreated reads it directly.
        /// </summary>
        public InputPagerItem Values { get; set; }

        public TextView lblTitle1 { get; set; }
        public TextView lblTitle2 { get; set; }
        public TextView lblTitle3 { get; set; }
        public TextView lblTitle4 { get; set; }
        public TextView lblTitle5 { get; set; }
        public TextView lblTitle6 { get; set; }
        public TextView lblValue1 { get; set; }
        public TextView lblValue2 { get; set; }
        public TextView lblValue3 { get; set; }
        public TextView lblValue4 { get; set; }
        public TextView lblValue5 { get; set; }
        public TextView lblValue6 { get; set; }

        public RelativeLayout rlBottomRight { get; set; }
        public RelativeLayout rlBottomLeft { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.view_pager_input, null);

            // The labels used in OnViewCreated are available only after this step; the framework
            // calls OnViewCreated after OnCreateView returns.
            this.PopulateViewProperties(view);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            lblTitle1.Text = Values.Title1;
            lblTitle2.Text = Values.Title2;
            lblTitle3.Text = Values.Title3;
            lblTitle4.Text = Values.Title4;
            lblTitle5.Text = Values.Title5;
            lblTitle6.Text = Values.Title6;
            lblValue1.Text = Values.Value1;
            lblValue2.Text = Values.Value2;
            lblValue3.Text = Values.Value3;
            lblValue4.Text = Values.Value4;
            lblValue5.Text = Values.Value5;
            lblValue6.Text = Values.Value6;
            // The checks read the label text after assignment, so a null or empty title hides its
            // cell. Title6 controls the bottom-right cell and Title5 the bottom-left; for example,
            // Title5 "" and Title6 "Drop" hide the left cell and show the right.
            rlBottomRight.Visibility = string.IsNullOrEmpty(lblTitle6.Text) ? ViewStates.Gone : ViewStates.Visible;
            rlBottomLeft.Visibility = string.IsNullOrEmpty(lblTitle5.Text) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
