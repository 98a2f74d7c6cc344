// Stand-in for the PhotoView bindings (ImageViews.Photo, UK.CO.Senab.Photoview): an ImageView with a display matrix
// (zoom and pan). PerformViewTap stands for the user's tap; a new display matrix raises MatrixChange.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ImageViews.Photo
{
    public class PhotoView : ImageView
    {
        readonly Matrix display = new Matrix();

        public PhotoView(Context context) : base(context) { }

        public PhotoView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual bool Zoomable { get; set; } = true;
        public virtual float MaximumScale { get; set; } = 3f;
        public bool AllowParentInterceptOnEdge { get; private set; } = true;

        public event EventHandler<ViewTapEventArgs> ViewTap;
        public event EventHandler<MatrixChangeEventArgs> MatrixChange;

        public virtual void SetAllowParentInterceptOnEdge(bool allow) => AllowParentInterceptOnEdge = allow;

        public virtual bool GetDisplayMatrix(Matrix matrix)
        {
            matrix.Set(display);
            return true;
        }

        /// <summary>
        /// Only stores the matrix and raises MatrixChange; the real view also redraws its image
        /// with it.
        /// </summary>
        public virtual bool SetDisplayMatrix(Matrix finalMatrix)
        {
            display.Set(finalMatrix);
            MatrixChange?.Invoke(this, new MatrixChangeEventArgs());
            return true;
        }

        public void PerformViewTap(float x, float y) => ViewTap?.Invoke(this, new ViewTapEventArgs(this, x, y));
    }

    public class ViewTapEventArgs : EventArgs
    {
        public ViewTapEventArgs(View view, float x, float y)
        {
            View = view;
            X = x;
            Y = y;
        }

        public View View { get; }
        public float X { get; }
        public float Y { get; }
    }

    public class MatrixChangeEventArgs : EventArgs { }
}

namespace UK.CO.Senab.Photoview
{
    public class PhotoViewAttacher : Java.Lang.Object
    {
        /// <summary>
        /// Attaches nothing, and Update does nothing, unlike the real attacher.
        /// </summary>
        public PhotoViewAttacher(ImageView imageView) { }

        public void Update() { }
    }
}
