/*
 * Builds closed boxes in code and wraps them in a selected PrintModel that becomes the scene's
 * only model through RayCollisionDetect.GetAllViewModels. It then runs the cylinder, cone and tree
 * support jobs and the ray-picking helpers against that model. Each test builds its own scene
 * through Scene, which replaces the static delegate. The tests then check job statuses, the kinds
 * and bounding boxes of generated parts, and how symbols, meshes and marks are added, moved and
 * removed together.
 */
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model;
using PELVILIA.model.CollisionDetect;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;
using PELVILIA.model.SupportCone;
using PELVILIA.model.SupportCylinder;
using PELVILIA.model.SupportTree;
using Xunit;

namespace PELVILIA.Tests.Supports
{
    /// <summary>
    /// The support jobs on models built in code. The scene that RayCollisionDetect sees is static,
    /// so these tests run one at a time.
    /// </summary>
    [Collection("Scene")]
    public class SupportJobTests
    {
        /// <summary>
        /// An IDraw with no members of its own, used only to show that a mark takes the drawer
        /// handed to SetDrawer.
        /// </summary>
        private class Drawer : IDraw
        {
        }

        /// <summary>
        /// A closed box from (x0, y0, z0) to (x1, y1, z1) with outward faces, added to mesh.
        /// </summary>
        internal static TopoModel Box(double x0, double y0, double z0, double x1, double y1, double z1, TopoModel mesh = null)
        {
            mesh = mesh ?? new TopoModel();
            RHVector3[] c = new RHVector3[8];
            for (int i = 0; i < 8; i++)
            {
                // Bit 0 of i picks the x bound, bit 1 the y bound and bit 2 the z bound; corner 5
                // (binary 101) is (x1, y0, z1).
                c[i] = new RHVector3((i & 1) == 0 ? x0 : x1, (i & 2) == 0 ? y0 : y1, (i & 4) == 0 ? z0 : z1);
            }
            // Each row is one face as a quad of corner indexes: the z0 face, the z1 face, then the
            // y0, y1, x0 and x1 faces.
            int[,] faces = { { 0, 2, 3, 1 }, { 4, 5, 7, 6 }, { 0, 1, 5, 4 }, { 2, 6, 7, 3 }, { 0, 4, 6, 2 }, { 1, 3, 7, 5 } };
            for (int f = 0; f < 6; f++)
            {
                // The quad a, b, c, d splits into triangles (a, b, c) and (a, c, d), both keeping
                // the quad's winding; the zero vector goes in as the normal argument.
                mesh.addTriangle(c[faces[f, 0]], c[faces[f, 1]], c[faces[f, 2]], new RHVector3(0, 0, 0));
                mesh.addTriangle(c[faces[f, 0]], c[faces[f, 2]], c[faces[f, 3]], new RHVector3(0, 0, 0));
            }
            return mesh;
        }

        /// <summary>
        /// A print model of mesh placed at position, the only model of the scene.
        /// </summary>
        internal static PrintModel Scene(TopoModel mesh, float x, float y, float z)
        {
            // Position offsets the mesh: a box from z 0 to 4 placed at z 10 has its bottom face at
            // z 10 in the tests below.
            PrintModel model = new PrintModel(null) { originalModel = mesh, Position = new Coord3D(x, y, z), Selected = true };
            LinkedList<ThreeDModel> scene = new LinkedList<ThreeDModel>();
            scene.AddLast(model);
            // The delegate closes over this list, so a later call to Scene replaces the whole
            // scene, and a test can add models by casting the delegate's result back to
            // LinkedList.
            RayCollisionDetect.GetAllViewModels = () => scene;
            return model;
        }

        [Fact]
        public void AutoPointsSitOnTheDownwardFaceApart()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 20, 0, 10);
            List<SupportSymbol> points = model.SupportCylinder.GenerateSymbolsAuto();

