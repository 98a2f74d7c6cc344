// Stand-in for Android.Graphics.Matrix: a 3x3 affine transform (Android's value order), posted operations applied after.
using System;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        float[] m = Identity();

        static float[] Identity() => new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public virtual void Reset() => m = Identity();

        public virtual void Set(Matrix src) => m = (float[])src.m.Clone();

        public virtual void GetValues(float[] values) => Array.Copy(m, values, 9);

        public virtual bool PostConcat(Matrix other)
        {
            m = Multiply(other.m, m);
            return true;
        }

        public virtual bool PostTranslate(float dx, float dy) => Post(1, 0, 0, 1, dx, dy);

        public virtual bool PostScale(float sx, float sy) => Post(sx, 0, 0, sy, 0, 0);

        public virtual bool PostRotate(float degrees) => PostRotate(degrees, 0, 0);

        public virtual bool PostRotate(float degrees, float px, float py)
        {
            double r = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            return Post(cos, -sin, sin, cos, px - cos * px + sin * py, py - sin * px - cos * py);
        }

        /// <summary>
        /// Points go through the affine rows only, with no perspective divide as Android does; here
        /// the bottom row stays 0, 0, 1.
        /// </summary>
        public virtual void MapPoints(float[] pts)
        {
            for (int i = 0; i + 1 < pts.Length; i += 2)
            {
                float x = pts[i], y = pts[i + 1];
                pts[i] = m[0] * x + m[1] * y + m[2];
                pts[i + 1] = m[3] * x + m[4] * y + m[5];
            }
        }

        /// <summary>
        /// Only an affine matrix is inverted, unlike Android, which inverts perspective matrices
        /// too.
        /// </summary>
        public virtual bool Invert(Matrix inverse)
        {
            float det = m[0] * m[4] - m[1] * m[3];
            if (det == 0)
                return false;
            inverse.m = new[] { m[4] / det, -m[1] / det, (m[1] * m[5] - m[4] * m[2]) / det,
                -m[3] / det, m[0] / det, (m[3] * m[2] - m[0] * m[5]) / det, 0, 0, 1 };
            return true;
        }

        bool Post(float a, float b, float c, float d, float tx, float ty)
        {
            m = Multiply(new[] { a, b, tx, c, d, ty, 0, 0, 1 }, m);
            return true;
        }

        static float[] Multiply(float[] a, float[] b)
        {
            var r = new float[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
            return r;
        }
    }
}
