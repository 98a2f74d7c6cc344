/*
 * Feeds a ViewPager with one page per string in the supplied list. Each page is a WebView with
 * JavaScript enabled that loads that string as a URL on a dark background. InstantiateItem
 * inflates each page and adds it to the container, IsViewFromObject matches pages back by
 * equality, and DestroyItem removes them.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.ViewPager.Widget;

namespace Melvalio.Android.Adapters
{
    public class VideoAdapter : PagerAdapter
    {
        List<string> ListVideos;

        Context context;
        LayoutInflater LayoutInflater;

        public VideoAdapter(List<string> ListVideos, Context context)
        {
            this.ListVideos = ListVideos;
            this.context = context;
            // When no context is given, the inflater is built from the current activity instead.
            if (context == null)
                context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            // If the inflater can't be created it stays null, and InstantiateItem then returns a
            // placeholder instead of a page.
            try
            {
                LayoutInflater = LayoutInflater.From(context);
            }
            catch (Exception) { }

        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The placeholder is never added to the container, so IsViewFromObject matches no view
            // for it. DestroyItem skips it because it is not a View.
            if (LayoutInflater == null)
                return new DummyView();
            var p = LayoutInflater.Inflate(Resource.Layout.VideoAdapter_Layout, container, false);

            WebView webView = p.FindViewById<WebView>(Resource.Id.ListVideos_webview);
            webView.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#1d1d1d"));
            p.FindViewById<WebView>(Resource.Id.ListVideos_webview).Settings.JavaScriptEnabled = true;
            p.FindViewById<WebView>(Resource.Id.ListVideos_webview).LoadUrl(ListVideos[position]);

            container.AddView(p);
            return p;
        }

        public override int Count => ListVideos.Count;

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view.Equals(@object);
        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is View view)
                container.RemoveView(view);
        }
        private class DummyView : Java.Lang.Object { }
    }
}
