/*
 * Encodes one favorite, chosen by the FavoriteId intent extra, as a QR code and lets the user
 * share the image. SetupViewBindings hides the content behind a progress dialog, loads the
 * favorite, and serializes it to JSON without its photo. It then compresses that text and renders
 * a square QR bitmap as wide as the display. The bitmap is stored and the content shown only after
 * this succeeds, and the share button does nothing until then. Sharing saves the bitmap to the
 * media store and sends its URI through a chooser.
 */
using Android.Content;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Melvalio.Shared.Helpers;
using Newtonsoft.Json;
using ZXing;
using ZXing.Mobile;
using Environment = System.Environment;
using Uri = Android.Net.Uri;
using Bitmap = Android.Graphics.Bitmap;
using ZXing.Common;
using Melvalio.Shared;
using System;
using System.IO;
using Android.App;

namespace Melvalio.Android.Activities.Favorites
{
    [global::Android.App.Activity(Label = "ShareFavoriteActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class ShareFavoriteActivity : BaseActivity
    {
        #region fields
        public ScrollView svContainer { get; set; }
        public ImageButton btnBack { get; set; }
        public TextView lblTitle { get; set; }
        public TextView lblFavoriteName { get; set; }
        string FavoriteId;
        #endregion

        #region controls
        private ImageView imgCode { get; set; }
        private Button btnShare { get; set; }
        #endregion

        #region state
        /// <summary>
        /// The bitmap.
        /// </summary>
        private Bitmap bitmap { get; set; }
        #endregion

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This still comes before SetContentView, because window features cannot be requested
            // once content has been added.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ShareQRCode);

            this.PopulateViewProperties();

            FavoriteId = Intent.GetStringExtra("FavoriteId");

            SetupViewBindings();
        }

        async void SetupViewBindings()
        {
            // The content stays hidden, with the progress dialog showing, until the QR bitmap has
            // been rendered.
            svContainer.Visibility = ViewStates.Gone;
            ShowProgressDialog(true);
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };

            btnShare.Click += (sender, e) =>
            {
                // The bitmap property is set only after a successful encode, so taps before that
                // point or after a failure are ignored.
                if (bitmap != null)
                {
                    ShowProgressDialog(true);

                    var intent = new Intent(Intent.ActionSend);
                    intent.SetType("image/*");
                    intent.PutExtra(Intent.ExtraStream, GetImageUri(this, bitmap));
                    StartActivity(Intent.CreateChooser(intent, "Share via"));

                    HideProgressDialog();
                }
            };

            var favorite = await Favorites.LookupAsync(FavoriteId);
            lblFavoriteName.Text = favorite.Title;
            // The photo is cleared so it is not serialized into the QR payload.
            favorite.Photo = null;

            var json = JsonConvert.SerializeObject(favorite);
            var compressed = QRCodeHelper.CompressString(json);
            // Width and height both use the display's pixel width, which gives a square code; on a
            // display 1080 pixels wide, the bitmap is 1080 by 1080 with a margin of 4.
            var options = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Width = this.Resources.DisplayMetrics.WidthPixels,
                    Height = this.Resources.DisplayMetrics.WidthPixels,
                    Margin = 4
                }
            };

            try
            {
                // This local variable shadows the bitmap property; the assignment to this.bitmap
                // below is what enables sharing.
                var bitmap = options.Write(compressed);
                imgCode.SetImageBitmap(bitmap);
                this.bitmap = bitmap;
                svContainer.Visibility = ViewStates.Visible;
                HideProgressDialog();
            }
            catch (Exception)
            {
                // On failure the content stays hidden and only the error dialog appears.
                HideProgressDialog();
                new AlertDialog.Builder(this)
                .SetTitle("Error")
                .SetMessage(ServiceApi.QrCodeGenerationFailError)
                .SetPositiveButton("Ok", (o, args) =>
                {
                })
                .Show();
            }
        }

        /// <summary>
        /// Gets the share image as a <see cref="Uri"/>.
        /// </summary>
        /// <param name="inContext">In context.</param>
        /// <param name="inImage">In image.</param>
        private Uri GetImageUri(Context inContext, Bitmap inImage)
        {
            var bytes = new MemoryStream();
            inImage.Compress(Bitmap.CompressFormat.Jpeg, 100, bytes);

            // Saves the bitmap to the media store under a random GUID title and returns a URI
            // string, which the send intent passes as its stream.
            var path = MediaStore.Images.Media.InsertImage(inContext.ContentResolver, inImage, System.Guid.NewGuid().ToString(), null);

            bytes.Flush();
            bytes.Close();

            return Uri.Parse(path);
        }
    }
}
