/*
 * Vector arithmetic for 3D points and directions. The components are public fields, so any holder
 * can change a vector in place. Equals and GetHashCode read those fields, so a vector used as a
 * dictionary key must not be changed afterwards, or lookups stop finding it.
 */
using System;

namespace PELVILIA.model.geom
{
    /// <summary>
    /// Mutable 3D vector in mm. Add, Subtract and CrossProduct return new vectors; NormalizeSafe
    /// and Scale change this one. Equality compares the coordinates.
    /// </summary>
    public class RHVector3
    {
        public double x, y, z;

        public RHVector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Copies the three components, so later changes to v do not reach the new vector.
        /// </summary>
        public RHVector3(RHVector3 v) : this(v.x, v.y, v.z)
        {
        }

        public RHVector3(GLNKG.Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        public double Length
        {
            get { return Math.Sqrt(x * x + y * y + z * z); }
        }

        public RHVector3 Add(RHVector3 v)
        {
            return new RHVector3(x + v.x, y + v.y, z + v.z);
        }

        public RHVector3 Subtract(RHVector3 v)
        {
            return new RHVector3(x - v.x, y - v.y, z - v.z);
        }

        /// <summary>
        /// Normalizes in place; a zero vector stays zero.
        /// </summary>
        public void NormalizeSafe()
        {
            double l = Length;
            // A zero length skips the division by zero, and a NaN length also fails this test, so
            // the vector is left as it is. For example, (3, 0, 4) has length 5 and is scaled by
            // 0.2 to (0.6, 0, 0.8).
            if (l > 0)
            {
                Scale(1.0 / l);
            }
        }

        public void Scale(double f)
        {
            x *= f;
            y *= f;
            z *= f;
        }

        public double ScalarProduct(RHVector3 v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        public RHVector3 CrossProduct(RHVector3 v)
        {
            // Right-handed: (1, 0, 0) crossed with (0, 1, 0) gives (0, 0, 1), and swapping the
            // operands flips the sign.
            return new RHVector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        }

        public double Distance(RHVector3 p)
        {
            return Subtract(p).Length;
        }

        public override bool Equals(object obj)
        {
            RHVector3 v = obj as RHVector3;
            // Exact comparison with no tolerance, so 0.1 + 0.2 and 0.3 count as different. A null
            // or another type gives false.
            return !ReferenceEquals(v, null) && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            // 0.0 and -0.0 are equal, so both must hash alike.
            return Hash(x) ^ (Hash(y) * 397) ^ (Hash(z) * 7919);
        }

        private static int Hash(double d)
        {
            return d == 0 ? 0 : d.GetHashCode();
        }

        public static bool operator ==(RHVector3 a, RHVector3 b)
        {
            // A null left operand is handled here, because a.Equals would throw on it; two nulls
            // are equal.
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(RHVector3 a, RHVector3 b)
        {
            return !(a == b);
        }
    }
}
