/*
 * Checks the ray geometry used for picking: IntersectsLineTest on a triangle in the z = 0 plane,
 * ContainsPoint and the 12 outward triangles of a bounding box, and a ray entering a box through
 * the face it meets first.
 */
using System.Linq;
using PELVILIA.model.geom;
using Xunit;

namespace PELVILIA.Tests.Geometry
{
    public class RayBoxTests
    {
        /// <summary>
        /// Each row gives start, direction, expected hit and expected t; the triangle spans (0, 0,
        /// 0), (10, 0, 0) and (0, 10, 0).
        /// </summary>
        [Theory]
        [InlineData(1, 1, 5, 0, 0, -1, true, 5)]     // hit
        [InlineData(1, 1, 5, 0, 0, -2, true, 2.5)]   // t is in units of dir: start + t * dir is the hit
        [InlineData(8, 8, 5, 0, 0, -1, false, 0)]    // misses the triangle
        [InlineData(1, 1, 5, 1, 0, 0, false, 0)]     // parallel to the plane
        [InlineData(1, 1, 5, 0, 0, 1, true, -5)]     // behind the start: negative t, which callers drop
        public void LineTriangleIntersection(double sx, double sy, double sz, double dx, double dy, double dz, bool hit, double t)
        {
            TopoModel m = new TopoModel();
            TopoTriangle tri = new TopoTriangle(m.addVertex(new RHVector3(0, 0, 0)), m.addVertex(new RHVector3(10, 0, 0)), m.addVertex(new RHVector3(0, 10, 0)));
            double dist, a, b;

            Assert.Equal(hit, tri.IntersectsLineTest(new RHVector3(sx, sy, sz), new RHVector3(dx, dy, dz), out dist, out a, out b));
            if (hit)
            {
                Assert.Equal(t, dist, 9);
            }
        }

        [Fact]
        public void BoxContainsItsSurfaceAndItsTrianglesFaceOutward()
        {
            RHBoundingBox box = new RHBoundingBox();
            box.Add(0, 0, 0);
            box.Add(1, 2, 3);

            // (1, 2, 1.5) lies on the box's surface, so the bounds count as inside, while a point
            // 0.001 past x = 1 is outside.
            Assert.True(box.ContainsPoint(new RHVector3(1, 2, 1.5)));
            Assert.False(box.ContainsPoint(new RHVector3(1.001, 1, 1)));

            var tris = box.getBoundingTri().ToList();
            Assert.Equal(12, tris.Count);
            foreach (TopoTriangle tri in tris)
            {
                Assert.Equal(1, tri.normal.Length, 9);
                // The vector from the box centre to each triangle's centre must point along that
                // triangle's normal, so every face points outward.
                Assert.True(tri.Center.Subtract(box.Center).ScalarProduct(tri.normal) > 0);
            }
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(-1, false)]
        public void RayEntersBoxThroughFrontFace(double dirX, bool hit)
        {
            RHBoundingBox box = new RHBoundingBox();
            box.Add(0, 0, 0);
            box.Add(1, 1, 1);
            RHVector3 start = new RHVector3(-5, 0.5, 0.25);
            RHVector3 dir = new RHVector3(dirX, 0, 0);
            double t = 0, a, b;

            // As a pick does: only faces the ray enters, only hits ahead of the start.
            bool found = box.getBoundingTri().Any(tri => tri.normal.ScalarProduct(dir) < 0
                && tri.IntersectsLineTest(start, dir, out t, out a, out b) && t > 0);

            // Going +x from x = -5, the ray enters at x = 0 with t = 5. Going -x, only the x = 1
            // face has a normal against the ray, and its hit lies behind the start.
            Assert.Equal(hit, found);
            if (hit)
            {
                Assert.Equal(5, t, 9);
            }
        }
    }
}
