// Stand-in for Android.Content.Res.Resources and AssetManager: names resolve through the app's generated Resource
// class (reflection); the screen is a fixed phone display.
using System;
using Android.App;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            if (defPackage == "android")
                return 0;
            var kind = defType == "dimen" ? "Dimension" : char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            return StandIn.ResourceId(kind, name);
        }

        /// <summary>
        /// Any id throws in this stub, unlike Android, which returns the pixel size of a defined
        /// dimension.
        /// </summary>
        public virtual int GetDimensionPixelSize(int id) => throw new NotFoundException($"Resource ID #0x{id:x}");

        public virtual Drawable GetDrawable(int id)
        {
            StandIn.ResourceName("Drawable", id);
            return new Drawable(id);
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public sealed class AssetManager : Java.Lang.Object { }
}
