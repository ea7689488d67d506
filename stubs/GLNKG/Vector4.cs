// A small stand-in for the outside GLNKG math library: only the members this library calls,
// with the arithmetic handed to System.Numerics.

namespace GLNKG
{
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Transforms v by m as a row vector (v * m); w = 1 for points, w = 0 for directions.
        /// </summary>
        public static Vector4 Transform(Vector4 v, Matrix4 m)
        {
            System.Numerics.Vector4 r = System.Numerics.Vector4.Transform(new System.Numerics.Vector4(v.X, v.Y, v.Z, v.W), m.M);
            return new Vector4(r.X, r.Y, r.Z, r.W);
        }
    }
}
