/*
 * Shows a live back-camera preview on a TextureView and returns a single photo to whoever started
 * this screen. The TextureView listener drives the camera's lifetime: it opens the camera when the
 * surface appears and releases it when the surface is destroyed. OnPause and OnResume also release
 * and reopen it while the surface lives on, and PrepareAndStartCamera sets orientation and focus
 * and restarts the preview each time. The shutter turns the frame on screen into JPEG bytes and
 * passes them to ImpactLocationRotateActivity. OnActivityResult then passes that screen's "Image"
 * bytes back to this screen's caller.
 */
using System;
using System.IO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Camera = Android.Hardware.Camera;

namespace Melvalio.Android.Activities.ImpactLocationCamera
{
    [Activity(Label = "ImpactLocationCameraActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImpactLocationCameraActivity : BaseActivity, TextureView.ISurfaceTextureListener
    {
        #region Properties

        /// <summary>
        /// Set to Back in ConfigureCamera and never changed, and cast to int as the camera id for
        /// each Camera.Open.
        /// </summary>
        private CameraFacing cameraType;
        Camera camera;
        /// <summary>
        /// Kept from OnSurfaceTextureAvailable so that OnResume and the flash toggle can attach a
        /// newly opened camera to the same surface.
        /// </summary>
        SurfaceTexture surfaceTexture;
        /// <summary>
        /// True while torch mode is meant to be on; it is applied again every time the camera is
        /// reopened.
        /// </summary>
        private bool flashOn;

        private ImageButton btnBack { get; set; }
        private ImageButton btnTakePhoto { get; set; }
        private ImageButton btnToggleFlash { get; set; }
        private TextureView textureView { get; set; }

        #endregion

        #region Constructors

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_impact_location_camera);
            
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Reopen the camera when returning to the screen while the surface is still alive
            if (camera == null && surfaceTexture != null && textureView.IsAvailable)
            {
                // A freshly opened camera starts with its default parameters, so torch mode has to
                // be set again here.
                camera = Camera.Open((int)cameraType);
                if (flashOn)
                {
                    var p = camera.GetParameters();
                    p.FlashMode = "torch";
                    camera.SetParameters(p);
                }
                camera.SetPreviewTexture(surfaceTexture);
                PrepareAndStartCamera();
            }
        }

        protected override void OnPause()
        {
            // Every pause releases the camera; OnResume or a new surface is the only way it gets
            // opened again.
            ReleaseCamera();

            base.OnPause();
        }

        void ReleaseCamera()
        {
            if (camera != null)
            {
                camera.StopPreview();
                camera.Release();
                camera = null;
            }
        }

        public void SetupViewBindings()
        {
            // Set close action for back button
            btnBack.Click += delegate {

                // The caller gets Result.Ok with no "Image" extra here, so Ok alone does not mean
                // a photo was taken.
                var intent = new Intent();
                SetResult(Result.Ok, intent);
                Finish();
            };

            ConfigureCamera();
            AddTakePhotoClick();
            AddToggleFlashClick();
        }

        private void ConfigureCamera()
        {
            cameraType = CameraFacing.Back;
            // Keeps the display awake while the preview is showing.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            // The camera is not opened here; it waits for OnSurfaceTextureAvailable, so there is a
            // surface to preview onto.
            textureView.SurfaceTextureListener = this;
        }

        private void AddTakePhotoClick()
        {
            btnTakePhoto.Click += (sender, e) =>
            {
                TakePhotoButtonTapped();
            };
        }

        private void AddToggleFlashClick()
        {
            btnToggleFlash.Click += (sender, e) =>
            {
                // When flash is on, the camera is only reopened for the back camera, but the
                // flashOn flip at the end happens either way.
                if (flashOn)
                {
                    if (cameraType == CameraFacing.Back)
                    {
                        btnToggleFlash.SetImageResource(Resource.Drawable.ic_flash_off_black_24dp);
                        cameraType = CameraFacing.Back;
                        // Flash mode is changed by a full release and reopen, so the preview
                        // texture must be attached again and the preview restarted afterwards.
                        camera.StopPreview();
                        camera.Release();
                        camera = Camera.Open((int)cameraType);

                        var p = camera.GetParameters();
                        p.FlashMode = "off";
                        camera.SetParameters(p);

                        camera.SetPreviewTexture(surfaceTexture);
                        PrepareAndStartCamera();
                    }
                }
                else
                {
                    btnToggleFlash.SetImageResource(Resource.Drawable.ic_flash_on_black_24dp);
                    camera.StopPreview();
                    camera.Release();
                    camera = Camera.Open((int)cameraType);

                    var p = camera.GetParameters();
                    p.FlashMode = "torch";
                    camera.SetParameters(p);

                    camera.SetPreviewTexture(surfaceTexture);
                    PrepareAndStartCamera();
                }

                flashOn = !flashOn;
            };
        }

        private async void TakePhotoButtonTapped()
        {
            // Stopping the preview freezes the frame, so textureView.Bitmap grabs exactly what is
            // on screen; the photo is that preview frame at the view's size.
            camera.StopPreview();
            var image = textureView.Bitmap;
            using (var imageStream = new MemoryStream())
            {
                // JPEG at quality 50; the bitmap is recycled only after compression has finished.
                await image.CompressAsync(Bitmap.CompressFormat.Jpeg, 50, imageStream);

                image.Recycle();
                var imageData = imageStream.ToArray();

                var intent = new Intent(this, typeof(ImpactLocationRotateActivity));
                intent.PutExtra("Image", imageData);

                // Request code 1 is the value OnActivityResult checks for.
                StartActivityForResult(intent, 1);
            }
        }

        #endregion

        #region ISurfaceTextureListener Implementation

        /// <summary>
        /// Implementation of ISurfaceTecxture.OnSurfaceTextureAvailable
        /// </summary>
        /// <param name="surface">The surface</param>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            // The view is resized to the reported surface size before the preview starts on that
            // surface.
            camera = Camera.Open((int)cameraType);
            textureView.LayoutParameters = new RelativeLayout.LayoutParams(width, height);
            this.surfaceTexture = surface;
            camera.SetPreviewTexture(surface);
            PrepareAndStartCamera();
        }

