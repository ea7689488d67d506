/*
 * Tests the .3ws format through MeshIO3ws. A placed box with one cylinder, one cone and one tree
 * support is saved and read back with its positions kept. Files with a newer version, a missing
 * end tag or STL content are refused. The same class also writes plain STL, and the support symbol
 * factory maps each type to its class. The helpers here, a temporary file runner, a box mesh and a
 * save with a fixed printer and material, are also used by the parsing tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PELVILIA.MeshInOut;
using PELVILIA.model;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;
using PELVILIA.model.SupportCone;
using PELVILIA.model.SupportCylinder;
using PELVILIA.model.SupportTree;
using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings.Enumeration;
using SupportLib.model.SupportBase;
using Xunit;

namespace PELVILIA.Tests.Files
{
    public class ThreeWsFileTests
    {
        // Runs test on a temporary .3ws file name, deleted afterwards.
        internal static void WithFile(Action<string> test)
        {
            // GetTempFileName creates an empty file; it is deleted and the name gets a .3ws
            // ending, so the test starts with no file at that path and only the new name has to be
            // cleaned up.
            string file = Path.GetTempFileName();
            File.Delete(file);
            file += ".3ws";
            try
            {
                test(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        internal static TopoModel Box(double x, double y, double z)
        {
            RHBoundingBox box = new RHBoundingBox();
            box.Add(0, 0, 0);
            box.Add(x, y, z);
            TopoModel m = new TopoModel();
            // The bounding box yields 12 triangles with outward unit normals, so the mesh is a
            // closed box from the origin to (x, y, z).
            foreach (TopoTriangle t in box.getBoundingTri())
            {
                m.addTriangle(t.vertices[0].pos, t.vertices[1].pos, t.vertices[2].pos, t.normal);
            }
            return m;
        }

        internal static void Save(string file, PrintModel pm, Action<int> progress = null)
        {
            new MeshIO3ws().Save(file, new PlatformInfo(PrinterType.PT_NCASTPRO100XP), new MaterialInfo(ResinMaterialType.L_CASTABLE, ResinVersion.F1),
                new LinkedList<PrintModel>(new[] { pm }), new _3wsSetting { Binary = true }, progress);
        }

        private static void AssertNear(RHVector3 expected, RHVector3 actual)
        {
            // Values pass through the file as floats, so a small tolerance is used instead of
            // exact equality.
            Assert.True(expected.Distance(actual) < 1e-4);
        }

        [Fact]
        public void PlacedModelWithSupportsSavesAndLoadsBack()
        {
            // A 10 x 10 x 5 box at (20, -5, 3) should load with bounds from (20, -5, 3) to (30, 5,
            // 8), which shows that the saved mesh carries the placement.
            PrintModel pm = new PrintModel(null) { originalModel = Box(10, 10, 5), Position = new Coord3D(20, -5, 3) };
            RHVector3 down = new RHVector3(0, 0, -1);
            pm.SupportCylinder.AddPoint(new SupportPoint(new RHVector3(21, -4, 3), down, 2.0));
            pm.SupportCone.AddPoint(new SupportSymbolCone(new RHVector3(25, 0, 3), down, 0.4, 1.2));
            SupportSymbolTree tree = new SupportSymbolTree(new RHVector3(28, 3, 0), new RHVector3(28, 3, 2.5), new RHVector3(28, 3, 3), down, 0.5, 1.0, 2.5)
                { Type = SupportSymbol.SymbolType.TreeTrunk, DepthAdjustNor = new RHVector3(0, 0, 1) };
            pm.SupportTree.Add(new List<SupportSymbol> { tree });
            WithFile(file =>
            {
                Save(file, pm);
                Assert.True(MeshIO3ws.IsFormatVersionSupport(file));

                MeshIO3ws io = new MeshIO3ws();
                TopoModel mesh = new TopoModel();
                io.Load(file, mesh, null);
                Assert.Equal(MeshIOBase.STATUS.Completed, io.Status);
                Assert.Equal(12, mesh.triangles.Count);
                AssertNear(new RHVector3(20, -5, 3), mesh.boundingBox.minPoint);
                AssertNear(new RHVector3(30, 5, 8), mesh.boundingBox.maxPoint);

                PrintModel loaded = new PrintModel(null) { originalModel = mesh };
                // LoadSupport returns 0 on success and -1 when it refuses a file; each support
                // comes back at the world position it was given.
                Assert.Equal(0, io.LoadSupport(file, loaded, true));
                SupportPoint p = (SupportPoint)Assert.Single(loaded.SupportCylinder.Symbols);
                AssertNear(new RHVector3(21, -4, 3), p.Position);
                AssertNear(down, p.Direction);
                SupportSymbolCone c = (SupportSymbolCone)Assert.Single(loaded.SupportCone.Symbols);
                AssertNear(new RHVector3(25, 0, 3), c.Position);
                AssertNear(down, c.Direction);
                SupportSymbolTree t = (SupportSymbolTree)Assert.Single(loaded.SupportTree.Symbols);
                AssertNear(tree.RootPosition, t.RootPosition);
                AssertNear(tree.TopPosition, t.TopPosition);
                AssertNear(down, t.Direction);
            });
        }

        [Fact]
        public void NewerVersionTruncatedAndNon3wsFilesAreRefused()
        {
            WithFile(file =>
            {
                PrintModel pm = new PrintModel(null) { originalModel = Box(10, 10, 5) };
                Save(file, pm);
                byte[] data = File.ReadAllBytes(file);
                // Raising byte 1 to 0x40 makes the file claim version 0.4, which the version
                // check, Load and LoadSupport must all refuse.
                data[1] = 0x40; // version 0.4
                File.WriteAllBytes(file, data);
                MeshIO3ws io = new MeshIO3ws();
                TopoModel mesh = new TopoModel();

                Assert.False(MeshIO3ws.IsFormatVersionSupport(file));
                io.Load(file, mesh, null);
                Assert.Equal(0, mesh.triangles.Count);
                Assert.Equal(MeshIOBase.STATUS.Abort, io.Status);
                Assert.Equal(-1, io.LoadSupport(file, pm, true));

                // Without its end tag.
                Save(file, pm);
                data = File.ReadAllBytes(file);
                // Dropping the last two bytes removes the end tag, and without it the loader must
                // refuse the mesh.
                Array.Resize(ref data, data.Length - 2);
                File.WriteAllBytes(file, data);
                io.Load(file, mesh, null);
                Assert.Equal(0, mesh.triangles.Count);
                Assert.Equal(MeshIOBase.STATUS.Abort, io.Status);

                // The STL overload of Save writes plain STL to the same path, and LoadSupport must
                // refuse that file.
                io.Save(file, pm.originalModel, new StlSetting { Binary = true }, null);
                Assert.Equal(-1, io.LoadSupport(file, pm, true));
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MeshSavesAsStl(bool binary)
        {
            TopoModel box = Box(10, 10, 5);
            WithFile(file =>
            {
                new MeshIO3ws().Save(file, box, new StlSetting { Binary = binary }, null);
                // A binary STL of 12 triangles is 84 bytes of header and count plus 50 bytes per
                // triangle, 684 bytes in all; the text form is expected to have another length.
                Assert.Equal(binary, new FileInfo(file).Length == 84 + 50 * 12);

                TopoModel loaded = new TopoModel();
                new MeshIOStl().Load(file, loaded, null);
                Assert.Equal(12, loaded.triangles.Count);
                // i / 3 picks the triangle and i % 3 picks its vertex, so all 36 corners of the 12
                // triangles are compared in order.
                for (int i = 0; i < 36; i++)
                {
                    Assert.Equal(box.triangles.triangles[i / 3].vertices[i % 3].pos, loaded.triangles.triangles[i / 3].vertices[i % 3].pos);
                }
            });
        }

        [Theory]
        [InlineData(SupportSymbol.SymbolType.NormalPoint, typeof(SupportPoint))]
        [InlineData(SupportSymbol.SymbolType.ConePoint, typeof(SupportSymbolCone))]
        [InlineData(SupportSymbol.SymbolType.TreeTrunk, typeof(SupportSymbolTree))]
        [InlineData(SupportSymbol.SymbolType.TreeBranch, typeof(SupportSymbolTree))]
        [InlineData(SupportSymbol.SymbolType.UnKnown, null)]
        public void FactoryMakesTheSymbolOfEachType(SupportSymbol.SymbolType type, Type expected)
        {
            // Both tree types map to SupportSymbolTree, and UnKnown gives null.
            SupportSymbol symbol = SupportSymbolFactory.NewSymbol(type);
            Assert.Equal(expected, symbol == null ? null : symbol.GetType());
        }
    }
}
