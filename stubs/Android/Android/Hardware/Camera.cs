// Stand-in for Android.Hardware: the old Camera API (it opens and previews; the frame it shows is the image file the
// caller hands the host, StandIn.CameraImage) and SensorManager's rotation and orientation maths.
using System;
using Android.Graphics;

namespace Android.Hardware
{
    public class Camera : Java.Lang.Object
    {
        readonly Parameters parameters = new Parameters();

        public bool Previewing { get; private set; }

        public static Camera Open(int cameraId) => new Camera();

        public virtual Parameters GetParameters() => parameters;

        public virtual void SetParameters(Parameters @params) { }

        public void SetPreviewTexture(SurfaceTexture surfaceTexture) { }

        public void SetDisplayOrientation(int degrees) { }

        public void StartPreview() => Previewing = true;

        public void StopPreview() => Previewing = false;

        public void Release() => Previewing = false;

        public class Parameters : Java.Lang.Object
        {
            public virtual string FlashMode { get; set; }
            public virtual string FocusMode { get; set; }
        }
    }

    public enum CameraFacing { Back = 0, Front = 1 }

    public abstract class SensorManager : Java.Lang.Object
    {
        /// <summary>Android's getRotationMatrix: R from gravity and the geomagnetic field (I is left as is).</summary>
        public static bool GetRotationMatrix(float[] R, float[] I, float[] gravity, float[] geomagnetic)
        {
            float ax = gravity[0], ay = gravity[1], az = gravity[2], ex = geomagnetic[0], ey = geomagnetic[1], ez = geomagnetic[2];
            float hx = ey * az - ez * ay, hy = ez * ax - ex * az, hz = ex * ay - ey * ax;
            float normH = (float)Math.Sqrt(hx * hx + hy * hy + hz * hz);
            if (normH < 0.1f)
                return false;
            float invH = 1 / normH, invA = 1 / (float)Math.Sqrt(ax * ax + ay * ay + az * az);
            hx *= invH; hy *= invH; hz *= invH;
            ax *= invA; ay *= invA; az *= invA;
            float mx = ay * hz - az * hy, my = az * hx - ax * hz, mz = ax * hy - ay * hx;
            if (R != null)
                Array.Copy(new[] { hx, hy, hz, mx, my, mz, ax, ay, az }, R, 9);
            return true;
        }

        /// <summary>Android's getOrientation: azimuth, pitch, roll (radians) from a 3x3 rotation matrix.</summary>
        public static float[] GetOrientation(float[] R, float[] values)
        {
            values[0] = (float)Math.Atan2(R[1], R[4]);
            values[1] = (float)Math.Asin(-R[7]);
            values[2] = (float)Math.Atan2(-R[6], R[8]);
            return values;
        }
    }
}