            Assert.Equal(Support.STATUS.GenPointDone, model.SupportCylinder.Status);
            Assert.True(points.Count >= 4);
            foreach (SupportPoint p in points)
            {
                // The box spans -5 to 5 around position (20, 0, 10), so every point lies on its
                // bottom face at z 10, with x within 15 to 25 and y within -5 to 5.
                Assert.Equal(10, p.Position.z, 3);
                Assert.InRange(p.Position.x, 15, 25);
                Assert.InRange(p.Position.y, -5, 5);
                // No two generated points count as close under IsCloseTo.
                Assert.DoesNotContain(points, q => q != p && p.IsCloseTo(q));
            }
        }

        [Fact]
        public void AutoPointsNeedASelectedModelAndStopOnAbort()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            model.Selected = false;
            // An unselected model gets no points.
            Assert.Empty(model.SupportCylinder.GenerateSymbolsAuto());

            model.Selected = true;
            // The handler calls OnAutoGenerateAbort from the progress report, so the run ends in
            // UserAbort.
            model.SupportCylinder.ProcessRateUpdate += (s, e) => model.SupportCylinder.OnAutoGenerateAbort(s, e);
            model.SupportCylinder.GenerateSymbolsAuto();
            Assert.Equal(Support.STATUS.UserAbort, model.SupportCylinder.Status);
        }

        [Fact]
        public void CylinderMeshesReachThePlate()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            model.SupportCylinder.AddPoint(new SupportPoint(new RHVector3(-3, -3, 10), new RHVector3(0, 0, -1), 2.0));
            model.SupportCylinder.AddPoint(new SupportPoint(new RHVector3(3, 3, 10), new RHVector3(0, 0, -1), 1.0));
            int progress = 0, done = 0;
            model.SupportCylinder.ProcessRateUpdate += (s, e) => progress++;
            model.SupportCylinder.GenerateSupportDone += (s, e) => done++;

            List<SupportModel> parts = model.SupportCylinder.GenerateMeshs(new List<PrintModel> { model });

            Assert.Equal(Support.STATUS.GenMeshDone, model.SupportCylinder.Status);
            // Progress is reported at least once, and GenerateSupportDone fires exactly once for
            // the call.
            Assert.True(progress > 0 && done == 1);
            // Each point yields one part of type 3, one of type 4 and one of type 7; sorting makes
            // the check independent of output order.
            Assert.Equal(new[] { 3, 3, 4, 4, 7, 7 }, parts.Select(p => p.supType).OrderBy(t => t));
            Assert.All(parts, p => Assert.True(p.ActiveModel.triangles.Count > 0));
            // Type 3 parts top out at the contact height of 10, type 4 parts span z 1 to 8, and
            // type 7 parts reach down to z 0.
            foreach (SupportModel head in parts.Where(p => p.supType == 3))
            {
                Assert.Equal(10, head.BoundingBox.maxPoint.z, 3);
            }
            foreach (SupportModel body in parts.Where(p => p.supType == 4))
            {
                Assert.Equal(8, body.BoundingBox.maxPoint.z, 3);
                Assert.Equal(1, body.BoundingBox.minPoint.z, 3);
            }
            Assert.All(parts.Where(p => p.supType == 7), foot => Assert.Equal(0, foot.zMin, 3));
        }

        [Fact]
        public void CylinderSupportLandsOnTheModelBelow()
        {
            // A ledge over a block: the support under the ledge ends in a tail on the block.
            TopoModel mesh = Box(-10, -5, 0, 0, 5, 3);
            Box(-10, -5, 12, 10, 5, 15, mesh);
            PrintModel model = Scene(mesh, 0, 0, 0);
            model.SupportCylinder.AddPoint(new SupportPoint(new RHVector3(-5, 0, 12), new RHVector3(0, 0, -1), 2.0));

            List<SupportModel> parts = model.SupportCylinder.GenerateMeshs(new List<PrintModel> { model });

            // The point under the ledge at z 12 has the block top at z 3 below it; its support
            // ends in a single type 6 part starting at z 3, and no type 7 part is made.
            SupportModel tail = Assert.Single(parts, p => p.supType == 6);
            Assert.Equal(3, tail.zMin, 1);
            Assert.DoesNotContain(parts, p => p.supType == 7);
        }
        [Fact]
        public void ConeMeshesAndMarksFollowThePoints()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            List<PrintModel> models = new List<PrintModel> { model };
            SupportSymbolCone a = new SupportSymbolCone(new RHVector3(-2, 0, 10), new RHVector3(0, 0, -1), 0.5, 1.5);
            SupportSymbolCone b = new SupportSymbolCone(new RHVector3(2, 0, 10), new RHVector3(0, 0, -1), 0.5, 1.5);
            model.SupportCone.AddPoint(a);
            a.Translate(1, 0, 0);
            // The stored symbol is a separate object: moving a afterwards leaves it at x -2.
            Assert.Equal(-2, ((SupportSymbolCone)model.SupportCone.Symbols[0]).Position.x, 3);
            a.Translate(-1, 0, 0);
            Drawer drawer = new Drawer();
            model.SupportCone.SetDrawer(drawer);
            // AddMark stores b as a symbol too and returns its mark mesh, which carries the drawer
            // set above.
            SupportModel markB = model.SupportCone.AddMark(b);
            Assert.Same(drawer, markB.Drawer);

            List<SupportModel> cones = model.SupportCone.GenerateMeshs(models);
            Assert.Equal(2, cones.Count);
            Assert.All(cones, c => Assert.Equal(0, c.BoundingBox.minPoint.z, 3));
            // Both cones run from the plate at z 0 to z 10.5, above the contact points at z 10.
            Assert.All(cones, c => Assert.Equal(10.5, c.BoundingBox.maxPoint.z, 2));
            model.SupportCone.OnAdjustGenerateConeMesh(models, a);
            // OnAdjustGenerateConeMesh adds a mesh for a rather than replacing one, taking the
            // count from 2 to 3.
            Assert.Equal(3, model.SupportCone.Meshs.Count);

            model.SupportCone.ClearMarks();
            List<SupportModel> marks = model.SupportCone.GenerateMarkMeshs();
            Assert.Equal(2, marks.Count);
            // After ClearMarks, a mark is rebuilt for each symbol, the second one centred on b.
            Assert.Equal(0, marks[1].BoundingBox.Center.Subtract(b.Position).Length, 3);

            model.SupportCone.RemoveMark(marks[1]);
            Assert.Single(model.SupportCone.Symbols);
            Assert.Single(model.SupportCone.SymbolMeshs);
            // Remove finds the stored copy of a when given the caller's own object a.
            model.SupportCone.Remove(a);
            Assert.Empty(model.SupportCone.Symbols);
            model.SupportCone.AddMark(b);
            model.SupportCone.EditorType = PointEditModeCode.User;
            model.SupportCone.Remove(b);
            Assert.Empty(model.SupportCone.Symbols);
            // In User edit mode Remove drops the symbol but leaves its mark in SymbolMeshs; Clear
            // then empties symbols, meshes and marks.
            Assert.Single(model.SupportCone.SymbolMeshs);
            model.SupportCone.Clear();
            Assert.Empty(model.SupportCone.Symbols);
            Assert.Empty(model.SupportCone.Meshs);
            Assert.Empty(model.SupportCone.SymbolMeshs);
        }

        [Fact]
        public void TreeMeshesAndMarksFollowTheSymbols()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            List<PrintModel> models = new List<PrintModel> { model };
            SupportSymbolTree trunk = new SupportSymbolTree(new RHVector3(0, 0, 0), new RHVector3(0, 0, 6), new RHVector3(0, 0, 6), new RHVector3(0, 0, 1), 0.5, 0.5, 6) { Type = SupportSymbol.SymbolType.TreeTrunk, DepthAdjustNor = new RHVector3(0, 0, 1) };
            SupportSymbolTree branch = new SupportSymbolTree(new RHVector3(0, 0, 6), new RHVector3(0, 0, 10), new RHVector3(3, 0, 10), new RHVector3(3, 0, 4), 0.2, 0.3, 5) { Type = SupportSymbol.SymbolType.TreeBranch, DepthAdjustNor = new RHVector3(0, 0, 1) };
            SupportModel trunkMark = model.SupportTree.AddTreeSymbol(trunk);
            trunk.Translate(1, 0, 0);
            // AddTreeSymbol also stores a separate copy, so moving trunk leaves the stored root at
            // x 0.
            Assert.Equal(0, ((SupportSymbolTree)model.SupportTree.Symbols[0]).RootPosition.x, 3);
            trunk.Translate(-1, 0, 0);
            model.SupportTree.Add(new List<SupportSymbol> { branch });
            SupportModel pointMark = model.SupportTree.AddPoint(new SupportPointTree(new RHVector3(-3, 0, 10), new RHVector3(0, 0, -1), 1.0));

            Assert.Equal(0, pointMark.BoundingBox.Center.Subtract(new RHVector3(-3, 0, 10)).Length, 3);
            // The trunk mark tops out at 6.5, half a unit above the trunk's upper end at z 6.
            Assert.Equal(6.5, trunkMark.BoundingBox.maxPoint.z, 3);
            List<SupportModel> meshes = model.SupportTree.GenerateMeshs(models);
            Assert.Equal(2, meshes.Count);
            SupportModel branchMesh = meshes[1];
            // Precision 0 rounds the distance to a whole number, so the branch mesh centre need
            // only lie within about half a unit of (1.5, 0, 8), the midpoint of (0, 0, 6) and (3,
            // 0, 10).
            Assert.Equal(0, branchMesh.BoundingBox.Center.Subtract(new RHVector3(1.5, 0, 8)).Length, 0);
            Assert.False(branchMesh.ActiveModel.branchSupError);
            model.SupportTree.OnAdjustGenerateTreeMesh(models, branch);
            // As with cones, adjusting adds a third mesh.
            Assert.Equal(3, model.SupportTree.Meshs.Count);
            model.SupportTree.ClearMarks();
            Assert.Equal(2, model.SupportTree.GenerateMarkMeshs().Count);

            model.SupportTree.RemoveMark(trunkMark, trunk);
            Assert.Single(model.SupportTree.Symbols);
            model.SupportTree.Clear();
            Assert.Empty(model.SupportTree.Symbols);
            Assert.Empty(model.SupportTree.Meshs);
            Assert.Empty(model.SupportTree.Branchpoint);
        }

        [Fact]
        public void EditingMovesPointsMeshesAndMarksTogether()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            // The second point, about 0.51 from the first, is refused; the third, about 0.58 away,
            // is accepted.
            Assert.True(model.SupportCylinder.AddWithCheckDistance(new SupportPoint(new RHVector3(0, 0, 10), new RHVector3(0, 0, -1), 2.0)));
            Assert.False(model.SupportCylinder.AddWithCheckDistance(new SupportPoint(new RHVector3(0.5, 0, 10.1), new RHVector3(0, 0, -1), 2.0)));
            Assert.True(model.SupportCylinder.AddWithCheckDistance(new SupportPoint(new RHVector3(0.5, 0, 10.3), new RHVector3(0, 0, -1), 2.0)));

            SupportPoint copy = new SupportPoint((SupportPoint)model.SupportCylinder.Symbols[0]);
            copy.Translate(1, 0, 0);
            Assert.Equal(0, ((SupportPoint)model.SupportCylinder.Symbols[0]).Position.x, 3);
            // The copy constructor gives an independent point: moving the copy leaves the stored
            // one at x 0, and the two are no longer identical.
            Assert.False(copy.IsIdentical(model.SupportCylinder.Symbols[0]));

            SupportSymbolCone cone = new SupportSymbolCone(new RHVector3(3, 0, 10), new RHVector3(0, 0, -1), 0.5, 1.5);
            SupportModel mark = model.SupportCone.AddMark(cone);
            SupportModel coneMesh = model.SupportCone.GenerateMeshs(new List<PrintModel> { model })[0];
            RHVector3 meshCenter = coneMesh.BoundingBox.Center;

            model.SupportCone.Translate(1, 2, 0);
            model.SupportCone.Rotate(0, 0, 90);
            // A slanted branch from (0, 0, 6) to (3, 0, 10) turns about the model position as a whole.
            SupportSymbolTree slanted = new SupportSymbolTree(new RHVector3(0, 0, 6), new RHVector3(3, 0, 10), new RHVector3(3, 0, 10), new RHVector3(3, 0, 4), 0.2, 0.3, 5) { Type = SupportSymbol.SymbolType.TreeBranch };
            model.SupportTree.Add(new List<SupportSymbol> { slanted });
            // Rotate(0, 0, 90) sends (x, y) to (y, -x) about the model's x-y position (0, 0): the
            // root on that axis stays put, and the top (3, 0, 10) goes to (0, -3, 10).
            model.SupportTree.Rotate(0, 0, 90);
            Assert.Equal(0, slanted.RootPosition.Subtract(new RHVector3(0, 0, 6)).Length, 3);
            Assert.Equal(0, slanted.TopPosition.Subtract(new RHVector3(0, -3, 10)).Length, 3);

            // Moved by (1, 2, 0) to (4, 2, 10), then turned -90 degrees about the model position.
            RHVector3 stored = ((SupportSymbolCone)model.SupportCone.Symbols[0]).Position;
            Assert.Equal(0, stored.Subtract(new RHVector3(2, -4, 10)).Length, 3);
            // The mark follows the stored symbol to the same point.
            Assert.Equal(0, mark.BoundingBox.Center.Subtract(stored).Length, 3);
            // The cone mesh made before the edit moves too: its centre (cx, cy) goes to (cx + 1,
            // cy + 2) and then to (cy + 2, -cx - 1).
            Assert.Equal(0, coneMesh.BoundingBox.Center.Subtract(new RHVector3(meshCenter.y + 2, -meshCenter.x - 1, meshCenter.z)).Length, 3);
        }

        [Fact]
        public void PickingFindsTheNearestFaceAndMarks()
        {
            PrintModel model = Scene(Box(-5, -5, 0, 5, 5, 4), 0, 0, 10);
            PrintModel near;
            RHVector3 touch, normal;

            // The upward ray from (1, 2, 0) meets the box's bottom face first, at (1, 2, 10),
            // whose normal points down; a threshold of -0.5 lets that face count.
            Assert.True(RayCollisionDetect.getPickTouchNearest(new RHVector3(1, 2, 0), new RHVector3(0, 0, 1), -0.5, out near, out touch, out normal));
            Assert.Same(model, near);
            Assert.Equal(0, touch.Subtract(new RHVector3(1, 2, 10)).Length, 3);
            Assert.Equal(-1, normal.z, 3);
            // Faces turned down are skipped at a positive threshold: the ray goes on to the top.
            Assert.True(RayCollisionDetect.getPickTouchNearest(new RHVector3(1, 2, 0), new RHVector3(0, 0, 1), 0.5, out near, out touch, out normal));
            Assert.Equal(14, touch.z, 3);
            // At x 8 the ray passes beside the box, which spans -5 to 5 around x 0, so nothing is
            // picked.
            Assert.False(RayCollisionDetect.getPickTouchNearest(new RHVector3(8, 2, 0), new RHVector3(0, 0, 1), -0.5, out near, out touch, out normal));

            SupportModel mark = model.SupportCone.AddMark(new SupportSymbolCone(new RHVector3(1, 2, 10), new RHVector3(0, 0, -1), 0.5, 1.5));
            ((LinkedList<ThreeDModel>)RayCollisionDetect.GetAllViewModels()).AddLast(mark);
            Assert.True(RayCollisionDetect.getSupMarkNearest(new RHVector3(1, 2, 0), new RHVector3(0, 0, 1), out near, out touch, out normal));
            Assert.Same(mark, near);
            Assert.False(RayCollisionDetect.getSupMarkNearest(new RHVector3(1, 2, 20), new RHVector3(0, 0, -1), out near, out touch, out normal));
        }
    }
}
