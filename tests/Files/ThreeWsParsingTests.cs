/*
 * Checks how MeshIO3ws reads a .3ws byte stream built by hand. A good stream gives its triangle
 * and its support point. A wrong file tag, a section the reader does not know, or a section length
 * that disagrees with its count makes the whole load abort with no triangles. The support point is
 * placed relative to the loaded mesh, so it is checked against that mesh's centre.
 */
using System.Collections.Generic;
using System.IO;
using PELVILIA.MeshInOut;
using PELVILIA.model;
using PELVILIA.model.geom;
using PELVILIA.model.SupportCylinder;
using Xunit;

namespace PELVILIA.Tests.Files
{
    public class ThreeWsParsingTests
    {
        /// <summary>
        /// A file without header sections: version 0.3, object info, one triangle, a V1 cylinder
        /// section (count, 30-byte points) and the end tag. Each argument spoils one part.
        /// </summary>
        private static byte[] Crafted(byte fileTag, bool unknownSection, int stlLengthError, int supLengthError)
        {
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            // The version word is written little-endian, so byte 0 holds the file tag and byte 1
            // holds 0x30.
            w.Write((ushort)(0x3000 | fileTag)); w.Write((ushort)0);
            w.Write((ushort)0xDAFF); w.Write(8u); w.Write(0); w.Write(1);
            if (unknownSection)
            {
                w.Write((ushort)0xEAFF); w.Write(4u); w.Write(0);
            }
            // 134 = 80 header bytes + 4 for the count + 50 for the one triangle (twelve 4-byte
            // floats and a 2-byte attribute).
            w.Write((ushort)0xCAFF); w.Write((uint)(134 + stlLengthError)); w.Write(new byte[80]); w.Write(1);
            foreach (float f in new float[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0 }) w.Write(f);
            w.Write((ushort)0);
            // Diameter 2, 1 mm in x from the mesh centre (0.5, 0.5, 0), pointing down.
            w.Write((ushort)0xCBFF); w.Write((uint)(34 + supLengthError)); w.Write(1);
            foreach (float f in new float[] { 2, 1, 0, 0, 0, 0, -1 }) w.Write(f);
            w.Write((ushort)0);
            w.Write((ushort)0xEDFF);
            return s.ToArray();
        }

        /// <summary>
        /// The last two values are the expected triangle count and LoadSupport result; null skips
        /// the support read, because a bad support length already aborts the mesh load.
        /// </summary>
        [Theory]
        [InlineData(0x3D, false, 0, 0, 1, 0)] // read, with a V1 support section
        [InlineData(0x3E, false, 0, 0, 0, -1)] // bad file tag
        [InlineData(0x3D, true, 0, 0, 0, -1)]  // unknown section
        [InlineData(0x3D, false, 50, 0, 0, -1)] // stl length does not match its count
        [InlineData(0x3D, false, 0, 30, 0, null)] // support length does not match its count
        public void CraftedFileIsReadOrRefused(byte fileTag, bool unknownSection, int stlLengthError, int supLengthError, int triangles, int? supportResult)
        {
            ThreeWsFileTests.WithFile(file =>
            {
                File.WriteAllBytes(file, Crafted(fileTag, unknownSection, stlLengthError, supLengthError));
                MeshIO3ws io = new MeshIO3ws();
                TopoModel mesh = new TopoModel();
                io.Load(file, mesh, null);
                Assert.Equal(triangles, mesh.triangles.Count);
                Assert.Equal(triangles == 1 ? MeshIOBase.STATUS.Completed : MeshIOBase.STATUS.Abort, io.Status);
                Assert.Equal(fileTag == 0x3D, MeshIO3ws.IsFormatVersionSupport(file));
                if (supportResult.HasValue)
                {
                    PrintModel pm = new PrintModel(null) { originalModel = mesh };
                    Assert.Equal(supportResult.Value, io.LoadSupport(file, pm, true));
                    // A refused file must add no support points, and a good one must add exactly
                    // one.
                    Assert.Equal(triangles, pm.SupportCylinder.Symbols.Count);
                    foreach (SupportPoint p in pm.SupportCylinder.Symbols)
                    {
                        // The mesh centre (0.5, 0.5, 0) plus the stored offset (1, 0, 0) gives
                        // (1.5, 0.5, 0).
                        Assert.Equal(new RHVector3(1.5, 0.5, 0), p.Position);
                        Assert.Equal(new RHVector3(0, 0, -1), p.Direction);
                    }
                }
            });
        }

        [Fact]
        public void SaveProgressStaysWithinPercent()
        {
            // A flat sheet of 4232 triangles, so the STL writer reports progress once.
            TopoModel sheet = new TopoModel();
            // 46 x 46 squares of two triangles each give the 4232 triangles.
            for (int i = 0; i < 46 * 46; i++)
            {
                RHVector3 a = new RHVector3(i / 46, i % 46, 0), b = new RHVector3(i / 46 + 1, i % 46 + 1, 0);
                sheet.addTriangle(a, new RHVector3(b.x, a.y, 0), b, b);
                sheet.addTriangle(a, b, new RHVector3(a.x, b.y, 0), b);
            }
            List<int> rates = new List<int>();
            ThreeWsFileTests.WithFile(file => ThreeWsFileTests.Save(file, new PrintModel(null) { originalModel = sheet }, rates.Add));
            Assert.NotEmpty(rates);
            Assert.All(rates, r => Assert.InRange(r, 0, 100));
        }
    }
}
