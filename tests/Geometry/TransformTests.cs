/*
 * Checks that getTriInWorld and Merge apply a product of Matrix4 factors to a model's vertices as
 * row vectors, so the leftmost factor acts first, and that the source model keeps its own
 * coordinates.
 */
using System;
using GLNKG;
using PELVILIA.model.geom;
using Xunit;

namespace PELVILIA.Tests.Geometry
{
    public class TransformTests
    {
        private static void AssertNear(double x, double y, double z, RHVector3 v)
        {
            Assert.True(v.Distance(new RHVector3(x, y, z)) < 1e-5);
        }

        [Fact]
        public void TriangleInWorldUsesRowVectorsAppliedLeftToRight()
        {
            TopoModel m = new TopoModel();
            m.AddTriangle(new TopoTriangle(m.addVertex(new RHVector3(0, 0, 0)), m.addVertex(new RHVector3(1, 0, 0)), m.addVertex(new RHVector3(0, 1, 0))));
            // Scale, then turn +90 degrees about z (x goes to y), then move.
            Matrix4 trans = Matrix4.CreateScale(2, 2, 2) * Matrix4.CreateRotationZ((float)(Math.PI / 2)) * Matrix4.CreateTranslation(10, 0, 5);

            TopoTriangle w;
            m.getTriInWorld(trans, m.triangles.triangles[0], out w);

            AssertNear(10, 0, 5, w.vertices[0].pos);
            // (1,0,0) scales to (2,0,0), turns to (0,2,0) and moves to (10,2,5); (0,1,0) goes to
            // (0,2,0), then (-2,0,0), then (8,0,5).
            AssertNear(10, 2, 5, w.vertices[1].pos);
            AssertNear(8, 0, 5, w.vertices[2].pos);
            AssertNear(0, 0, 1, w.normal);
            Assert.Equal(3, w.edges.Length);
            // The source still holds three vertices, with the third still at (0,1,0).
            Assert.Equal(3, m.vertices.Count);
            AssertNear(0, 1, 0, m.triangles.triangles[0].vertices[2].pos);

            TopoModel merged = new TopoModel();
            merged.Merge(m, trans, null);
            AssertNear(8, 0, 5, merged.triangles.triangles[0].vertices[2].pos);
        }
    }
}
