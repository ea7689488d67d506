/*
 * Checks MeshIOStl on a closed 10 x 20 x 30 box. Saving to a file in binary or text and loading
 * back gives the same triangles, with shared corners and edges rebuilt. Saving to a stream writes
 * binary at the stream's position and leaves the stream open. Loading text that is not STL is
 * reported as a format error.
 */
using System.IO;
using PELVILIA.MeshInOut;
using PELVILIA.model.geom;
using Xunit;

namespace PELVILIA.Tests.Geometry
{
    public class StlTests
    {
        private static TopoModel ClosedBox()
        {
            RHBoundingBox box = new RHBoundingBox();
            box.Add(0, 0, 0);
            box.Add(10, 20, 30);
            TopoModel m = new TopoModel();
            foreach (TopoTriangle t in box.getBoundingTri())
            {
                m.addTriangle(t.vertices[0].pos, t.vertices[1].pos, t.vertices[2].pos, t.normal);
            }
            return m;
        }

        private static void AssertSameMesh(TopoModel expected, TopoModel actual)
        {
            // A closed box shares its 8 corners and 18 edges; each edge belongs to 2 triangles.
            Assert.Equal(8, actual.vertices.Count);
            // 18 = 12 box edges plus one diagonal on each of the 6 faces, or 12 triangles x 3
            // edges / 2.
            Assert.Equal(18, actual.edgeStorage.e.Count);
            Assert.Equal(expected.triangles.Count, actual.triangles.Count);
            int[] uses = new int[18];
            for (int i = 0; i < expected.triangles.Count; i++)
            {
                TopoTriangle e = expected.triangles.triangles[i], a = actual.triangles.triangles[i];
                Assert.Equal(e.normal, a.normal);
                for (int j = 0; j < 3; j++)
                {
                    Assert.Equal(e.vertices[j].pos, a.vertices[j].pos);
                    // A vertex's id is its index in the model's vertex list, so loading must give
                    // each shared corner a single vertex object.
                    Assert.Same(actual.vertices[a.vertices[j].id], a.vertices[j]);
                    // Edge ids index uses, which counts how many triangles each edge appears in.
                    uses[a.edges[j].id]++;
                }
            }
            Assert.All(uses, n => Assert.Equal(2, n));
            Assert.Equal(new RHVector3(10, 20, 30), actual.boundingBox.maxPoint); // filled on load
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FileRoundTrip(bool binary)
        {
            TopoModel box = ClosedBox();
            string file = Path.GetTempFileName();
            try
            {
                MeshIOStl io = new MeshIOStl();
                io.Save(file, box, new StlSetting { Binary = binary }, null);
                // Only the binary form is 84 bytes plus 50 per triangle long.
                Assert.Equal(binary, new FileInfo(file).Length == 84 + 50 * 12);

                TopoModel loaded = new TopoModel();
                // Load returns an ErrorCode as an int and also sets Status.
                Assert.Equal((int)ErrorCode.NoError, io.Load(file, loaded, null));
                Assert.Equal(MeshIOBase.STATUS.Completed, io.Status);
                AssertSameMesh(box, loaded);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void StreamSaveWritesBinaryAndLeavesStreamOpen()
        {
            TopoModel box = ClosedBox();
            MemoryStream s = new MemoryStream();
            // A byte written first shows that Save appends at the current position rather than
            // writing from the start.
            s.WriteByte(7);

            new MeshIOStl().Save(s, box, new StlSetting { Binary = false }, null);

            Assert.True(s.CanWrite);
            // The length is that of binary STL although Binary is false, so stream saves are
            // expected to be binary.
            Assert.Equal(1 + 84 + 50 * 12, s.Length);
            byte[] data = new byte[s.Length - 1];
            // The leading byte is cut off before the rest is parsed as STL.
            System.Array.Copy(s.ToArray(), 1, data, 0, data.Length);
            TopoModel loaded = new TopoModel();
            new MeshIOStl().importByteArray(ref data, loaded, null);
            AssertSameMesh(box, loaded);
        }

        [Fact]
        public void LoadOfNonStlReportsFormatError()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not a mesh");
            MeshIOStl io = new MeshIOStl();

            Assert.Equal((int)ErrorCode.InputFileErrorFormatError, io.Load(file, new TopoModel(), null));
            Assert.Equal(MeshIOBase.STATUS.Abort, io.Status);
            File.Delete(file);
        }
    }
}
