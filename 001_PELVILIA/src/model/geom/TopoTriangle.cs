using System;

namespace PELVILIA.model.geom
{
    /// <summary>
    /// Mesh triangle. Its unit normal follows the winding v1, v2, v3 (counter-clockwise seen from
    /// the outside); edges[i] joins vertices[i] and vertices[(i + 1) % 3] once the triangle is
    /// added to a TopoModel.
    /// </summary>
    public class TopoTriangle
    {
        public int id;
        public TopoVertex[] vertices;
        public TopoEdge[] edges = new TopoEdge[3];
        public RHVector3 normal;

        public TopoTriangle(TopoVertex v1, TopoVertex v2, TopoVertex v3)
        {
            vertices = new TopoVertex[] { v1, v2, v3 };
            normal = v2.pos.Subtract(v1.pos).CrossProduct(v3.pos.Subtract(v1.pos));
            normal.NormalizeSafe();
        }

        public TopoTriangle(int id, TopoVertex v1, TopoVertex v2, TopoVertex v3, TopoEdge e1, TopoEdge e2, TopoEdge e3)
            : this(v1, v2, v3)
        {
            this.id = id;
            edges = new TopoEdge[] { e1, e2, e3 };
        }

        public RHVector3 Center
        {
            get
            {
                RHVector3 c = vertices[0].pos.Add(vertices[1].pos).Add(vertices[2].pos);
                c.Scale(1.0 / 3.0);
                return c;
            }
        }

        /// <summary>
        /// Intersects the line start + t * dir with the triangle (either side). t is signed, so a
        /// hit behind start gives t &lt; 0; a and b are the barycentric weights of vertices 1
        /// and 2. A line parallel to the triangle plane never hits.
        /// </summary>
        public bool IntersectsLineTest(RHVector3 start, RHVector3 dir, out double t, out double a, out double b)
        {
            t = a = b = 0;
            RHVector3 e1 = vertices[1].pos.Subtract(vertices[0].pos);
            RHVector3 e2 = vertices[2].pos.Subtract(vertices[0].pos);
            RHVector3 p = dir.CrossProduct(e2);
            double det = e1.ScalarProduct(p);
            if (Math.Abs(det) < 1e-12)
            {
                return false;
            }
            RHVector3 s = start.Subtract(vertices[0].pos);
            a = s.ScalarProduct(p) / det;
            if (a < 0 || a > 1)
            {
                return false;
            }
            RHVector3 q = s.CrossProduct(e1);
            b = dir.ScalarProduct(q) / det;
            if (b < 0 || a + b > 1)
            {
                return false;
            }
            t = e2.ScalarProduct(q) / det;
            return true;
        }
    }
}
