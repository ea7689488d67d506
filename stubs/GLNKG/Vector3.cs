// A small stand-in for the outside GLNKG math library: only the members this library calls,
// with the arithmetic handed to System.Numerics.

namespace GLNKG
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Transforms the point (v, 1) by m as a row vector (v * m).
        /// </summary>
        public static Vector3 Transform(Vector3 v, Matrix4 m)
        {
            System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(v.ToNumerics(), m.M);
            return new Vector3(r.X, r.Y, r.Z);
        }

        internal System.Numerics.Vector3 ToNumerics()
        {
            return new System.Numerics.Vector3(X, Y, Z);
        }
    }
}
