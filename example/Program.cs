/*
 * Runs the library end to end on a model built in code. It picks a printer on the resin settings
 * singleton and prints each material, version and layer height offered, with their print
 * qualities. Then it places a box above the plate, gives the collision detector a scene that holds
 * the box, and generates support points and their meshes. Finally it saves box and supports to a
 * temporary .3ws file and reads both back into a new model. The scene delegate is set before the
 * supports are made, and the loaded mesh is attached before the supports are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELVILIA.MeshInOut;
using PELVILIA.model;
using PELVILIA.model.CollisionDetect;
using PELVILIA.model.geom;
using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.Example
{
    /// <summary>
    /// Shows the library's main jobs on a model made in code: the resin choices of a printer,
    /// cylinder supports for a box lifted above the plate, and a .3ws file saved and read back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            PrinterType printer = PrinterType.ND_CAST_PRO_100xP;
            ResinSettingsWrapper resin = ResinSettingsWrapper.Instance;
            // The printer is chosen here, before any of the resin queries below are made.
            resin.SetPrinterType(printer);
            Console.WriteLine("Resin choices of {0}:", printer);
            foreach (ResinMaterialType material in resin.GetResinMaterialTypes())
            {
                foreach (ResinVersion version in resin.GetResinTypes(material))
                {
                    foreach (double height in resin.GetLayerHeights(material, version, 0, 0))
                    {
                        Console.WriteLine("  {0} {1} {2} mm: {3}", material, version, height,
                            string.Join(", ", resin.GetPrintQuality(material, version, height)));
                    }
                }
            }

            // A 10 x 10 x 5 mm box, lifted 10 mm above the plate: its bottom face needs supports.
            PrintModel model = new PrintModel(null) { originalModel = Box(10, 10, 5), Position = new Coord3D(0, 0, 10), Selected = true };
            LinkedList<ThreeDModel> scene = new LinkedList<ThreeDModel>();
            scene.AddLast(model);
            // Collision detection gets its list of models from this delegate, so it is set before
            // any supports are generated; the box is the scene's only model.
            RayCollisionDetect.GetAllViewModels = () => scene;

            model.SupportCylinder.GenerateSymbolsAuto();
            Console.WriteLine("Support points: {0} ({1})", model.SupportCylinder.Symbols.Count, model.SupportCylinder.Status);
            // Turns the points found above into support meshes; the printed groups count those
            // meshes by supType.
            List<SupportModel> parts = model.SupportCylinder.GenerateMeshs(new List<PrintModel> { model });
            Console.WriteLine("Support meshes: {0} ({1}); by kind: {2}", parts.Count, model.SupportCylinder.Status,
                string.Join(", ", parts.GroupBy(p => p.supType).Select(g => g.Key + ":" + g.Count())));

            string file = Path.Combine(Path.GetTempPath(), "pelvilia-example.3ws");
            MeshIO3ws io = new MeshIO3ws();
            io.Save(file, new PlatformInfo(printer), new MaterialInfo(ResinMaterialType.L_CASTABLE, ResinVersion.F1),
                new LinkedList<PrintModel>(new[] { model }), new _3wsSetting { Binary = true }, null);
            Console.WriteLine("Saved {0} ({1} bytes), format supported: {2}", file, new FileInfo(file).Length, MeshIO3ws.IsFormatVersionSupport(file));

            TopoModel mesh = new TopoModel();
            io.Load(file, mesh, null);
            // The loaded mesh is attached before LoadSupport because support points read from a
            // file can be placed relative to the model's mesh.
            PrintModel loaded = new PrintModel(null) { originalModel = mesh };
            io.LoadSupport(file, loaded, true);
            Console.WriteLine("Loaded {0} triangles ({1}) and {2} support points", mesh.triangles.Count, io.Status, loaded.SupportCylinder.Symbols.Count);
        }

        /// <summary>
        /// A closed box from (0, 0, 0) to (x, y, z), centred on the z axis, with outward faces.
        /// </summary>
        private static TopoModel Box(double x, double y, double z)
        {
            TopoModel box = new TopoModel();
            RHVector3[] c = new RHVector3[8];
            for (int i = 0; i < 8; i++)
            {
                // Bit 0 of i picks the x side, bit 1 the y side and bit 2 bottom or top; for
                // example, i = 5 (binary 101) gives (x/2, -y/2, z).
                c[i] = new RHVector3((i & 1) == 0 ? -x / 2 : x / 2, (i & 2) == 0 ? -y / 2 : y / 2, (i & 4) == 0 ? 0 : z);
            }
            // Each row lists one face's corners in turn; the first row, corners 0, 2, 3, 1, is the
            // bottom at z = 0 and runs clockwise seen from above, so its winding faces down and
            // out of the box.
            int[,] faces = { { 0, 2, 3, 1 }, { 4, 5, 7, 6 }, { 0, 1, 5, 4 }, { 2, 6, 7, 3 }, { 0, 4, 6, 2 }, { 1, 3, 7, 5 } };
            for (int f = 0; f < 6; f++)
            {
                RHVector3 n = new RHVector3(0, 0, 0);
                // Each quad a, b, c, d is split into triangles a, b, c and a, c, d, which gives 12
                // triangles in all.
                box.addTriangle(c[faces[f, 0]], c[faces[f, 1]], c[faces[f, 2]], n);
                box.addTriangle(c[faces[f, 0]], c[faces[f, 2]], c[faces[f, 3]], n);
            }
            return box;
        }
    }
}
