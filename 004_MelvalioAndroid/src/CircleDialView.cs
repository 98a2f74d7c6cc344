/*
 * A dial control whose inner container turns to follow a finger dragged around its center,
 * reporting the angle in degrees through AngleChanged. Initailize inflates the dial layout and
 * sends its touches to OnTouch, which measures from the center stored by OnLayout. Angle and
 * previousAngle are shared by the setters and OnTouch, and the setters keep them equal so a later
 * touch at the same angle raises no event. SetScrollView must be called before touches arrive,
 * since OnTouch calls the scroll view on an outside press and on every release.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.OS;
using AndroidX.Core.Widget;
using Melvalio.Shared.Models;

namespace Melvalio.Android
{
    public class CircleDialView : RelativeLayout, View.IOnTouchListener
    {
        private ImageView imgPointer;
        private RelativeLayout rlContainer;
        /// <summary>
        /// Added to Angle for the container's rotation, so Angle 0 draws it turned 180 degrees and
        /// Angle 90 turns it 270.
        /// </summary>
        private int OffsetAngle = 180;
        private float Density;
        private NestedScrollView _scrollView;
        private float centerX;
        private float centerY;

        public bool IsDisabled;
        public float Angle;
        float previousAngle;
        public EventHandler<float> AngleChanged;

        public CircleDialView(Context context)
            : base(context)
        {
            Initailize();
        }

        public CircleDialView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
           : base(javaReference, transfer)
        {
            Initailize();
        }

        public CircleDialView(Context context, IAttributeSet set)
            : base(context, set)
        {
            Initailize();
        }


        public CircleDialView(Context context, IAttributeSet set, int defStyleAttr)
            : base(context, set, defStyleAttr)
        {
            Initailize();
        }

        void Initailize()
        {
            Density = Resources.DisplayMetrics.Density;
            var layout = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.circle_dial_view, null);
            imgPointer = layout.FindViewById<ImageView>(Resource.Id.imgPointer);
            rlContainer = layout.FindViewById<RelativeLayout>(Resource.Id.rlContainer);
            AddView(layout);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
                layout.NestedScrollingEnabled = true;
            }

            layout.SetOnTouchListener(this);
        }

        public void SetNewBackgroundResource(int resource = Resource.Drawable.semicircle_inner_plotpoints)
        {
            FindViewById<ImageView>(Resource.Id.imgBackground).SetImageResource(resource);
        }

        public void SetPointerResource(int resource)
        {
            imgPointer.SetImageResource(resource);
        }

        /// <summary>
        /// Same as SetAngle but without raising AngleChanged.
        /// </summary>
        public void SetAngleWithoutInvokingChange(float angle)
        {
            Angle = angle;
            previousAngle = Angle;
            rlContainer.Rotation = Angle + OffsetAngle;
        }

        public void SetAngle(float angle)
        {
            Angle = angle;
            previousAngle = Angle;
            rlContainer.Rotation = Angle + OffsetAngle;
            AngleChanged?.Invoke(this, Angle);
        }

        public void SetScrollView(NestedScrollView scrollView) {
            _scrollView = scrollView;
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Integer division happens before the float store: a 301-pixel width gives a centerX
            // of 150.
            centerX = (right - left) / 2;
            centerY = (bottom - top) / 2;
        }

        /// <summary>
        /// Multiplies by the display density, e.g. 8 at density 2.0 gives 16.
        /// </summary>
        int ToDp(float value) {
            return (int)(value * Density);
        }

        /// <summary>
        /// Fades the parent ViewGroup rather than the dial itself, so the view must already be
        /// attached to one. Touches are ignored while IsDisabled is set.
        /// </summary>
        public void SetDisabled(bool disabled) {
            IsDisabled = disabled;

            if (disabled)
            {
                ((Parent as ViewGroup)).Alpha = 0.2f;
            }
            else
            {
                ((Parent as ViewGroup)).Alpha = 1;
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (IsDisabled) return false; 
            
            float x = e.GetX() - centerX;
            float y = e.GetY() - centerY;
            float distanceFromCenter = (float)Math.Sqrt(x * x + y * y);
            // The touch radius is the shorter half-side minus 2 dp: a 300×300 view at density 2
            // gives 150 − 4 = 146 px.
            var sizeOfView = Math.Min(centerX, centerY) - Resources.DisplayMetrics.Density * 2;

            // If moused is pressed outside of inner view give up control to scroll view
            if (e.Action == MotionEventActions.Down && distanceFromCenter > sizeOfView) {
                _scrollView.RequestDisallowInterceptTouchEvent(true);
                // Returning false means the dial does not take this gesture.
                return false;
            }

            // Screen y grows downward, so -y/distance is the cosine measured from straight up.
            // acos gives 0 at the top, 90 at the right and 180 at the bottom.
            float t = (float)Math.Acos(ObnoliaMath.Clamp(-y / distanceFromCenter, -1, 1, 10));
            double a = (t) * 180 / Math.PI;
            // acos only spans 0–180, so left-half touches are mirrored. A touch straight left
            // gives 90, which becomes 180 + 90 = 270, so the angle runs clockwise from the top.
            a = x < 0 ? 180 + (180 - a) : a;

            ((global::Android.Views.View)rlContainer).Rotation = (float)a + OffsetAngle;

            Angle = (float)a;
            // 360 and 0 are the same dial position, and folding keeps Angle below 360.
            if (Angle == 360) Angle = 0;
            // Fires only on change, so repeated move events at one angle report once.
            if (Angle != previousAngle) {
                AngleChanged?.Invoke(this, Angle);
            }
            previousAngle = Angle;

            if (e.Action == MotionEventActions.Up) {
                // On release the scroll view is allowed to intercept touches again.
                _scrollView.RequestDisallowInterceptTouchEvent(false);
            }
            
            return true;
        }
    }
}
