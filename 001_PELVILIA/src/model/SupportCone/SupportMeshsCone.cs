/*
 * Turns cone support symbols into triangle meshes. Each symbol gives one SupportModel made of a
 * dome at the tip and a cone that widens down to the build plane at z = 0. The dome's centre sits
 * RadiusTop × DepthAdjust below the symbol position. The cone's top ring has that same height and
 * radius, so the dome's lowest ring and the cone's top ring share vertex positions. Generate
 * builds a mesh for every symbol in the shared list and OnAdjustGenerate builds one for a single
 * symbol; both append to the stored items, raise the done event and update the parent model's
 * bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GLNKG;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCone
{
    public class SupportMeshsCone : SupportMeshsBase
    {
        /// <summary>
        /// The dome steps by π/24 in both angles, and the cone's 48 sides give 2π/48, the same π/24
        /// step. Dome and cone rings therefore line up vertex for vertex.
        /// </summary>
        private const int num_phi = 24;
        private const int num_theta = 48;
        private const int num_sides = 48;

        public SupportMeshsCone(PrintModel model, ISupportSymbols symbols) : base(model, symbols)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = symbols;
        }

        // Add geometry to the parts list if it is not a duplicate
        //
        public override void Add(geom.SupportModel item)
        {
            // Each Add costs one IsIdentical pass over the list. Generate and OnAdjustGenerate
            // append to _items directly and skip this check.
            var supPartList = from data in this
                              where data.IsIdentical(item) == true
                              select data;
            var supPart = supPartList.FirstOrDefault();

            if (supPart == null)
            {
                _items.Add(item);
            }
        }

        // Verify supPart by matching it against the Parts list
        //
        public override geom.SupportModel VerifySupPart(geom.SupportModel supPart)
        {
            var supPartList = from data in this
                              where data.IsIdentical(supPart) == true
                              select data;
            var target = supPartList.FirstOrDefault();

            // Null when no stored mesh matches.
            return target;
        }

        #region overriding SupportMeshsBase
        public override List<SupportModel> OnAdjustGenerate(List<PrintModel> modelsList,SupportSymbol symbol)
        {
            SupportModel conesupportmodel = new SupportModel(drawer);
            SupportSymbolCone testCircularSymbol = (SupportSymbolCone)symbol;

            conesupportmodel.supType = (int)SupportType.CONE;

            RHVector3 endp;

            // Position.z 10, RadiusTop 0.5 and DepthAdjust 1 give a dome centre at 9.5 whose top
            // reaches 10, the contact point. DepthAdjust 2 gives centre 9 and top 9.5, sinking the
            // tip by one RadiusTop.
            double zEndp = testCircularSymbol.Position.z - (testCircularSymbol.RadiusTop * testCircularSymbol.DepthAdjust);

            endp = new RHVector3(testCircularSymbol.Position.x, testCircularSymbol.Position.y, zEndp);

            AddTopSphere(conesupportmodel, endp, (testCircularSymbol.RadiusTop));

            AddCone(conesupportmodel, endp, (testCircularSymbol.RadiusTop), (testCircularSymbol.RadiusBase));

            ((SupportSymbolCone)symbol).DepthAdjustSelected = false;
            // The caller's symbol object itself becomes the mesh's symbol, and
            // SupportCone.OnAdjustGenerateConeMesh matches it with IsIdentical.
            conesupportmodel.SupportCone.Symbols.Add((SupportSymbolCone)symbol);
            conesupportmodel.ActiveModel.selectedDepthAdjust = true;
            _items.Add(conesupportmodel);
            OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
            BelongModel.UpdateBoundingBox();
            // The whole item list is returned, not just the new mesh.
            return _items;

        }

        public override List<SupportModel> Generate(List<PrintModel> modelsList)
        {
            _modelsList = modelsList;

            // On a null model list, or a parent without originalModel, the current items come back
            // unchanged and no done event is raised.
            if (_modelsList == null)
            {
                return _items;
            }

            if (BelongModel == null || BelongModel.originalModel == null)
            {
                return _items;
            }

            generateConeMesh();
            BelongModel.UpdateBoundingBox();
            return _items;
        }
        #endregion

        #region generate the cone support meshs
        /// <summary>
        /// Meshes are appended to whatever _items already holds; nothing here removes meshes from
        /// earlier runs.
        /// </summary>
        private int generateConeMesh()
        {
            double zBase;

            if (BelongModel == null || Symbols.Count == 0)
            {
                // With no symbols the run is marked Done and still raises the done event.
                base.Status = STATUS.Done;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
                return 0;
            }
            

            RHVector3 boundary;

            base.Status = STATUS.Busy;

            // Two parts per point, the top sphere and the cone.
            int sum_part = Symbols.Count * 2;
            int cur_part = 0;

            foreach (SupportSymbolCone testCircularSymbol in Symbols)
            {
                SupportModel conesupportmodel = new SupportModel(drawer);
                conesupportmodel.supType = (int)SupportType.CONE;
                
                conesupportmodel.ActiveModel.selectedDepthAdjust = false;
                zBase = testCircularSymbol.Position.z - (testCircularSymbol.RadiusTop * testCircularSymbol.DepthAdjust);

                boundary = new RHVector3(testCircularSymbol.Position.x, testCircularSymbol.Position.y, zBase);

                // The flag is moved onto the mesh and cleared on the symbol, so it marks a mesh
                // only in the run in which it was set.
                if (testCircularSymbol.DepthAdjustSelected)
                {
                    conesupportmodel.ActiveModel.selectedDepthAdjust = true;
                    testCircularSymbol.DepthAdjustSelected = false;
                }

                AddTopSphere(conesupportmodel, boundary, (testCircularSymbol.RadiusTop));
                ++cur_part;

                AddCone(conesupportmodel, boundary, (testCircularSymbol.RadiusTop), (testCircularSymbol.RadiusBase));

                ++cur_part;

                conesupportmodel.SupportCone.Symbols.Add(testCircularSymbol);
                _items.Add(conesupportmodel);
            }

            sum_part = Symbols.Count * 2;
            if (sum_part == 0)
            {
                sum_part = 1; // Avoid zero value for divider
            }
            // Progress is sent once, after the loop, when cur_part equals sum_part, so it reports
            // 50. For example, 3 symbols give 6 × 50 / 6 = 50.
            OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(cur_part * 50 / sum_part)));

            // Abort is checked only here, after every mesh has been built and added, so those
            // meshes stay in _items. Resetting Command lets the next run proceed.
            if (Command == COMMAND.Abort)
            {
                Command = COMMAND.None;
                base.Status = STATUS.UserAbort;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return 0;
            }

            base.Status = STATUS.Done;
            OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
            return 0;
        }

        /// <summary>
        /// Hemisphere made of 12 rings of π/24 each (phi 0 to π/2) and 48 slices of π/24 in theta,
        /// a full turn.
        /// </summary>
        private void AddTopSphere(SupportModel conesupportmodel, RHVector3 center, double radius)
        {
            double phi, theta;
            double d_phi = Math.PI / num_phi;
            double d_theta = d_phi;
            phi = 0.0;

            // now_x is the height above the centre (radius·cos φ) and now_y the ring radius
            // (radius·sin φ). φ = 0 is the top pole, where the ring radius is 0.
            double now_x = radius * Math.Cos(phi);
            double now_y = radius * Math.Sin(phi);

            // The last ring, at φ = π/2, has the full radius at the centre's height, the same
            // circle the cone's top ring uses.
            for (int i = 0; i < 12; i++)
            {
                double next_phi = phi + d_phi;
                double next_x = radius * Math.Cos(next_phi);
                double next_y = radius * Math.Sin(next_phi);
                theta = 0.0;
                RHVector3 p1 = new RHVector3(center.x + now_y * Math.Cos(theta), center.y + now_y * Math.Sin(theta), center.z + now_x);
                RHVector3 p2 = new RHVector3(center.x + next_y * Math.Cos(theta), center.y + next_y * Math.Sin(theta), center.z + next_x);

                for (int j = 0; j < num_theta; j++)
                {
                    double next_theta = theta + d_theta;

                    RHVector3 p4 = new RHVector3(center.x + now_y * Math.Cos(next_theta), center.y + now_y * Math.Sin(next_theta), center.z + now_x);
                    RHVector3 p3 = new RHVector3(center.x + next_y * Math.Cos(next_theta), center.y + next_y * Math.Sin(next_theta), center.z + next_x);

                    // Each cell between two rings and two theta steps becomes triangles (p1, p2,
                    // p3) and (p1, p3, p4). In the first ring p1 and p4 are both the pole.
                    TopoVertex v1 = conesupportmodel.ActiveModel.addVertex(p1);
                    TopoVertex v2 = conesupportmodel.ActiveModel.addVertex(p2);
                    TopoVertex v3 = conesupportmodel.ActiveModel.addVertex(p3);
                    TopoTriangle tri1 = new TopoTriangle(v1, v2, v3);
                    conesupportmodel.ActiveModel.AddTriangle(tri1);

                    v1 = conesupportmodel.ActiveModel.addVertex(p1);
                    v2 = conesupportmodel.ActiveModel.addVertex(p3);
                    v3 = conesupportmodel.ActiveModel.addVertex(p4);
                    tri1 = new TopoTriangle(v1, v2, v3);
                    conesupportmodel.ActiveModel.AddTriangle(tri1);

                    theta = next_theta;
                    // The cell's right edge becomes the next cell's left edge, so each column's
                    // points are computed once.
                    p1 = p4;
                    p2 = p3;
                }

                phi = next_phi;
                now_x = next_x;
                now_y = next_y;
            }

        }

        private void AddCone(SupportModel conesupportmodel, RHVector3 end_point, double radius1, double radius2)
        {
            RHVector3 p1, p2, p3, p4;
            double theta, next_theta, d_theta;

            TopoVertex v1, v2, v3;
            TopoTriangle tri1;
            theta = 0.0;
            double x, y;

            d_theta = 2 * Math.PI / num_sides;

            // p5 is the end point dropped onto z = 0, the centre of the cone's base disk.
            RHVector3 p5 = new RHVector3(end_point.x, end_point.y, 0);

            theta = 0.0;

            // A fan of triangles from p5 to successive points of the radius2 circle closes the
            // bottom of the cone.
            for (int i = 0; i < num_sides; i++)
            {
                double x1, y1;
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                p3 = new RHVector3(p5.x + x, p5.y + y, 0);
                next_theta = theta + d_theta;
                x1 = radius2 * Math.Cos(next_theta);
                y1 = radius2 * Math.Sin(next_theta);
                p4 = new RHVector3(p5.x + x1, p5.y + y1, 0);
                v1 = conesupportmodel.ActiveModel.addVertex(p5);
                v2 = conesupportmodel.ActiveModel.addVertex(p4);
                v3 = conesupportmodel.ActiveModel.addVertex(p3);
                tri1 = new TopoTriangle(v1, v2, v3);
                conesupportmodel.ActiveModel.AddTriangle(tri1);
                theta = next_theta;

            }

            theta = 0.0;

            // Side wall between the radius1 circle at end_point.z and the radius2 circle at z = 0.
            // Each quad is split into triangles (p1, p3, p2) and (p2, p3, p4).
            for (int i = 0; i < num_sides; i++)
            {

                double x1, y1, x1t, y1t;
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                x1 = radius2 * Math.Cos(theta);
                y1 = radius2 * Math.Sin(theta);
                p1 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                p3 = new RHVector3(p5.x + x1, p5.y + y1, 0);
                next_theta = theta + d_theta;
                x = radius1 * Math.Cos(next_theta);
                y = radius1 * Math.Sin(next_theta);
                x1t = radius2 * Math.Cos(next_theta);
                y1t = radius2 * Math.Sin(next_theta);
                p2 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                p4 = new RHVector3(p5.x + x1t, p5.y + y1t, 0);


                v1 = conesupportmodel.ActiveModel.addVertex(p1);
                v2 = conesupportmodel.ActiveModel.addVertex(p3);
                v3 = conesupportmodel.ActiveModel.addVertex(p2);
                tri1 = new TopoTriangle(v1, v2, v3);
                conesupportmodel.ActiveModel.AddTriangle(tri1);

                v1 = conesupportmodel.ActiveModel.addVertex(p2);
                v2 = conesupportmodel.ActiveModel.addVertex(p3);
                v3 = conesupportmodel.ActiveModel.addVertex(p4);
                tri1 = new TopoTriangle(v1, v2, v3);
                conesupportmodel.ActiveModel.AddTriangle(tri1);
                theta = next_theta;
            }
        }
        #endregion
    }
}
