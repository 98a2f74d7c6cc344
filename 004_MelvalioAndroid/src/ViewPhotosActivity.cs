/*
 * Shows full-screen, zoomable photos for one calculation result, starting at the page given in the
 * intent. The activity loads the stored photos linked to the ResultId, appends every local photo
 * and hands the list to ViewImagePager. The pager builds each page on demand, loading a photo's
 * bytes through FFImageLoading into a zoomable image. vpImages is a ViewPagerFixed, which ignores
 * exceptions thrown while handling touches.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Net;
using Android.OS;
using Melvalio.Shared;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Melvalio.Android.Fragments;
using Android.Content;
using Android.Content.PM;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Work;
using Android.Graphics;
using System.IO;
using Android.Graphics.Drawables;
using UK.CO.Senab.Photoview;
using FFImageLoading.Views;

namespace Melvalio.Android
{
	[Activity(Label = "ViewPhotosActivity", Theme = "@style/Theme.MyTheme", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
	public class ViewPhotosActivity : BaseActivity
	{
		private string resultId;
	    private int position;
		public ImageButton btnBack { get; set; }
		public ViewPagerFixed vpImages { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ViewPhotos);
            this.PopulateViewProperties<ViewPhotosActivity>();

            resultId = Intent.GetStringExtra("ResultId");
            position = Intent.GetIntExtra("Position", 0);
			SetupViewBindings();
		}

	    private void SetupViewBindings()
	    {
	        btnBack.Click += (sender, e) => Finish();

            List<ResultPhoto> photos = null;
	        RunSync(async () =>
            {
                // Local photos are appended without filtering by ResultId, so they follow the
                // matching photos, and Position indexes into the combined list.
                photos = await ResultPhotos.Where(m => m.CalculationResultId == resultId).ToListAsync();
                photos.AddRange(await LocalResultPhotos.ToListAsync());
            });
		    
            vpImages.Adapter = new ViewImagePager(this, photos);
            // Jumps straight to the chosen photo without the page-change animation, and Position
            // defaults to 0.
            vpImages.SetCurrentItem(position, false);
	    }
	}

    public class ViewImagePager : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public List<ResultPhoto> items = new List<ResultPhoto>();
        private Context context;

        public ViewImagePager(Context context, List<ResultPhoto> photos)
        {
            this.context = context;
            this.items = photos;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((View)@object);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var item = items[position];

            var inflater = LayoutInflater.FromContext(context);
            // The page view itself is the key object returned to the pager, which is why
            // IsViewFromObject compares by reference and DestroyItem removes it as a View.
            var sview = inflater.Inflate(Resource.Layout.ImageViewPager, null);
            var imgStar = sview.FindViewById<ImageViewAsync>(Resource.Id.imgImage);
            // The attacher adds pinch zoom and panning to the image. After a successful load, it
            // is updated on the UI thread so it measures the new drawable.
            var attacher = new PhotoViewAttacher(imgStar);

            ImageService.Instance.LoadStream(c => GetStream(item)).Error(m =>
            {
                var inner = m.InnerException;
            }).Success((arg1, arg2) => {
                (context as Activity).RunOnUiThread(() =>
                {
                    attacher.Update();
                });
            }).Into(imgStar);

            container.AddView(sview);
            return sview;
        }

        public async Task<Stream> GetStream(ResultPhoto item)
        {
            // Wraps the photo's byte array in a stream for FFImageLoading to read.
            Stream imageData = new MemoryStream(item.Photo);
            return imageData;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }
    }

    public class ViewPagerFixed : AndroidX.ViewPager.Widget.ViewPager
    {
        public ViewPagerFixed(Context context, global::Android.Util.IAttributeSet attributes) : base(context, attributes)
        {

        }

        public ViewPagerFixed(Context context) : base(context)
        {

        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            // Any exception from the base touch handling is caught and the event is reported as
            // not handled, both here and in OnInterceptTouchEvent.
            try
            {
                return base.OnTouchEvent(ev);
            }
            catch { }

            return false;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            try
            {
                return base.OnInterceptTouchEvent(ev);
            }
            catch { }

            return false;
        }
    }
}
