// Stand-in for Android.Views.TextureView: a camera preview surface; its Bitmap is the frame the camera sees, the image
// file the caller hands the host (StandIn.CameraImage). The surface is available once the view is laid out.
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public class TextureView : View
    {
        ISurfaceTextureListener listener;
        SurfaceTexture surface;

        public TextureView(Context context) : base(context) { }

        public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual ISurfaceTextureListener SurfaceTextureListener
        {
            get => listener;
            set
            {
                listener = value;
                // Every assignment posts a new surface, even when one exists; Android does not
                // call back again.
                if (value != null)
                    Post(() => value.OnSurfaceTextureAvailable(surface = new SurfaceTexture(), Width, Height));
            }
        }

        public virtual bool IsAvailable => surface != null;

        public virtual Bitmap Bitmap => App.StandIn.CameraImage == null ? null : BitmapFactory.DecodeFile(App.StandIn.CameraImage, null);

        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }
    }
}