        /// <summary>
        /// Implementation of ISurfaceTecxture.OnSurfaceTextureDestroyed
        /// </summary>
        /// <param name="surface">The surface</param>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            ReleaseCamera();
            // Returning true tells the TextureView that no more rendering will be done into this
            // surface.
            return true;
        }

        /// <summary>
        /// Implementation of ISurfaceTecxture.OnSurfaceTextureSizeChanged
        /// </summary>
        /// <param name="surface">The surface</param>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
        {
            // Orientation and focus are applied again, and the preview restarted, whenever the
            // surface size changes.
            PrepareAndStartCamera();
        }

        /// <summary>
        /// Implementation of ISurfaceTecxture.OnSurfaceTextureUpdated
        /// </summary>
        /// <param name="surface">The surface</param>
        public void OnSurfaceTextureUpdated(SurfaceTexture surface)
        {
        }

        /// <summary>
        /// Configures the parameters for the camera.
        /// </summary>
        private void PrepareAndStartCamera()
        {
            // The preview is stopped before the orientation is changed; 90 degrees matches the
            // portrait lock on this activity.
            camera.StopPreview();
            camera.SetDisplayOrientation(90);

            var p = camera.GetParameters();
            p.FocusMode = "continuous-picture";
            camera.SetParameters(p);

            camera.StartPreview();
        }

        #endregion

        protected async override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);

            // Only a successful result from the rotate screen is passed on; other results leave
            // this camera screen open.
            if (resultCode == Result.Ok && requestCode == 1)
            {
                var imageData = intent.GetByteArrayExtra("Image");
                var _intent = new Intent();
                _intent.PutExtra("Image", imageData);
                SetResult(Result.Ok, _intent);
                Finish();
            }
        }
    }
}
