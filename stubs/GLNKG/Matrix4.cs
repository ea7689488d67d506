// A small stand-in for the outside GLNKG math library: only the members this library calls,
// with the arithmetic handed to System.Numerics.

using System.Numerics;

namespace GLNKG
{
    /// <summary>
    /// 4x4 matrix for row vectors: a point p is transformed as p * M, so A * B applies A first.
    /// </summary>
    public struct Matrix4
    {
        internal Matrix4x4 M;

        private Matrix4(Matrix4x4 m)
        {
            M = m;
        }

        public static Matrix4 Identity
        {
            get { return new Matrix4(Matrix4x4.Identity); }
        }

        public static Matrix4 CreateRotationZ(float radians)
        {
            return new Matrix4(Matrix4x4.CreateRotationZ(radians));
        }

        /// <summary>
        /// Right-handed rotation about axis (normalized here) by angle radians.
        /// </summary>
        public static Matrix4 CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Matrix4(Matrix4x4.CreateFromAxisAngle(System.Numerics.Vector3.Normalize(axis.ToNumerics()), angle));
        }

        public static Matrix4 CreateScale(float x, float y, float z)
        {
            return new Matrix4(Matrix4x4.CreateScale(x, y, z));
        }

        public static Matrix4 CreateTranslation(float x, float y, float z)
        {
            return new Matrix4(Matrix4x4.CreateTranslation(x, y, z));
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return new Matrix4(a.M * b.M);
        }

        public static bool operator ==(Matrix4 a, Matrix4 b)
        {
            return a.M == b.M;
        }

        public static bool operator !=(Matrix4 a, Matrix4 b)
        {
            return a.M != b.M;
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix4 && this == (Matrix4)obj;
        }

        public override int GetHashCode()
        {
            return M.GetHashCode();
        }
    }
}
