/*
 * Lets the user rotate a photo, previewed at a chosen angle, and returns the rotated image as JPEG
 * bytes. The photo comes from the "Image" byte extra or, failing that, from a file at the
 * "FilePath" extra. The angle has three linked inputs: a text field, a SeekBar, and up/down
 * buttons that repeat while held. Each change goes through TextChanged or ProgressChanged, which
 * snap the angle to a multiple of 0.5 and call RotateImage. RotateImage combines the
 * fit-to-container matrix from ScaleImage with a rotation and a GetRatio shrink so the preview
 * still fills the container. On Done, the full-size bitmap is rotated by the last stored angle and
 * sent back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using System;
using System.IO;
using System.Timers;

namespace Melvalio.Android.Activities.ImpactLocationCamera
{
    [Activity(Label = "ImpactLocationRotateActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImpactLocationRotateActivity : BaseActivity
    {
        private ImageView imgPhotoPreview { get; set; }
        private ImageButton btnBack { get; set; }
        private ImageButton btnDone { get; set; }

        /// <summary>
        /// The angle last applied to the preview; Done rotates the full image by this value.
        /// </summary>
        private float rotation;
        private float Min = -180;
        private float Max = 180;
        /// <summary>
        /// One decimal place, so the SeekBar has 0.1-degree steps and the buttons move in
        /// 0.5-degree steps.
        /// </summary>
        private int Precision = 1;

        public Button btnDown { get; set; }
        public Button btnUp { get; set; }
        public TextView txtValue { get; set; }
        public SeekBar sbValue { get; set; }
        public RelativeLayout rlSlider { get; set; }

        private RelativeLayout rlPhotoContainer { get; set; }

        private byte[] imageBytes { get; set; }

        private int originalBitmapHeight { get; set; }

        private int originalBitmapWidth { get; set; }

        /// <summary>
        /// Fit-and-centre transform built by ScaleImage; RotateImage applies it before its own
        /// rotation, and skips it while it is still null.
        /// </summary>
        private Matrix startingMatrix { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_impact_location_rotate);

            this.PopulateViewProperties();

            imageBytes = Intent.GetByteArrayExtra("Image");

            // SetupViewBindings runs only after imageBytes has been filled in, because the preview
            // decodes those bytes.
            InitializeByteArray();
        }

        public void SetupViewBindings()
        {
            // Set close action for back button
            btnBack.Click += delegate {

                var intent = new Intent();
                SetResult(Result.Ok, intent);
                Finish();
            };

            InitializePreviewImage();
            SetupSlider();
            AddDoneClick();
        }

        private void InitializeByteArray()
        {
            // Called from OnCreate on the UI thread, so RunOnUiThread runs this at once rather
            // than queuing it.
            RunOnUiThread(async () =>
            {
                if (imageBytes == null)
                {
                    var filePath = Intent.GetStringExtra("FilePath");
                    // With no "Image" extra, the bytes are read from the "FilePath" file instead.
                    imageBytes = GetFileBytes(filePath);
                    SetupViewBindings();
                }
                else
                {
                    SetupViewBindings();
                }
            });
        }

        private byte[] GetFileBytes(string filePath)
        {
            // The StreamReader only provides the underlying stream; the file is copied byte for
            // byte and no text is decoded.
            using (var sr = new StreamReader(filePath))
            {
                using (var ms = new MemoryStream())
                {
                    sr.BaseStream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

        private void AddDoneClick()
        {
            btnDone.Click += async (sender, e) =>
            {
                // The full-resolution original is rotated again here, so the preview's scaling and
                // shrinking do not affect the result.
                var bitmap = RotateBitMap(rotation);
                using (var imageStream = new MemoryStream())
                {

                    await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 50, imageStream);
                    bitmap.Recycle();

                    var imageData = imageStream.ToArray();

                    var intent = new Intent();
                    intent.PutExtra("Image", imageData);
                    SetResult(Result.Ok, intent);
                    Finish();
                };
            };
        }


        private void InitializePreviewImage()
        {
            RunOnUiThread(async () =>
            {
                var rotatedBytes = imageBytes;

                // The bitmap's original size is stored for ScaleImage, which needs it to fit the
                // photo inside the container.
                Bitmap bitmap = BitmapFactory.DecodeByteArray(rotatedBytes, 0, rotatedBytes.Length);

                imgPhotoPreview.SetImageBitmap(bitmap);
                originalBitmapHeight = bitmap.Height;
                originalBitmapWidth = bitmap.Width;

                // Posted to the view so that ScaleImage and RotateImage read the container's size
                // after layout rather than during OnCreate.
                imgPhotoPreview.Post(() =>
                {
                    ScaleImage();
                    RotateImage(0);
                });
            });
        }

        #region Setup Slider

        private void SetupSlider()
        {
            txtValue.SetSelectAllOnFocus(true);

            double denominator = Math.Pow(10d, (double)Precision);
            // With Min -180, Max 180 and Precision 1, Max is 1800 − (−1800) = 3600, and progress
            // 1800 means 0 degrees.
            sbValue.Max = (int)(((double)Max * denominator) - ((double)Min * denominator));

            // Typing drives the SeekBar and the rotation; ProgressChanged writes the text back,
            // which comes round through here again.
            txtValue.TextChanged += (sender, e) => TextChanged(sender as TextView, sbValue, Min, Max, Precision);

            txtValue.FocusChange += (sender, e) =>
            {
                FocusChanged(sender, e, Min, Max, Precision);
            };

            sbValue.Touch += (sender, e) =>
            {
                // Left unhandled so the SeekBar still drags normally; the text is then updated
                // from its current Progress on each touch event.
                e.Handled = false;
                ProgressChanged(txtValue, (int)sbValue.Progress, Min, Max, Precision);
            };

            // This is 0 when the range contains 0. Setting the text fires TextChanged, which sets
            // progress 1800 and RotateImage(0).
            float temp = Math.Max(Math.Min(Max, 0), Min);
            txtValue.Text = temp + "";

            // On API 19 and below, the progress bar is tinted by a colour filter.
            if ((int)Build.VERSION.SdkInt <= 19)
                sbValue.ProgressDrawable.SetColorFilter(new Color(236, 27, 46), PorterDuff.Mode.SrcIn);

            // System.Timers.Timer fires on a pool thread, so Elapsed posts Increment or Decrement
            // to the UI thread through rlSlider.Post.
            Timer tDown = new Timer();
            Timer tUp = new Timer();
            tUp.Interval = 50;
            tUp.Elapsed += new ElapsedEventHandler((sender, e) => rlSlider.Post(Increment));
            btnUp.Click += new EventHandler((sender, args) => Increment());
            btnUp.LongClick += new EventHandler<View.LongClickEventArgs>((sender, args) =>
            {
                tUp.Start();
            });
            btnUp.Touch += new EventHandler<View.TouchEventArgs>((sender, args) =>
            {
                // Left unhandled so Click and LongClick still fire; lifting or cancelling the
                // touch stops both repeat timers.
                args.Handled = false;
                if (args.Event.Action == MotionEventActions.Up || args.Event.Action == MotionEventActions.Cancel)
                {
                    tUp.Stop();
                    tDown.Stop();
                }
            });

            tDown.Interval = 50;
            tDown.Elapsed += new ElapsedEventHandler((sender, e) => rlSlider.Post(Decrement));
            btnDown.Click += new EventHandler((sender, args) => Decrement());
            btnDown.LongClick += new EventHandler<View.LongClickEventArgs>((sender, args) => { tDown.Start(); });
            btnDown.Touch += new EventHandler<View.TouchEventArgs>((sender, args) =>
            {
                args.Handled = false;
                if (args.Event.Action == MotionEventActions.Up || args.Event.Action == MotionEventActions.Cancel)
                {
                    tDown.Stop();
                    tUp.Stop();
                }
            });
        }

        public void SetValue(float value)
        {
            txtValue.Text = value + "";
        }

        public void SetValue(string value)
        {
            txtValue.Text = value;
        }

        public float GetValue()
        {
            // Reads the value from the text field; nothing in this class calls GetValue or either
            // SetValue overload.
            return txtValue.Text.ToFloat();
        }

        /// <summary>
        /// Called when the focus of the value text editor is changed.  Set's the text to the
        /// minimum value if the text is empty or the value is less than the minimum or if the
        /// value is equal to the float.max.  If the value is greater than the maximum value,
        /// then it is set to the maximum value.
        /// </summary>
        /// <param name="sender">The triggering object</param>
        /// <param name="e">Focus Change Event Argument</param>
        /// <param name="minimum">The minimum acceptable value</param>
        /// <param name="maximum">The maximum accepted value</param>
        /// <param name="precision">The precision</param>
        private void FocusChanged(object sender, View.FocusChangeEventArgs e, float minimum, float maximum, int precision)
        {
            TextView editText = sender as TextView;

            if (!e.HasFocus)
            {
                // Applies only when focus is lost; for example, "200" becomes "180" and "-200" or
                // "" becomes "-180".
                if (string.IsNullOrEmpty(editText.Text) || editText.Text.ToFloat() < minimum || editText.Text.ToFloat() == float.MaxValue)
                {
                    editText.Text = minimum + "";
                    return;
                }

                if (editText.Text.ToFloat() > maximum)
                {
                    editText.Text = maximum + "";
                }
            }
        }

        /// <summary>
        /// Called when the value of the edit text has been changed.  Sets the SeekBar progress
        /// if the edit text value can be parsed and lies within the seekbar's range, then
        /// rotates the image to the value rounded to a multiple of 0.5.
        /// </summary>
        /// <param name="editText">The edit text</param>
        /// <param name="seekbar">The seekbar</param>
        /// <param name="minimum">The minimum acceptable value</param>
        /// <param name="maxium">The maximum acceptable value</param>
        /// <param name="precision">The precision</param>
        private void TextChanged(TextView editText, SeekBar seekbar, float minimum, float maxium, int precision)
        {
            // Null text counts as 0; a parsed value of float.MaxValue is ignored.
            float parsedValue = editText.Text?.ToFloat() ?? 0;

            if (parsedValue == float.MaxValue)
                return;

            double denominator = Math.Pow(10d, (double)precision);

            // For example, "12.34" gives 123.4, rounded to 123, plus 1800 = progress 1923.
            int progressValue = (int)Math.Round((Math.Round((parsedValue * denominator), 0, MidpointRounding.AwayFromZero) - ((double)minimum * denominator)), precision, MidpointRounding.AwayFromZero);

            // Values outside the range leave the SeekBar and the preview unchanged until
            // FocusChanged clamps the text.
            if (progressValue >= 0 && progressValue <= seekbar.Max)
            {
                seekbar.Progress = progressValue;

                double value = Math.Round((double)(progressValue + ((double)minimum * denominator)) / denominator, precision, MidpointRounding.AwayFromZero);
                // Snaps to a multiple of 0.5: 12.3 / 5 = 2.46, rounded to 2.5, times 5 = 12.5
                // degrees.
                value = (float)Math.Round((double)value / 5, 1, MidpointRounding.AwayFromZero) * 5;

                RotateImage((float)value);
            }
        }

        /// <summary>
        /// Called when the seekbar progress is changed.  Sets the text to the new value
        /// based on the current progress + minimum value and rotates the image.
        /// </summary>
        /// <param name="input">The input text</param>
        /// <param name="sbValue">The seekbar value</param>
        /// <param name="minimum">The minimum acceptable value</param>
        /// <param name="maxium">The maximum acceptable value</param>
        /// <param name="precision">The precision</param>
        private void ProgressChanged(TextView input, int sbValue, float minimum, float maxium, int precision)
        {
            double denominator = Math.Pow(10d, (double)precision);
            double newValue = Math.Round(((double)sbValue + ((double)minimum * denominator)) / denominator, precision, MidpointRounding.AwayFromZero);

            decimal currentValue;
            // The text is rewritten only when it differs from the SeekBar value, which limits the
            // loop between the text and SeekBar handlers.
            if (!decimal.TryParse(input.Text.TrimEnd(".".ToCharArray()), out currentValue) || currentValue != decimal.Parse(newValue.ToString(), System.Globalization.NumberStyles.Float))
            {
                // For example, progress 2253 gives 45.3, which snaps to 45.5; setting the text
                // then moves the SeekBar to 2255.
                newValue = (float)Math.Round((double)newValue / 5, 1, MidpointRounding.AwayFromZero) * 5;
                RotateImage((float)newValue);
                input.Text = newValue + "";
            }
        }

        /// <summary>
        /// Increment's the control by 5/10e... (i.e. 5/1, 5/10, 5/100, 5/1000, 5/10000, 5/100000)
        /// </summary>
        private void Increment()
        {
            // With Precision 1 the step is 0.5, so "12.5" becomes "13".
            double stepSize = 5 / Math.Pow(10d, Precision);
            double value = 0;

            if (Double.TryParse(txtValue.Text, out value))
            {
                // The sum goes through ObnoliaMath.Clamp with Min, Max and Precision before being
                // written back, which fires TextChanged.
                value = ObnoliaMath.Clamp(value + stepSize, Min, Max, Precision);
                txtValue.Text = value.ToString("0.#####");
            }
        }

        /// <summary>
        /// Decrement's the control by 5/10e... (i.e. 5/1, 5/10, 5/100, 5/1000, 5/10000, 5/100000)
        /// </summary>
        private void Decrement()
        {
            double stepSize = 5 / Math.Pow(10d, Precision);
            double value = 0;

            if (Double.TryParse(txtValue.Text, out value))
            {
                txtValue.Text = ObnoliaMath.Clamp(value - stepSize, Min, Max, Precision).ToString("0.#####");
            }
        }

        #endregion

        #region rotate image

        private void RotateImage(float degrees)
        {
            int containerWidth = rlPhotoContainer.Width;
            int containerHeight = rlPhotoContainer.Height;

            // The shrink factor depends on the container size, so it is worked out again for every
            // angle.
            float ratio = GetRatio(degrees, containerHeight, containerWidth);

            Matrix matrix = new Matrix();

            // Scaling happens about the origin, so this shift keeps the scaled content centred; at
            // ratio 0.732 in a 200-wide container, dx is 26.8.
            float dx = (1 - ratio) * containerWidth / 2;
            float dy = (1 - ratio) * containerHeight / 2;


            if (startingMatrix != null)
            {
                matrix.PostConcat(startingMatrix);
            }

            // Order matters: fit the bitmap, rotate about the container centre, shrink, then
            // re-centre.
            matrix.PostRotate(degrees, containerWidth / 2, containerHeight / 2);
            matrix.PostScale(ratio, ratio);
            matrix.PostTranslate(dx, dy);

            imgPhotoPreview.ImageMatrix = matrix;

            rotation = degrees;
        }

        private float GetRatio(float degrees, int height, int width)
        {
            double alpha1, alpha2;

            // alpha is the angle of the container's diagonal from the vertical and r is half the
            // diagonal; both are worked out with integer halves of the sides.
            var alpha = Math.Atan2(width / 2, height / 2);

            degrees = Math.Abs(degrees);
            var theta = degrees * Math.PI / 180;

            var r = Math.Sqrt(Math.Pow(height / 2, 2) + Math.Pow(width / 2, 2));

            // At 0 degrees, theta becomes alpha and both distances equal r, so the ratio is 1. For
            // a 200×200 container at 30 degrees, theta is 75°, alpha1 is 386.4 and alpha2 is
            // 103.5, so the ratio is 103.5 / 141.4 ≈ 0.732.
            if ((theta + alpha) < (Math.PI / 2))
            {
                theta = theta + alpha;
                alpha1 = height / 2 / Math.Cos(theta);
                alpha2 = width / 2 / Math.Cos(((Math.PI / 2)) - theta);
            }
            else if (theta < (Math.PI / 2) && (theta + alpha) > (Math.PI / 2))
            {
                theta = theta + alpha;
                theta = theta - (Math.PI / 2);
                alpha1 = width / 2 / Math.Cos(theta);
                alpha2 = height / 2 / Math.Cos(((Math.PI / 2)) - theta);
            }
            else if (theta > (Math.PI / 2) && (theta - alpha) < (Math.PI / 2))
            {
                theta = theta - alpha;
                alpha1 = (height / 2) / Math.Cos(theta);
                alpha2 = (width / 2) / Math.Cos(((Math.PI / 2)) - theta);
            }
            else if ((Math.PI / 2) < (theta - alpha) && (theta - alpha) < Math.PI)
            {
                theta = theta - alpha;
                theta = theta - (Math.PI / 2);
                alpha1 = width / 2 / Math.Cos(theta);
                alpha2 = height / 2 / Math.Cos(((Math.PI / 2)) - theta);
            }
            else
            {
                theta = theta - (Math.PI / 2);
                alpha1 = width / 2 / Math.Cos(theta);
                alpha2 = height / 2 / Math.Cos(((Math.PI / 2)) - theta);

                // In this last case, r is replaced by half the height.
                r = height / 2;
            }
            // The smaller of the two distances, divided by r, gives the scale applied to the
            // rotated preview.
            return (float)((alpha1 < alpha2 ? alpha1 : alpha2) / r);
        }

        private Bitmap RotateBitMap(float degrees)
        {
            var matrix = new Matrix();
            // The rotation is about the origin; CreateBitmap makes the output the bounding box of
            // the rotated image, with filtering on.
            matrix.PostRotate(degrees);

            var bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        private void ScaleImage()
        {
            int containerWidth = rlPhotoContainer.Width;
            int containerHeight = rlPhotoContainer.Height;

            int bitmapWidth = originalBitmapWidth;
            int bitmapHeight = originalBitmapHeight;

            float horizontalScale = bitmapWidth <= 0 ? 1 : ((float)containerWidth / (float)bitmapWidth);
            float verticalScale = bitmapHeight <= 0 ? 1 : ((float)containerHeight / (float)bitmapHeight);

            // The smaller scale keeps the whole photo inside the container: for a 1080×1440
            // container and a 1080×1920 bitmap, the scale is 0.75.
            float scaleFactor = horizontalScale < verticalScale ? horizontalScale : verticalScale;

            startingMatrix = new Matrix();
            startingMatrix.PostScale(scaleFactor, scaleFactor);

            float dy = (((containerHeight - (bitmapHeight * scaleFactor)) / 2));
            float dx = (((containerWidth - (bitmapWidth * scaleFactor)) / 2));

            // The offsets centre the photo and are never negative; in the 0.75 example, dx = (1080
            // − 810) / 2 = 135 and dy = 0.
            dy = dy > 0 ? dy : 0;
            dx = dx > 0 ? dx : 0;

            startingMatrix.PostTranslate(dx, dy);
        }

        #endregion
    }
}
