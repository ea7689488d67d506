namespace PELVILIA.model
{
    /// <summary>
    /// Float triple used for a model's Position (world mm) and Scale. Equality compares the
    /// components.
    /// </summary>
    public class Coord3D
    {
        public float x, y, z;

        public Coord3D(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override bool Equals(object obj)
        {
            Coord3D c = obj as Coord3D;
            return !ReferenceEquals(c, null) && x == c.x && y == c.y && z == c.z;
        }

        public override int GetHashCode()
        {
            // 0 and -0 are equal, so both must hash alike.
            return (x == 0 ? 0 : x.GetHashCode()) ^ ((y == 0 ? 0 : y.GetHashCode()) * 397) ^ ((z == 0 ? 0 : z.GetHashCode()) * 7919);
        }

        public static bool operator ==(Coord3D a, Coord3D b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(Coord3D a, Coord3D b)
        {
            return !(a == b);
        }
    }
}
